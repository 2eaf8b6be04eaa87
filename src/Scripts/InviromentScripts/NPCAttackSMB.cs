using UnityEngine;

public class NPCAttackSMB : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Entering the attack state makes components on the animator's object run HitPlayer.
        animator.SendMessage("HitPlayer");
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears DamageTaken on exit so a hit left over from this state cannot fire the transition
        // again.
        animator.ResetTrigger("DamageTaken");
    }
}
