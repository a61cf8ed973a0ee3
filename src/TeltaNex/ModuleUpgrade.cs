/*
 * Runs the upgrade row. Each UpgradeUI entry shows one upgrade's title, percentage and cost, and
 * ModuleUpgrade keeps at most one entry open, closing it after three seconds of unscaled time.
 * OnSelectUpgrade picks an entry and OnApplyUpgrade buys it. Every tap raises that entry's
 * CurrentRunCount. Once the count reaches VideoRandomNumber while online, Refresh turns the button
 * into a rewarded video, and ApplyUpgrade later grants the reward and resets the count.
 * OnCashCountChanged recomputes the markers; Refresh, game events and Show all run it. Because
 * enum values index upgradeUI, it must follow the order of the Upgrade enum.
 */
using System.Collections;
using UISystem;
using UnityEngine;

namespace TeltaNex
{
    public class ModuleUpgrade : Module
    {
        /// <summary>
        /// Seconds left before Update closes the open entry. It is set to 3 on each select, apply
        /// or open, and to 0 by ToggleActivation(false).
        /// </summary>
        public float closeTimer;
        /// <summary>
        /// Gates the countdown. It is cleared when an entry times out or when the same upgrade is
        /// tapped again.
        /// </summary>
        public bool isModuleActive;
        /// <summary>
        /// Run count at which an entry switches to the video offer. Random.Range with ints excludes
        /// its upper bound, so this is 5, 6, 7 or 8. It is drawn once in Start and shared by every
        /// entry.
        /// </summary>
        public int VideoRandomNumber;

        private void Start()
        {
            VideoRandomNumber = UnityEngine.Random.Range(5, 9);
            activeUpgradeUI = null;
        }

        private void Update()
        {
            // Unscaled time keeps the countdown running even when Time.timeScale is 0. Example:
            // with closeTimer at 3 and 60 frames a second, it drops below 0 after about 180
            // frames.
            if (isModuleActive)
                closeTimer -= Time.unscaledDeltaTime;

            // Closing clears both the active entry and the flag, so the countdown stops until the
            // next tap starts it again.
            if (closeTimer < 0 && isModuleActive && activeUpgradeUI != null)
            {
                activeUpgradeUI.ToggleActivation(false);
                activeUpgradeUI = null;
                isModuleActive = false;
            }
        }

        public UnityEngine.UI.Button powerBtn;
        public UnityEngine.UI.Button speedBtn;
        public UnityEngine.UI.Button bounceBtn;
        public UnityEngine.UI.Button offlineBtn;
        public UnityEngine.UI.HorizontalLayoutGroup HzGrp;
        /// <summary>
        /// One entry per Upgrade value, in enum order, because
        /// (int)Helper.ToEnum&lt;Upgrade&gt;(name) is used as the index.
        /// </summary>
        public UpgradeUI[] upgradeUI;
        /// <summary>
        /// The single open entry, or null. ToggleActivation(false) also clears it.
        /// </summary>
        public UpgradeUI activeUpgradeUI;
        /// <summary>
        /// Name of the upgrade last tapped in OnApplyUpgrade. It is kept so the later reward
        /// callback, ApplyUpgrade, knows what to grant.
        /// </summary>
        public string currentUpgrade;

        /// <summary>
        /// Init refreshes each entry's texts and button before the first marker pass. base.Show
        /// itself waits half a second inside SettingButtons, and DelayedEnable repeats the marker
        /// pass after one second.
        /// </summary>
        public override void Show()
        {
            for (int i = 0; i < upgradeUI.Length; i++)
                upgradeUI[i].Init();

            OnCashCountChanged();
            StartCoroutine(SettingButtons());

            StartCoroutine(DelayedEnable());
        }

        IEnumerator DelayedEnable()
        {
            yield return new WaitForSeconds(1f);
            OnCashCountChanged();
        }

        IEnumerator SettingButtons()
        {
            // Turning the layout group off and back on half a second later makes it lay the
            // buttons out again before base.Show reveals the module.
            HzGrp.enabled = false;
            yield return new WaitForSeconds(0.5f);
            HzGrp.enabled = true;
            base.Show();
        }

        private void OnEnable()
        {
            // The handlers are subscribed on enable and removed on disable, so they run only while
            // this object is active.
            GameEvents.OnStateChanged += OnStateChanged;
            GameEvents.OnCashCountChanged += OnCashCountChanged;
        }

        private void OnDisable()
        {
            GameEvents.OnStateChanged -= OnStateChanged;
            GameEvents.OnCashCountChanged -= OnCashCountChanged;
        }

        /// <summary>
        /// The marker lights when the cost is strictly below total cash: cost 100 with cash 100
        /// leaves it off, and cash 101 turns it on. Online, a run count exactly equal to
        /// VideoRandomNumber forces the marker on and shows its first child, and any other count
        /// hides that child. Offline, that child is left untouched.
        /// </summary>
        public void OnCashCountChanged()
        {
            foreach (var u in upgradeUI)
            {
                if (Singleton<Data>.Instance.sessionData.GetUpgradeCost(u.upgrade) < Singleton<Data>.Instance.sessionData.GetTotalCash())
                    u.ToggleMarker(true);
                else
                    u.ToggleMarker(false);

                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    if (u.CurrentRunCount == VideoRandomNumber)
                    {
                        u.ToggleMarker(true);
                        u.Marker.transform.GetChild(0).gameObject.SetActive(true);
                    }
                    else
                    {
                        u.Marker.transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
            }
        }

        public void OnStateChanged()
        {
            // Entries are re-initialised first so that levels and costs match the new state.
            for (int i = 0; i < upgradeUI.Length; i++)
                upgradeUI[i].Init();

            // States not listed here leave the buttons as they were.
            switch (Singleton<Data>.Instance.sessionData.CurrentState())
            {
                case GameState.None:
                case GameState.Ready:
                    powerBtn.interactable = true;
                    speedBtn.interactable = true;
                    bounceBtn.interactable = true;
                    offlineBtn.interactable = true;
                    break;
                case GameState.Bowling:
                case GameState.Gameplay:
                case GameState.LevelUp:
                    powerBtn.interactable = false;
                    speedBtn.interactable = false;
                    bounceBtn.interactable = false;
                    offlineBtn.interactable = false;
                    break;
            }
        }

        /// <summary>
        /// The string must name an Upgrade value, and its int value picks the entry. The timer and
        /// flag are set before ActivateUpgradeUIFor, which can clear them again when the same entry
        /// is tapped twice.
        /// </summary>
        public void OnSelectUpgrade(string upgrade)
        {
            OnCashCountChanged();
            closeTimer = 3;
            isModuleActive = true;
            Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
            ActivateUpgradeUIFor((int)Helper.ToEnum<Upgrade>(upgrade));
            Singleton<FirebaseAnalyticsHandler>.Instance.AddAnalyticsEvent(upgrade);
        }

        /// <summary>
        /// There are three cases. With nothing open, the entry opens. Tapping the open entry again
        /// closes it and stops the countdown. Tapping another entry closes the old one and then
        /// opens the new one; ToggleActivation(false) nulls activeUpgradeUI, so that branch
        /// reassigns it straight after.
        /// </summary>
        private void ActivateUpgradeUIFor(int index)
        {
            if (activeUpgradeUI == null)
            {
                activeUpgradeUI = upgradeUI[index];
                activeUpgradeUI.ToggleActivation(true);
            }
            else
            {
                if (activeUpgradeUI == upgradeUI[index])
                {
                    activeUpgradeUI.ToggleActivation(false);
                    closeTimer = 0f;
                    isModuleActive = false;
                }
                else
                {
                    activeUpgradeUI.ToggleActivation(false);

                    activeUpgradeUI = upgradeUI[index];
                    activeUpgradeUI.ToggleActivation(true);
                }
            }
        }

        /// <summary>
        /// Example with VideoRandomNumber 6 on an online device: taps one to six are paid, because
        /// isRewardUpgrade comes from the Refresh of the previous tap. The Refresh after the sixth
        /// tap sees 6 &gt;= 6 and switches to video, so the seventh tap takes the ad path. If no ad
        /// is available, the count keeps rising and the video offer stays.
        /// </summary>
        public void OnApplyUpgrade(string upgrade)
        {
            // Only power has a level cap here. At level 75 or more, the tap returns before the
            // timer, run count or panels change.
            if (upgrade == "power" && Singleton<Data>.Instance.sessionData.GetUpgradeLevel(Upgrade.Power) >= 75)
            {
                ToastPlugin.ToastHelper.ShowToast("Congratulations. You have reached the Maximum level of Upgrade.");
                return;
            }

            closeTimer = 3;
            currentUpgrade = upgrade;
            // The count rises before the reward check, on paid and video taps alike.
            upgradeUI[(int)Helper.ToEnum<Upgrade>(upgrade)].CurrentRunCount++;

            if (upgradeUI[(int)Helper.ToEnum<Upgrade>(upgrade)].isRewardUpgrade)
            {
                // Connectivity can drop after Refresh chose the video face. In that case the tap
                // falls back to a paid upgrade and goes on to the effects below.
                if(Application.internetReachability == NetworkReachability.NotReachable)
                {
                    ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity");
                    Singleton<Data>.Instance.sessionData.ApplyUpgrade(Helper.ToEnum<Upgrade>(upgrade), false);
                }
                else
                {
                    // Each case asks for its own rewarded video ID, and a name outside these four
                    // shows nothing. The grant arrives later through ApplyUpgrade, not here.
                    switch (currentUpgrade)
                    {
                        case "power":
                            if (Singleton<AdsManager>.Instance.VideoAdAvailablity(RewardedVideoID.Free_Upgrade_Power))
                            {
                                Singleton<AdsManager>.Instance.ShowRewardedVideoAd(RewardedVideoID.Free_Upgrade_Power, PopupName.Info);
                            }
                            else
                            {
                                ToastPlugin.ToastHelper.ShowToast("No Video available");
                            }
                            break;
                        case "speed":
                            if (Singleton<AdsManager>.Instance.VideoAdAvailablity(RewardedVideoID.Free_Upgrade_Speed))
                            {
                                Singleton<AdsManager>.Instance.ShowRewardedVideoAd(RewardedVideoID.Free_Upgrade_Speed, PopupName.Info);
                            }
                            else
                            {
                                ToastPlugin.ToastHelper.ShowToast("No Video available");
                            }
                            break;
                        case "bounce":
                            if (Singleton<AdsManager>.Instance.VideoAdAvailablity(RewardedVideoID.Free_Upgrade_Bounce))
                            {
                                Singleton<AdsManager>.Instance.ShowRewardedVideoAd(RewardedVideoID.Free_Upgrade_Bounce, PopupName.Info);
                            }
                            else
                            {
                                ToastPlugin.ToastHelper.ShowToast("No Video available");
                            }
                            break;
                        case "offline":
                            if (Singleton<AdsManager>.Instance.VideoAdAvailablity(RewardedVideoID.Free_Upgrade_Offline))
                            {
                                Singleton<AdsManager>.Instance.ShowRewardedVideoAd(RewardedVideoID.Free_Upgrade_Offline, PopupName.Info);
                            }
                            else
                            {
                                ToastPlugin.ToastHelper.ShowToast("No Video available");
                            }
                            break;
                    }
                    // Nothing was upgraded: the reward's ApplyUpgrade plays the effects.
                    upgradeUI[(int)Helper.ToEnum<Upgrade>(upgrade)].Refresh();
                    return;
                }
            }
            else
            {
                // Paid path: passes false where the reward callback ApplyUpgrade passes true.
                Singleton<Data>.Instance.sessionData.ApplyUpgrade(Helper.ToEnum<Upgrade>(upgrade), false);
            }

            // The sound, shine and challenge trigger fire only when the upgrade was applied.
            Singleton<AudioManager>.Instance.PlayClip(ClipType.LevelUp);
            upgradeUI[(int)Helper.ToEnum<Upgrade>(upgrade)].button.GetComponent<Coffee.UIExtensions.UIShiny>().Play();
            upgradeUI[(int)Helper.ToEnum<Upgrade>(upgrade)].Refresh();

            // Offline has no challenge trigger here, so it gets only the sound and the shine.
            switch (Helper.ToEnum<Upgrade>(upgrade))
            {
                case Upgrade.Power:
                    Singleton<ChallengesHandler>.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.PowerUpgrade);
                    break;
                case Upgrade.Speed:
                    Singleton<ChallengesHandler>.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.SpeedUpgrade);
                    break;
                case Upgrade.Bounce:
                    Singleton<ChallengesHandler>.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.BounceUpgrade);
                    break;
            }
            // Cash has changed, so the markers are recomputed.
            OnCashCountChanged();
        }

        /// <summary>
        /// This is the reward path. It applies currentUpgrade with true, then resets that upgrade's
        /// run count and refreshes its panel, so the video offer cycles back to paid taps; the
        /// sound, shine and challenge trigger of a paid upgrade follow.
        /// </summary>
        public void ApplyUpgrade()
        {
            // Relies on currentUpgrade still holding the name set by OnApplyUpgrade. After the
            // clear at the end, a second call has no name to read.
            Singleton<Data>.Instance.sessionData.ApplyUpgrade(Helper.ToEnum<Upgrade>(currentUpgrade), true);
            upgradeUI[(int)Helper.ToEnum<Upgrade>(currentUpgrade)].CurrentRunCount = 0;
            upgradeUI[(int)Helper.ToEnum<Upgrade>(currentUpgrade)].Refresh();
            Upgrade rewarded = Helper.ToEnum<Upgrade>(currentUpgrade);
            Singleton<AudioManager>.Instance.PlayClip(ClipType.LevelUp);
            upgradeUI[(int)rewarded].button.GetComponent<Coffee.UIExtensions.UIShiny>().Play();
            if (rewarded == Upgrade.Power)
                Singleton<ChallengesHandler>.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.PowerUpgrade);
            else if (rewarded == Upgrade.Speed)
                Singleton<ChallengesHandler>.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.SpeedUpgrade);
            else if (rewarded == Upgrade.Bounce)
                Singleton<ChallengesHandler>.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.BounceUpgrade);
            // This is cleared last because the lines above still need the name.
            currentUpgrade = string.Empty;
        }
    }

    /// <summary>
    /// Serializable so that each entry's references and texts can be set in the inspector.
    /// moduleUpgrade must point back at the owning module, because ToggleActivation and Refresh
    /// write its timer and fields.
    /// </summary>
    [System.Serializable]
    public class UpgradeUI
    {
        public GameObject holder;
        public UnityEngine.UI.Text titleText;
        public UnityEngine.UI.Text descriptionText;
        public UnityEngine.UI.Text upgradeCostText;
        public string descriptionPrefixText;
        public string descriptionPostfixText;
        public string title;
        public Upgrade upgrade;
        public GameObject button;
        public bool activeState;
        public GameObject Marker;
        /// <summary>
        /// Taps counted since the last reward grant, compared against
        /// moduleUpgrade.VideoRandomNumber.
        /// </summary>
        public int CurrentRunCount = 0;
        public ModuleUpgrade moduleUpgrade;
        /// <summary>
        /// Set only by Refresh, and true while the button shows its video face. OnApplyUpgrade
        /// reads it to choose the path.
        /// </summary>
        public bool isRewardUpgrade=false;

        public void Init()
        {
            // Taking activeState from the scene keeps ToggleActivation's early return in step with
            // what is actually on screen.
            activeState = holder.activeInHierarchy;
            SetTitle(Singleton<Data>.Instance.sessionData.GetUpgradeLevel(upgrade));
            SetDescription(Singleton<Data>.Instance.sessionData.GetUpgradePercentage(upgrade));
            SetUpgradeCost(Singleton<Data>.Instance.sessionData.GetUpgradeCost(upgrade));
            Refresh();
        }

        /// <summary>
        /// Returns early when already in the requested state. Closing zeroes the module's timer,
        /// stops the shine and clears activeUpgradeUI. Opening plays the show animation, restarts
        /// the three-second countdown and sets isModuleActive.
        /// </summary>
        public void ToggleActivation(bool state)
        {
            if (activeState == state)
                return;

            if (state == false)
            {
                moduleUpgrade.closeTimer = 0f;
                button.GetComponent<Coffee.UIExtensions.UIShiny>().Stop();
                moduleUpgrade.activeUpgradeUI = null;
            }

            holder.SetActive(state);

            if (state)
            {
                Debug.Log(holder.name + " goes to " + state + " from " + activeState);
                holder.GetComponent<Animatable>().ShowAnimation(false);
                moduleUpgrade.closeTimer = 3;
                moduleUpgrade.isModuleActive = true;
            }

            activeState = state;
            Refresh();
        }

        public void ToggleMarker(bool state) => Marker.SetActive(state);

        /// <summary>
        /// Example: title Power at level 12 gives "Power [12]".
        /// </summary>
        void SetTitle(int levelNumber) => titleText.text = title + " [" + levelNumber + "]";
        /// <summary>
        /// Example: prefix Adds, 15 and postfix speed give "Adds 15% speed".
        /// </summary>
        void SetDescription(int percentage) => descriptionText.text = descriptionPrefixText + " " + percentage + "% " + descriptionPostfixText;
        void SetUpgradeCost(int cost) => upgradeCostText.text = "upgrade\n₹" + cost;

        /// <summary>
        /// Chooses between the paid face (child 0) and the video face (child 1). At or past
        /// VideoRandomNumber and online, the video face shows and the button stays clickable even
        /// when CanUpgrade is false. Offline, or below the threshold, the paid face shows and
        /// CanUpgrade decides whether the button is clickable. The texts are then rewritten from
        /// session data and the module's marker pass runs.
        /// </summary>
        public void Refresh()
        {
            if (CurrentRunCount >= moduleUpgrade.VideoRandomNumber)
            {
                
                if (Application.internetReachability ==NetworkReachability.NotReachable)
                {
                    Debug.Log("Not connected");
                    button.transform.GetChild(0).gameObject.SetActive(true);
                    button.transform.GetChild(1).gameObject.SetActive(false);
                    
                    if (Singleton<Data>.Instance.sessionData.CanUpgrade(upgrade))
                        button.GetComponent<UnityEngine.UI.Button>().interactable = true;
                    else
                        button.GetComponent<UnityEngine.UI.Button>().interactable = false;


                    isRewardUpgrade = false;
                }
                else
                {
                    Debug.Log("Connected");
                    button.transform.GetChild(0).gameObject.SetActive(false);
                    button.transform.GetChild(1).gameObject.SetActive(true);
                    button.GetComponent<UnityEngine.UI.Button>().interactable = true;
                    isRewardUpgrade = true;
                }
 

            }
            else
            {
                if (Singleton<Data>.Instance.sessionData.CanUpgrade(upgrade))
                    button.GetComponent<UnityEngine.UI.Button>().interactable = true;
                else
                    button.GetComponent<UnityEngine.UI.Button>().interactable = false;

                button.transform.GetChild(0).gameObject.SetActive(true);
                button.transform.GetChild(1).gameObject.SetActive(false);
                isRewardUpgrade = false;
            }
            
            SetTitle(Singleton<Data>.Instance.sessionData.GetUpgradeLevel(upgrade));
            SetDescription(Singleton<Data>.Instance.sessionData.GetUpgradePercentage(upgrade));
            SetUpgradeCost(Singleton<Data>.Instance.sessionData.GetUpgradeCost(upgrade));

            moduleUpgrade.OnCashCountChanged();
        }
    }
}
