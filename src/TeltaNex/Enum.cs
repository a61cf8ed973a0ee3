/*
 * Declares the game's shared vocabulary: characters, villains, road types, upgrades, sound clips,
 * achievement kinds, special powers, ad IDs, ad caps and delays, Facebook request kinds, game
 * states, shot grades, and a serializable slider section. Enums with explicit values keep their
 * integers if members are reordered. The others number from 0 in declaration order.
 */
using UnityEngine;

namespace TeltaNex
{
    public enum Character
    {
        Little_Velletix = 0,
        Aavishkar      = 1,
        Babli          = 2,
        Chikki         = 3,
        Kavya          = 4,
        Lattu          = 5,
        Mantri         = 6,
        MissTara       = 7,
        Montu          = 8,
        Karate         = 9
    }

    public enum Villain
    {
        Paglu          = 0,
        Ballu          = 1,
        Kallu          = 2,
        Shambala       = 3,
        Mummy          = 4,
        Krotoka        = 5,
        Joker          = 6,
        IceMonster     = 7,
        Dhaaturaja     = 8,
        StoneMan       = 9,
        Skeleton2      = 10,
        Skeleton1      = 11,
        Octo           = 12,
        DinoSkeleton   = 13,
        Dinosaur       = 14,
        BacteriaMonster= 15,
        GatturGanju    = 16,
        CrocoDanav     = 17,
        Rhino          = 18
    }

    public enum RoadType
    {
        City1         = 0,
        City2         = 1,
        City3         = 2,
        BridgeWater   = 3,
        City4         = 4,
        Desert        = 5,
        Garden        = 6,
        Market        = 7
    }
    /// <summary>
    /// Implicitly Power=0 through Offline=3, so inserting a member shifts every later value.
    /// </summary>
    public enum Upgrade
    {
        Power,
        Speed,
        Bounce,
        Offline
    }

    /// <summary>
    /// Values run from 0 to 15 with no gaps across both the UI and gameplay groups.
    /// </summary>
    public enum ClipType
    {
        // UI
        TabClick = 0,
        PanelOpen = 1,
        PanelClose = 2,
        LevelUp = 3,

        // GamePlay

        CarCollide          = 4,
        BatSwing            = 5,
        BatSwingPerfectHit = 6,
        PerfectHit = 7,
        CoinsCollect        = 8,
        BallBounce          = 9,
        BallHit             = 10,
        SpringHit           = 11,
        DiamondCollect      = 12,
        OnWicket            = 13,
        AttaMajhiOnPerfectHit = 14,

        BoardHit            = 15
    }

    /// <summary>
    /// None is 0, so a default-initialised achievement type reads as None.
    /// </summary>
    public enum TypeOfAchievement
    {
        None            = 0,
        Building        = 1,
        Diamonds        = 2,

        //Characters
        Character       = 3,
        Villian         = 4,

        Car             = 5,
        River           = 6,
        Tree            = 7,

        BallHit         = 8,
        SpeedUpgrade    = 9,
        PowerUpgrade    = 10,
        BounceUpgrade   = 11,
        perfecthit      = 12
    }

    /// <summary>
    /// The Serializable attribute lets Unity's serializer store these public fields.
    /// </summary>
    [System.Serializable]
    public struct SliderSection
    {
        public float min;
        public float max;
        public int index;
    }

    public enum SpecialPowerType
    {
        ZoneSlow    = 0,
        MagicalBat  = 1,
        NoBall      = 2,
        CrazyBall   = 3,

        NoAds       = 4
    }

    public enum BannerID
    {
        None,
        Ingame,
        Result_Screen
    }

    public enum IntertestialAdID
    {
        None,
        Result_Screen
    }

    /// <summary>
    /// Implicit values run from None=0 and Reward_Double=1 to Add_Overs=7. CapVariable gives
    /// similar names other numbers, for example Reward_Double=2 there and Free_Gems_Store=1 against
    /// 6 here. A direct integer cast between the two enums would therefore not match names.
    /// </summary>
    public enum RewardedVideoID
    {
        None,
        Reward_Double,
        Free_Upgrade_Power,
        Free_Upgrade_Speed,
        Free_Upgrade_Bounce,
        Free_Upgrade_Offline,
        Free_Gems_Store,
        Add_Overs
    }

    public enum CapVariable
    {
        None                = 0,
        Free_Gems_Store     = 1,
        Reward_Double       = 2,
        Over_Ads            = 3
    }

    public enum TypesOfDelay
    {
        None,
        LaunchDelay,
        RewardedVideoDelay,
        IntertestialVideoDelay
    }

    public enum FacebookAPIType
    {
        None = 0,
        Global = 1,
        Friends = 2,
        SubmitScore = 3
    }

    /// <summary>
    /// None comes first and is 0, so it is the value of any unset field of this type.
    /// </summary>
    public enum GameState
    {
        None,
        Ready,
        Bowling,
        Gameplay,
        GameOver,
        LevelUp,
        Out
    }

    /// <summary>
    /// idle is 0 and the default. Perfect=1, Better=2 and Good=3 follow by declaration order.
    /// </summary>
    public enum Shot
    {
        idle,
        Perfect,
        Better,
        Good
    }
}
