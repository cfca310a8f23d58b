/*
 * Throws one coin per joined player toward Main's winning spots, spawning them _coinDelay apart,
 * each flown by its own coroutine. When a coin arrives, its spot is activated and the coin
 * destroyed. WinningSpots must hold at least PlayerCount entries, so ChooseSpot must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class King : MonoBehaviour {

	[SerializeField]
	private GameObject _coinParticlePrefab;

	private Animator _anim;

	[SerializeField]
	private AnimationCurve _flightSpeed;
	[SerializeField]
	private float _coinDelay = 0.3f;
	[SerializeField]
	private float _coinFlightTime = 1f;

	void Awake()
	{
		_anim = GetComponentInChildren<Animator>();
	}

	public IEnumerator ThrowCoins()
	{
		_anim.SetTrigger("Throw");
		var main = FindObjectOfType<Main>();

		for (int i = 0; i < main.PlayerCount; i++)
		{
			var instance = (GameObject)Instantiate(_coinParticlePrefab,transform.position, _coinParticlePrefab.transform.rotation);
			StartCoroutine(CoinMovement(instance, main.WinningSpots[i]));
			// A caller yielding on ThrowCoins resumes after the last delay, not when the last coin
			// lands.
			yield return new WaitForSeconds(_coinDelay);
		}
	}

	IEnumerator CoinMovement(GameObject instance, Spot winningspot)
	{
		Vector3 startingposition = instance.transform.position;
		float time = 0;

		// 1/_coinFlightTime*time is normalised progress; with a 2 s flight it reaches 1 at time 2,
		// and _flightSpeed maps it to the lerp fraction, shaping the flight's easing.
		while (1/_coinFlightTime * time <= 1)
		{
			instance.transform.position = Vector3.Lerp(startingposition,winningspot.transform.position, _flightSpeed.Evaluate(1 / _coinFlightTime * time));
			time += Time.deltaTime;
			yield return null;
		}
		winningspot.Activate();
		Destroy(instance);
	}
}
