/// <summary>
/// The axis RotateFans and RotateItem turn about.
/// </summary>
public enum RotationAxes
{
    X,
    Y,
    Z
}
