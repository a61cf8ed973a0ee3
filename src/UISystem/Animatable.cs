using UnityEngine;

namespace UISystem
{
    /// <summary>
    /// A panel that may have a show animation; without an animator showing and hiding are
    /// immediate.
    /// </summary>
    public class Animatable : MonoBehaviour
    {
        public Animator animator;

        /// <summary>
        /// Plays the panel's show animation, or its hide animation when reverse is true.
        /// </summary>
        public void ShowAnimation(bool reverse)
        {
            if (animator != null)
                animator.Play((reverse ? UIAnimationType.Hide : UIAnimationType.Show).ToString());
        }
    }
}
