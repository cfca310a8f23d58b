/*
 * In-game HUD that plays its audio whenever enabled; SetTimer shows the placeholder and writes the
 * remaining seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour {

	[SerializeField]
	private Text _text;

	[SerializeField]
	private GameObject _placeholder;

	public void OnEnable()
	{
		GetComponent<AudioSource>().Play();
	}

	public void SetTimer(int time)
	{
		_placeholder.SetActive(true);
		_text.text = time.ToString();
	}
}
