// Stand-in for the ironSource SDK's value types (IronSourceError, IronSourcePlacement,
// IronSourceBannerSize, IronSourceBannerPosition): what its events and banner calls carry.
public class IronSourceError
{
    /// <summary>
    /// Code and description are readable only through ToString here; the ironSource SDK also has
    /// getErrorCode and getDescription.
    /// </summary>
    readonly int code;
    readonly string description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        code = errorCode;
        description = errorDescription;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}

public class IronSourcePlacement
{
    readonly string placementName;
    readonly string rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public override string ToString()
    {
        return placementName + " : " + rewardName + " : " + rewardAmount;
    }
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");

    IronSourceBannerSize(string description)
    {
        Description = description;
    }

    public string Description { get; private set; }
}

public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}
