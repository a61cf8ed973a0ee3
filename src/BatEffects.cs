/*
 * Shows the bat swing particles only for a Perfect shot, reacting to state changes while enabled:
 * Bowling schedules the check, while None, Ready and GameOver stop and hide the effect.
 */
using UnityEngine;
using TeltaNex;

public class BatEffects : MonoBehaviour
{
    public ParticleSystem BatSwingEffects;
    public int TrailIndex;
    private void OnEnable()
    {
        GameEvents.OnStateChanged += OnStateChange;
    }
    private void OnDisable()
    {
        GameEvents.OnStateChanged -= OnStateChange;
    }

    private void Start()
    {
        // Pushes this bat's trail choice into the ball handler, whose setter activates only that
        // trail child; the handler's own Start sets 1, so whichever Start runs last wins.
        BallScript.Instance.BallEffectsHandler.BetterHitIndex = TrailIndex;
    }

    private void OnStateChange()
    {
        switch (Data.Instance.sessionData.CurrentState())
        {
            case GameState.None:
            case GameState.Ready:

            case GameState.GameOver:
                DisableBatSwingEffects();
                break;

            case GameState.Bowling:
                Helper.Execute(this, () =>
                {
                    EnableBatSwingEffects();
                }, 0.3f);                
                break;
        }
    }

    public void EnableBatSwingEffects()
    {
        if (Batsman.Instance.currentShot == Shot.Perfect)
        {
            BatSwingEffects.gameObject.SetActive(true);
            BatSwingEffects.Play();
        }
    }

    public void DisableBatSwingEffects()
    {
        BatSwingEffects.Stop();
        BatSwingEffects.gameObject.SetActive(false);
    }
}
