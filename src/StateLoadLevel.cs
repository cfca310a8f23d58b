/*
 * Shows the blend UI and has Main load the next level, whose coroutine fires Continue.
 */
using UnityEngine;

public class StateLoadLevel : StateMachineBehaviour {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		FindObjectOfType<UI>().Blend();
		FindObjectOfType<Main>().LoadLevel();
	}
}
