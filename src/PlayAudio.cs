/*
 * Plays every AudioSource on its object each time the object is enabled.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour {

	public void OnEnable()
	{
		foreach (var item in GetComponents<AudioSource>())
		{
			item.Play();
		}
	}
}
