/*
 * Shows the new-level message and lets players move while it is up; any key press fires Continue,
 * and leaving clears the UI.
 */
using UnityEngine;

public class StateIntroduction : StateMachineBehaviour {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Control is enabled here already; GameLoop enables it again when the round starts.
		FindObjectOfType<Main>().EnablePlayerControl();
		FindObjectOfType<UI>().NewLevel();
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Quick hack for intro messages
		if (Input.anyKeyDown)
		{
			animator.SetTrigger("Continue");
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		var ui = FindObjectOfType<UI>();
		ui.Clear();
	}
}
