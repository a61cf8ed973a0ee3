// Stand-in for EasyButtons (ButtonAttribute, ButtonMode): the attribute that puts an inspector button
// on a method. There is no inspector here, so it only marks the method.
using System;

namespace EasyButtons
{
    public enum ButtonMode
    {
        AlwaysEnabled
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ButtonAttribute : Attribute
    {
        public ButtonAttribute(ButtonMode mode = ButtonMode.AlwaysEnabled)
        {
            Mode = mode;
        }

        public ButtonMode Mode { get; private set; }
    }
}
