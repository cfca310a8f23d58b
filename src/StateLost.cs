/*
 * Shows the lost message on entry, fires Continue on a key press, and clears the UI on exit.
 */
using UnityEngine;

public class StateLost : StateMachineBehaviour {
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		var ui = FindObjectOfType<UI>();
		ui.Lost();
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// anyKeyDown is true only on the frame a key goes down, so a held key does not fire it
		// again.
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
