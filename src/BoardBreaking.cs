/*
 * On any trigger contact, not just the ball's, spawns break particles at the ball's position,
 * plays the board-hit clip and starts the Breaking animator state.
 */
using UnityEngine;
using TeltaNex;

public class BoardBreaking : MonoBehaviour
{
    public ParticleSystem BoardBreakingEffect;
    public Animator BoardAnimator;

    private void OnTriggerEnter(Collider other)
    {
        Instantiate(BoardBreakingEffect, BallScript.Instance.transform.position, Quaternion.identity);

        AudioManager.Instance.PlayClip(ClipType.BoardHit);
        //Animator
        BoardAnimator.Play("Breaking");
        Debug.Log("Ball Collided");
    }
}
