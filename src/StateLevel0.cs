/*
 * On entry opens the gate and starts Main's round loop, which fires Continue when the round ends;
 * on exit clears the UI.
 */
using UnityEngine;

public class StateLevel0 : StateMachineBehaviour {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		FindObjectOfType<Gate>().Open();
		FindObjectOfType<Main>().StartGame();
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		var ui = FindObjectOfType<UI>();
		ui.Clear();
	}
}
