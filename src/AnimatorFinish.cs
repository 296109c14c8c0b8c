/*
 * Deactivates the animated GameObject whenever the animator leaves the state this behaviour is
 * attached to.
 */
using UnityEngine;


public class AnimatorFinish : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        animator.gameObject.SetActive(false);
    }
}
