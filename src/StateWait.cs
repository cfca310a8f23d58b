/*
 * After one second in the state, starts the intro fade-out once; _done stops it from starting
 * again.
 */
using UnityEngine;

public class StateWait : StateMachineBehaviour {

	float time;
	private bool _done;
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (_done)
			return;
		time += Time.deltaTime;
		if (time >= 1)
		{
			_done = true;
			FindObjectOfType<Blend>().IntroBlending();
		}
	}
}
