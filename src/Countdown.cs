/*
 * Drives the pre-round countdown: the helper has Main pick winning spots, waits for the King's
 * coin throws, shows the counter and ticks it down once a second, then fires Continue on Main's
 * animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Countdown : MonoBehaviour {

	public void OnEnable()
	{
		_countdown.SetActive(false);
	}

	[SerializeField]
	private GameObject _countdown;

	[SerializeField]
	private Text _timer;
	[SerializeField]
	private int _countdowntimer = 3;

	public void CountDown()
	{
		_timer.text = _countdowntimer.ToString();
		StartCoroutine(CountDownHelper());
	}

	public IEnumerator CountDownHelper()
	{
		// ChooseSpot has to run before ThrowCoins, because the coins fly to the spots in
		// WinningSpots.
		FindObjectOfType<Main>().ChooseSpot();
		yield return FindObjectOfType<King>().ThrowCoins();
		_countdown.SetActive(true);

		for (var i = 0; i < _countdowntimer; i++)
		{
			_timer.text = (_countdowntimer - i).ToString();
			yield return new WaitForSeconds(1);
		}
		
		FindObjectOfType<Main>().GetComponent<Animator>().SetTrigger("Continue");
	}
}
