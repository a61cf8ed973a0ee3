// Stand-in for the Unity engine: coroutines and the yield instructions (WaitForSeconds,
// WaitForSecondsRealtime, AsyncOperation, a nested routine or another coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal double resumeAt;
        internal int lastFrame;
        internal bool finished;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Stepped like a nested routine: it waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float waitTime;
        double until = -1;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeExact + waitTime;
                if (Time.realtimeExact + 1E-9 < until) return true;
                until = -1;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always reports done in this stub, so a routine that yields it resumes on the next tick.
        /// Unity's stays false until the load or request it tracks has finished.
        /// </summary>
        public virtual bool isDone => true;
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName, bool requireActive)
        {
            if (owner.destroyed) return null;
            if (requireActive && !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.go.objectName + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in running)
            {
                if (co.owner == owner && !co.finished && match(co)) co.finished = true;
            }
        }

        internal static bool Any(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in running)
            {
                if (co.owner == owner && !co.finished && match(co)) return true;
            }
            return false;
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running) co.finished = true;
            running.Clear();
        }

        // Resumes every routine whose wait is over (once a frame, after Update).
        internal static void Tick()
        {
            int count = running.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = running[i];
                if (co.finished || co.lastFrame == Time.frameCount) continue;
                if (co.owner.destroyed || !Engine.ActiveInHierarchy(co.owner.go))
                {
                    co.finished = true;
                    continue;
                }
                if (Ready(co)) Step(co);
            }
            running.RemoveAll(c => c.finished);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.timeExact + 1E-9 >= co.resumeAt;
                case Coroutine other:
                    return other.finished;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.waitFor = null;
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e, co.owner.GetType().FullName + " coroutine");
                    co.finished = true;
                    return;
                }
                if (co.finished) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.finished = true;
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = yielded;
                if (yielded is WaitForSeconds wait) co.resumeAt = Time.timeExact + wait.seconds;
                return;
            }
        }
    }
}
