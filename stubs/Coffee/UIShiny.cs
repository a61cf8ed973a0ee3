// Stand-in for the UI shiny effect of Coffee.UIExtensions (UIShiny): a component whose shine is
// started by Play and ended by Stop; nothing is drawn.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIShiny : MonoBehaviour
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
