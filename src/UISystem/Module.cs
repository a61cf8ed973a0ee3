namespace UISystem
{
    /// <summary>
    /// A part of a screen or popup; like a popup it stays active while hidden.
    /// </summary>
    public class Module : Animatable
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
            ShowAnimation(false);
        }

        public virtual void Hide()
        {
            ShowAnimation(true);
        }
    }
}
