// Stand-in plumbing shared by the SDK stand-ins (not itself outside code): the outside SDKs answer
// asynchronously, on a later frame, on the main thread. This hidden object runs their queued answers
// in LateUpdate, after every Start and Update of the frame, so the game's handlers see them the way
// they see a plugin's answer. Destroying the object (a host reset) drops what was still queued.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIns
{
    internal class SdkCallbacks : MonoBehaviour
    {
        static SdkCallbacks instance;
        readonly Queue<Action> queue = new Queue<Action>();

        /// <summary>Runs the action on the main loop at the end of the next frame.</summary>
        public static void Later(Action action)
        {
            if (instance == null)
            {
                GameObject holder = new GameObject("SDK callbacks (stand-in)");
                DontDestroyOnLoad(holder);
                instance = holder.AddComponent<SdkCallbacks>();
            }
            instance.queue.Enqueue(action);
        }

        void LateUpdate()
        {
            // Only what was queued before this frame's turn runs now; answers queued by these
            // actions wait for the next frame.
            int count = queue.Count;
            for (int i = 0; i < count; i++)
            {
                queue.Dequeue()();
            }
        }

        void OnDestroy()
        {
            queue.Clear();
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
