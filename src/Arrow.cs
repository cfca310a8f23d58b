/*
 * Runs a repeating arrow trap: the animator's fire parameter is held at 0, then at 1 as a warning,
 * and then a copy of the child rigidbody is launched along its up axis and destroyed after
 * timeToLive seconds. Stop ends the loop and sets fire back to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Arrow : MonoBehaviour {

	private Animator anim;
	private  Rigidbody arrow;
	public float durationStill = 5f;
	public float durationWarn = 3f;
	public float timeToLive = 5f;
	public float force = 10f;

	public IEnumerator Loop()
	{
		while (true)
		{
			anim.SetFloat("fire", 0f);
			yield return new WaitForSeconds(durationStill);
			anim.SetFloat("fire",1f);
			yield return new WaitForSeconds(durationWarn);
			// The child rigidbody stays in place as the template; each copy is made non-kinematic
			// so the impulse can move it.
			var shot = (GameObject)Instantiate(arrow.gameObject, arrow.transform.position, arrow.transform.rotation);
			var body = shot.GetComponent<Rigidbody>();
			body.isKinematic = false;
			body.AddForce(arrow.transform.up * force,ForceMode.Impulse);
			Destroy(shot,timeToLive);
		}
	}
	void Awake()
	{
		anim = GetComponent<Animator>();
		arrow = GetComponentInChildren<Rigidbody>();
	}

	public void Play()
	{
		StartCoroutine(Loop());
	}

	public void Stop()
	{
		StopAllCoroutines();
		anim.SetFloat("fire", 0f);
	}

}
