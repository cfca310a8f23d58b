/*
 * Lobby state: on entry closes the gate, shows the intro UI and caches Main, UI and Introduction
 * for the per-frame checks. Each frame it polls joysticks 1 to 4 and joins any controller with a
 * button held; Space starts the game once at least one player has joined.
 */
using UnityEngine;

public class StateLobby : StateMachineBehaviour {

	private UI _ui;
	private Main _main;
	private float _timeout = 0;
	private Introduction _intro;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		FindObjectOfType<Gate>().Close();
		_main = FindObjectOfType<Main>();
		_ui = FindObjectOfType<UI>();
		_ui.Intro();
		_intro = FindObjectOfType<Introduction>();
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		_ui.Clear();
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Add players
		for (int n = 1; n < 5; n++)
		{
			if (GetAnyButtonFromController(n) == true)
			{
				_main.InstantiateNewPlayer(n);
				// Controller n maps to bubble index n-1; a held button calls this every frame, but
				// Main ignores repeat joins.
				_intro.DisablePlayerBubble(n - 1);
			}
		}

		// Start Game
		if (Input.GetKeyDown(KeyCode.Space) && _main.PlayerCount > 0)
		{
			animator.SetTrigger("Continue");
		}
	}

	private bool GetAnyButtonFromController(int controller)
	{
		// Checks buttons 0 to 14 by the input manager's names, such as "joystick 2 button 0".
		for (int n = 0; n < 15; n++)
		{
			if (Input.GetKey("joystick " + controller + " button " + n))
			{
				return true;
			}
		}
		return false;
	}
}
