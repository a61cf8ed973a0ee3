/*
 * Shows progress toward the next ball unlock: a sentence with the required count, a fraction bar,
 * and the sprite of the next ball, picked by the BallUnlockIndex stored in challenge data.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNex;

public class MainChallenegeItem : MonoBehaviour
{
	public Text txtChallenegeInfo;
	public Slider progressSlider;
	public Text ProgressValueText;
	public Image NextBallSprite;
	public MainChallenege challenge;

	[Header("Ball Sprites")]
	public Sprite[] BallSprites;

	private void Start()
	{
	}
	public void SetItem(MainChallenege C)
	{
		challenge = C;
		txtChallenegeInfo.text = "Complete " + C.amount + " challeneges to unlock the next ball.";
		progressSlider.value = (float)challenge.progressValue / challenge.amount;

		ProgressValueText.text = (challenge.progressValue + "/" + challenge.amount);

		// An index past the end of BallSprites leaves the previous sprite in place.
		if(Singleton<ChallengesHandler>.Instance.allchallengeData.challenegeData.BallUnlockIndex < BallSprites.Length)
			NextBallSprite.sprite = BallSprites[Singleton<ChallengesHandler>.Instance.allchallengeData.challenegeData.BallUnlockIndex];
	}
}
