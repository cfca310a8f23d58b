/*
 * Shows the win message on entry, with the whole-game message when LastLevel is set and the level
 * message otherwise; a key press fires Continue and exit clears the UI.
 */
using UnityEngine;

public class StateWon : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		var ui = FindObjectOfType<UI>();
		// GameLoop sets LastLevel before firing Continue, so it describes the level just finished.
		if (animator.GetBool("LastLevel"))
			ui.WonGame();
		else
			ui.WonLevel();
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Quick hack for victory messages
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
