/*
 * Shows the blend UI and has Main clean up, which returns to the first level and fires Continue.
 */
using UnityEngine;

public class StateReset : StateMachineBehaviour {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		FindObjectOfType<UI>().Blend();
		FindObjectOfType<Main>().Cleanup();
	}
}
