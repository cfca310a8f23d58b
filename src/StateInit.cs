/*
 * Starts loading a level as soon as the state is entered.
 */
using UnityEngine;

public class StateInit : StateMachineBehaviour {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		FindObjectOfType<Main>().LoadLevel();
	}
}
