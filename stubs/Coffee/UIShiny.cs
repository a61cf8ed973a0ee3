// Stand-in for the UI shiny effect of Coffee.UIExtensions (UIShiny): a component whose shine is
// started by Play and ended by Stop; nothing is drawn.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIShiny : MonoBehaviour
    {
        /// <summary>Stand-in only: whether the shine is running.</summary>
        public bool IsPlaying { get; private set; }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }
    }
}
