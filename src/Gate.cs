/*
 * Controls the level gate. Open animates it open, plays the open sound, and one second later stops
 * the sound and disables every child BoxCollider so players can pass. Close animates it shut,
 * plays the close sound and re-enables those colliders. OpenEntrance and CloseEntrance only toggle
 * the _block renderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gate : MonoBehaviour {

	private Animator _anim;
	private AudioSource audio;
	private BoxCollider[] _colliders;
	public AudioClip openSound;
	public AudioClip closeSound;

	[SerializeField]
	private Renderer _block;

	void Awake()
	{
		_anim = GetComponent<Animator>();
		audio = GetComponent<AudioSource>();
		// Block collider for level intro
		_colliders = GetComponentsInChildren<BoxCollider>();
	}

	public void Open()
	{
		_anim.SetBool("opened", true);
		audio.clip = openSound;
		audio.Play();
		StartCoroutine(GateHelper());
	}

	public void Close()
	{
		_anim.SetBool("opened", false);
		audio.clip = closeSound;
		audio.Play();
		foreach (var item in _colliders)
		{
			item.enabled = true;
		}
	}

	IEnumerator GateHelper()
	{
		yield return new WaitForSeconds(1);
		audio.Stop();
		foreach (var item in _colliders)
		{
			item.enabled = false;
		}
	}

	public void OpenEntrance()
	{
		_block.enabled = false;
	}

	public void CloseEntrance()
	{
		_block.enabled = true;
	}
}
