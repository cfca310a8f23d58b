/*
 * On entry shows the countdown UI and starts its sequence, which fires Continue; on exit clears
 * the UI.
 */
using UnityEngine;

public class StateCountdown : StateMachineBehaviour {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		var ui = FindObjectOfType<UI>().Countdown();
		ui.CountDown();
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		FindObjectOfType<UI>().Clear();
	}
}
