
/*
 * Two gradient modes. Global is first and so the default value 0.
 */
namespace UnityEngine.UI.Extensions
{
    public enum GradientMode { Global, Local }
}
