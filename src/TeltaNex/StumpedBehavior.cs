/*
 * Animator state behaviour that puts the session back into Ready whenever the animator leaves the
 * state this is attached to.
 */
using UnityEngine;
namespace TeltaNex
{
    public class StumpedBehavior : StateMachineBehaviour
    {
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Data.Instance.sessionData.ChangeState(GameState.Ready);
        }
    }
}
