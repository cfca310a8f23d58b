/*
 * Tracks which players stand on the spot through trigger enter and exit, so Occupied is true while
 * at least one player is inside. Activate marks it as a chosen winning spot and shows _active,
 * which enables the enter sound and occupied particles; Deactivate clears all of it. Main reads
 * Occupied to decide a win.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Winning spot for levels
/// </summary>
public class Spot : MonoBehaviour {

	/// <summary>
	/// Main.ChooseSpot uses the integer value, Group1 as 0 through Group4 as 3, to spread winning
	/// spots across groups.
	/// </summary>
	public enum SpotGroup
	{
		Group1,
		Group2,
		Group3,
		Group4
	}
	/// <summary>
	/// Is any player sitting on it
	/// </summary>
	public bool Occupied { get; private set; }

	[SerializeField]
	private SpotGroup _group;

	public SpotGroup Group { get { return _group; } }

	[SerializeField]
	private ParticleSystem _occupiedParticle;


	/// <summary>
	/// A player is listed once, however many enter events arrive.
	/// </summary>
	private List<Player> _entered = new List<Player>();
	private bool _selected;
	[SerializeField]
	private GameObject _active;

	/// <summary>
	/// Enabling empties the list, but Occupied is only reset by Deactivate or the next trigger
	/// event.
	/// </summary>
	public void OnEnable()
	{
		_entered.Clear();
	}

	public void Activate()
	{
		_selected = true;
		_active.SetActive(true);
	}

	public void Deactivate()
	{
		Occupied = false;
		_entered.Clear();
		_occupiedParticle.gameObject.SetActive(false);
		_selected = false;
		_active.SetActive(false);
	}

	void OnTriggerEnter(Collider collision)
	{
		var player = collision.gameObject.GetComponent<Player>();

		if (player == null)
			return;

		if (_entered.Contains(player) == false)
		{
			_entered.Add(player);
		}

		// Unselected spots still track occupancy but play no sound.
		if (_selected)
		{
			foreach (var item in GetComponents<AudioSource>())
			{
				item.Play();
			}
		}

		CheckOccupied();
	}

	void OnTriggerExit(Collider collision)
	{
		var player = collision.gameObject.GetComponent<Player>();
		if (player == null)
			return;

		if (_entered.Contains(player))
		{
			_entered.Remove(player);
		}
		CheckOccupied();
	}

	void CheckOccupied()
	{
		Occupied = (_entered.Count == 0) ? false : true;

		// Occupancy is updated for every spot, but the particle effect changes only on selected
		// spots.
		if (_occupiedParticle == null || _selected == false)
			return;
		// Enable Occupied Effect
		if (Occupied)
		{
			if (_occupiedParticle.isStopped)
				_occupiedParticle.gameObject.SetActive(true);
		}
		else
		{
			_occupiedParticle.gameObject.SetActive(false);
		}
	}
}
