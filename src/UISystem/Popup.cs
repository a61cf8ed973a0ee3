namespace UISystem
{
    /// <summary>
    /// A popup stays active while hidden, so the coroutines it schedules on itself still run.
    /// </summary>
    public class Popup : Animatable
    {
        public PopupName popupName;
        public bool isActive;

        public virtual void Show()
        {
            gameObject.SetActive(true);
            isActive = true;
            ShowAnimation(false);
        }

        public virtual void Hide()
        {
            isActive = false;
            ShowAnimation(true);
        }
    }
}
