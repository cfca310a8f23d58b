/*
 * Runs a repeating spike trap and kills any player entering its trigger. Loop steps the animator's
 * stick parameter through 0, 0.1, a warning 0.5 with a looping warn sound, and 1 with the up
 * sound, holding each for its duration. Stop ends the loop, sets stick to 0 and silences audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spike : MonoBehaviour {

	private Animator anim; 
	private AudioSource audio;
	public float durationDown = 5f;
	public float durationMid = 3f;
	public float durationUp = 2f;
	public float durationWarn = 2f;
	public AudioClip warnSound;
	public AudioClip upSound;

	public IEnumerator Loop()
	{
		while (true)
		{
			anim.SetFloat("stick", 0f);
			yield return new WaitForSeconds(durationDown);
			anim.SetFloat("stick",0.1f);
			yield return new WaitForSeconds(durationMid);
			// The warn sound loops until the up sound replaces it and plays once.
			audio.loop = true;
			audio.clip = warnSound;
			audio.Play();
			anim.SetFloat("stick", 0.5f);
			yield return new WaitForSeconds(durationWarn);
			audio.loop = false;
			audio.clip = upSound;
			audio.Play();
			anim.SetFloat("stick", 1f);
			yield return new WaitForSeconds(durationUp);
		}
	}
	void Awake()
	{
		anim = GetComponent<Animator>();
		audio = GetComponent<AudioSource>();
	}

	public void Play()
	{
		StartCoroutine(Loop());
	}

	/// <summary>
	/// Kills on entry in any phase of the loop, including after Stop; this method checks no trap
	/// state.
	/// </summary>
	void OnTriggerEnter(Collider collision)
	{
		var player = collision.gameObject.GetComponent<Player>();

		if (player != null)
			player.Die();
	}

	public void Stop()
	{
		StopAllCoroutines();
		anim.SetFloat("stick", 0f);
		audio.Stop();
	}
}
