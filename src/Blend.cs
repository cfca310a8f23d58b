/*
 * Fades a CanvasGroup used as a full-screen shutter. BlendIn raises alpha from 0 to 1 and BlendOut
 * lowers it from 1 to 0 over _shutterTime seconds, as coroutines the caller can yield on.
 * IntroBlending runs a fade-out that then fires Continue on Main's animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Blend : MonoBehaviour {

	private CanvasGroup _shutter;

	[SerializeField]
	private float _shutterTime = 0.5f;

	void Awake() {
		_shutter = GetComponent<CanvasGroup>();
	}

	public IEnumerator BlendIn()
	{
		_shutter.alpha = 0;
		var timePassed = 0f;
		while (timePassed < _shutterTime)
		{
			// Each frame adds deltaTime/_shutterTime, so with 0.5 s a 0.02 s frame adds 0.04; the
			// last frame can overshoot, which is why alpha is set exactly after the loop.
			_shutter.alpha += (1 / _shutterTime) * Time.deltaTime;
			timePassed+= Time.deltaTime;
			yield return null;
		}
		_shutter.alpha = 1;
	}

	public void IntroBlending()
	{
		StartCoroutine(BlendOutIntro());
	}

	public IEnumerator BlendOut()
	{
		_shutter.alpha = 1;
		var timePassed = 0f;
		while (timePassed < _shutterTime)
		{
			_shutter.alpha -= (1 / _shutterTime) * Time.deltaTime;
			timePassed += Time.deltaTime;
			yield return null;
		}
		_shutter.alpha = 0;
	}

	private IEnumerator BlendOutIntro()
	{
		_shutter.alpha = 1;
		var timePassed = 0f;
		while (timePassed < _shutterTime)
		{
			_shutter.alpha -= (1 / _shutterTime) * Time.deltaTime;
			timePassed += Time.deltaTime;
			yield return null;
		}
		_shutter.alpha = 0;
		FindObjectOfType<Main>().GetComponent<Animator>().SetTrigger("Continue");
	}
}
