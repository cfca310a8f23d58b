/*
 * Lobby join screen: enabling it shows all four player bubbles and hides the start button, and
 * DisablePlayerBubble hides one joined player's bubble.
 */
using UnityEngine;

public class Introduction : MonoBehaviour {

	[SerializeField]
	private GameObject _player1;

	[SerializeField]
	private GameObject _player2;
	
	[SerializeField]
	private GameObject _player3;
	
	[SerializeField]
	private GameObject _player4;
	
	[SerializeField]
	private GameObject _startButton;

	public void DisablePlayerBubble(int number)
	{
		// The index is zero-based (0 is player 1); a value outside 0 to 3 hides no bubble but
		// still shows the start button.
		switch (number)
		{
			case 0:
				_player1.SetActive(false);
				break;
			case 1:
				_player2.SetActive(false);
				break;
			case 2:
				_player3.SetActive(false);
				break;
			case 3:
				_player4.SetActive(false);
				break;
			default:
				break;
		}

		_startButton.SetActive(true);
	}

	void OnEnable()
	{
		_player1.SetActive(true);
		_player2.SetActive(true);
		_player3.SetActive(true);
		_player4.SetActive(true);
		_startButton.SetActive(false);	
	}
}
