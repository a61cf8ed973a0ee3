/*
 * Renders one timed challenge as a list row. The description is picked by the challenge's
 * achievement type, and the row also shows a progress bar and count, the reward amounts, and one
 * of three panels chosen from the completion and claim flags. ClaimReward marks the reward as
 * taken, restarts the wait through targetTime, pays the diamonds, re-renders the row and saves
 * challenge data. It then rebuilds whichever popup list holds the row. Rows in the game-over popup
 * must have isGameOverScreen set so the right list is refreshed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TeltaNex;

public class ChallenegeItem : MonoBehaviour
{
	public Text txtChallenegeInfo;
	public Slider progressSlider;
	public Text DiamondCount, TrophyCount;
	public Text ProgressValueText;
	public Text ChallengeTime;
	public Challenge challenge;
	public GameObject RegionChallengeInfo, RegionClaimRewards, RegionStopWatch;
	public bool isGameOverScreen;

	public void setItem(Challenge C, bool isGameOverItem = false)
	{
		challenge = C;

		switch (challenge.obstacles)
		{
			case TypeOfAchievement.BallHit:
				txtChallenegeInfo.text = "Hit " + C.amount + " shots.";
				break;
			case TypeOfAchievement.BounceUpgrade:
				txtChallenegeInfo.text = "Upgrade bounce of ball " + C.amount + " times.";
				break;
			case TypeOfAchievement.Building:
				txtChallenegeInfo.text = "Hit the buildings " + C.amount + " times.";
				break;
			case TypeOfAchievement.Car:
				txtChallenegeInfo.text = "Hit the cars " + C.amount + " times.";
				break;
			case TypeOfAchievement.Character:
				txtChallenegeInfo.text = "Unlock " + C.amount + " batsman characters.";
				break;
			case TypeOfAchievement.Diamonds:
				txtChallenegeInfo.text = "Collect " + C.amount + " diamonds.";
				break;
			case TypeOfAchievement.perfecthit:
				txtChallenegeInfo.text = "Hit " + C.amount + " perfect shots.";
				break;
			case TypeOfAchievement.PowerUpgrade:
				txtChallenegeInfo.text = "Upgrade power of ball " + C.amount + " times.";
				break;
			case TypeOfAchievement.River:
				txtChallenegeInfo.text = "Hit river " + C.amount + " times.";
				break;
			case TypeOfAchievement.SpeedUpgrade:
				txtChallenegeInfo.text = "Upgrade speed of ball " + C.amount + " times.";
				break;
			case TypeOfAchievement.Tree:
				txtChallenegeInfo.text = "Hit the trees " + C.amount + " times.";
				break;
			case TypeOfAchievement.Villian:
				txtChallenegeInfo.text = "Unlock " + C.amount + " bowler characters.";
				break;
			default:
				txtChallenegeInfo.text = "This is a test challenge Text";
				break;
		}
		// The cast to float before dividing keeps integer division from flooring the ratio, so 3
		// of 10 gives 0.3 on the slider and the text 3/10.
		progressSlider.value = (float)challenge.progressValue / challenge.amount;
		ProgressValueText.text = (challenge.progressValue + "/" + challenge.amount);
		DiamondCount.text = challenge.rewardDiamond.ToString();
		TrophyCount.text = challenge.rewardTrophies.ToString();

		// Completed and unclaimed shows the claim panel, completed and claimed shows the stopwatch
		// for the next challenge, and anything not completed shows the description.
		if(C.isCompleted && !C.isRewardCollected)
		{
			RegionChallengeInfo.SetActive(false);
			RegionClaimRewards.SetActive(true);
			RegionStopWatch.SetActive(false);
		}
		else if(C.isCompleted && C.isRewardCollected)
		{
			RegionChallengeInfo.SetActive(false);
			RegionClaimRewards.SetActive(false);
			RegionStopWatch.SetActive(true);
		}
		else
		{
			RegionChallengeInfo.SetActive(true);
			RegionClaimRewards.SetActive(false);
			RegionStopWatch.SetActive(false);
		}


		Singleton<ChallengesHandler>.Instance.SetText(challenge, ChallengeTime);
	}

	public void ClaimReward()
	{
		// The wait for the next challenge starts now: targetTime becomes the current local time
		// plus NewChallenegeWaitTime hours, stored as a culture-formatted string.
		challenge.targetTime = System.DateTime.Now.AddHours(Singleton<Data>.Instance.challengeData.NewChallenegeWaitTime).ToString();
		challenge.isRewardCollected = true;
		Singleton<ChallengesHandler>.Instance.ChallengeCompleted();
		Singleton<TeltaNex.Data>.Instance.sessionData.AddCoins(challenge.rewardDiamond);
		// Re-rendering after isRewardCollected is set switches the row to the stopwatch panel, and
		// saving comes after this so the stored data holds the new flag and time.
		setItem(challenge);
		Singleton<ChallengesHandler>.Instance.allchallengeData.SaveCurrentChallengeData();
		Singleton<TeltaNex.GameWorldEffects>.Instance.ClaimRewardEffect();
		if (isGameOverScreen)
		{
			((PopupGameOver)UISystem.ViewController.Instance.GetPopup<UISystem.Popup>(UISystem.PopupName.GameOver)).PopulateChallenegesList();
		}
		else
		{
			((PopupsChallenges)UISystem.ViewController.Instance.GetPopup<UISystem.Popup>(UISystem.PopupName.Challenges)).PopulateChallenegesList();
		}

		UISystem.ViewController.Instance.GetScreen<ScreenMainMenu>(UISystem.ScreenName.Main).CheckForChallengeMarker();
	}
}
