/*
 * Shows how many of three special powers the player holds, and hides each power's counter while
 * its count is zero. The counts are read from session data on Start, each time the module is
 * shown, and after each IAP purchase event. While enabled, the module also follows game state
 * changes: it hides itself in the Bowling and Out states and shows itself in None and Ready.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
using TeltaNex;

public class ModuleIAPCounters : Module
{
    [Header("IAP Counters Text")]
    public Text txt_SlowZoneCount;
    public Text txt_CrazyBall;
    public Text txt_MagicalBat;
    /// <summary>
    /// SetCount switches each parent object off while its power count is zero, so the number text
    /// inside it is not seen.
    /// </summary>
    public GameObject SlowZoneParent;
    public GameObject CrazyBallParent;
    public GameObject MagicalBatParent;


    void Start()
    {//IAP purchased
        SetCount();
        // Added in Start and removed when the module is destroyed, unlike the state handler that
        // follows OnEnable and OnDisable.
        TeltaNex.GameEvents.OnIAPpurchased += SetCount;
    }

    void OnDestroy()
    {
        TeltaNex.GameEvents.OnIAPpurchased -= SetCount;
    }

    public override void Show()
    {
        base.Show();
        // Refreshing on every show means counts that changed while the module was hidden are up to
        // date when it appears.
        SetCount();
    }

    // GameEvents //
    void OnEnable()
    {
        TeltaNex.GameEvents.OnStateChanged += OnStateChanged;
    }

    // GameEvents //
    void OnDisable()
    {
        TeltaNex.GameEvents.OnStateChanged -= OnStateChanged;
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void SetCount()
    {
        // Visibility and text both read the count again from session data. For example, a
        // CrazyBall count of 0 hides its parent, but its text is still set to "0".
        if (Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.ZoneSlow) == 0)
        {
            SlowZoneParent.SetActive(false);
        }
        else
        {
            SlowZoneParent.SetActive(true);
        }

        if (Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.CrazyBall) == 0)
        {
            CrazyBallParent.SetActive(false);
        }
        else
        {
            CrazyBallParent.SetActive(true);
        }

        if (Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.MagicalBat) == 0)
        {
            MagicalBatParent.SetActive(false);
        }
        else
        {
            MagicalBatParent.SetActive(true);
        }

        txt_SlowZoneCount.text = Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.ZoneSlow).ToString();
        txt_MagicalBat.text = Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.MagicalBat).ToString();
        txt_CrazyBall.text = Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.CrazyBall).ToString();


    }

    public void OnStateChanged()
    {
        // States not listed in this switch leave the module as it is.
        switch (Singleton<Data>.Instance.sessionData.CurrentState())
        {

            case GameState.Bowling:
            case GameState.Out:
                Hide();
                break;
            case GameState.None:
            case GameState.Ready:
                Show();
                break;
        }
    }

}
