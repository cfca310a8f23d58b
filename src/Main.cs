/*
 * Central game controller whose Animator is the game's state machine: state behaviours call into
 * it, and its coroutines fire Continue when their work ends. It keeps the joined players, the
 * scene's spots and an ordered level list. LoadLevel swaps in the next level, ChooseSpot picks one
 * winning spot per player, GameLoop runs a round until every winning spot is occupied or TimeOut
 * runs out, and Cleanup returns to the first level without players. _levelIndex points at the next
 * level to load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Main : MonoBehaviour {

	/// <summary>
	/// Set up in the inspector; TimeOut is the round length in whole seconds, counted down on
	/// screen by GameLoop.
	/// </summary>
	[Serializable]
	class Level
	{
		public GameObject SceneObject;
		public int TimeOut;
	}
	/// <summary>
	/// Spots that must all be occupied to win; filled by ChooseSpot in player order, read by King
	/// for coin targets, emptied by DeactivateSpots.
	/// </summary>
	public List<Spot> WinningSpots { get; private set; }
	public int PlayerCount { get { return _players.Count; } }
	private Level _activeLevel;
	private int _levelIndex;
	private Animator _fsm;
	[SerializeField]
	private List<Level> _levels;
	[SerializeField]
	private List<GameObject> _playerPrefabs;
	/// <summary>
	/// Indexed by controller number minus one, so each of controllers 1 to 4 joins once until
	/// DestroyPlayers resets the flags.
	/// </summary>
	private bool[] _joinedPlayers = new bool[4];

	List<Player> _players = new List<Player>();
	Spot[] _spots;

	void Awake()
	{
		// Spots are collected once here and reused for every level.
		_spots = FindObjectsOfType<Spot>();
		_fsm = GetComponent<Animator>();
		WinningSpots = new List<Spot>();
	}

	public void Cleanup()
	{
		StartCoroutine(CleanupHelper());
	}

	/// <summary>
	/// For each player, picks a spot from group n (Group1 is 0); a successful pick moves n to the
	/// next group, and if no spot has group n the pick comes from all spots. With three players and
	/// spots only in Group1 and Group2, picks come from Group1, Group2, then any spot. WinningSpots
	/// is added to, not cleared; DeactivateSpots empties it.
	/// </summary>
	public void ChooseSpot()
	{
		var n = 0;

		for (var i = 0; i < _players.Count; i++)
		{
			var spotGroup = _spots.Where(spot => (int)spot.Group == n).ToArray();
			if (spotGroup.Length > 0)
			{
				SelectSpotFromGroup(spotGroup);
				n++;
			}
			else
			{
				SelectSpotFromGroup(_spots);
			}
		}
	}

	public void DeactivateSpots()
	{
		foreach (Spot spot in _spots)
		{
			spot.Deactivate();
		}
		WinningSpots.Clear();
	}

	/// <summary>
	/// number is a controller number from 1 to 4; it selects the prefab and the Respawn-tagged
	/// object at index number-1, and a repeat call for a joined controller returns at once.
	/// </summary>
	public void InstantiateNewPlayer(int number)
	{
		if (_joinedPlayers[number - 1] == true)
			return;

		_joinedPlayers[number - 1] = true;

		GetComponent<AudioSource>().Play();
		var positions = GameObject.FindGameObjectsWithTag("Respawn");
		var playerposition = positions[number - 1].transform.position;
		
		var player = (GameObject)Instantiate(_playerPrefabs[number - 1],
		playerposition , Quaternion.identity);
		var comp = player.GetComponent<Player>();
		// Controller selects the input axes the player reads, such as Player2Horizontal.
		comp.Controller = number;
		_players.Add(comp);
	}

	public void LoadLevel()
	{
		StartCoroutine(LoadLevelHelper());
	}

	public void StartGame()
	{
		StartCoroutine(GameLoop());
	}

	public void EnablePlayerControl()
	{
		foreach (var player in _players)
		{
			player.EnableControl();
		}
	}

	/// <summary>
	/// Under the shutter, hides the current level, removes players, clears spots and shows level 0,
	/// then waits half a second, fades out and fires Continue.
	/// </summary>
	IEnumerator CleanupHelper()
	{
		var blend = FindObjectOfType<Blend>();
		yield return blend.BlendIn();

		if (_activeLevel != null)
			_activeLevel.SceneObject.SetActive(false);

		DestroyPlayers();
		DeactivateSpots();

		_activeLevel = _levels[0];
		_activeLevel.SceneObject.SetActive(true);
		// Level 1 is shown, so the next LoadLevel loads the level after it.
		_levelIndex = 1;

		yield return new WaitForSeconds(0.5f);
		yield return blend.BlendOut();
		_fsm.SetTrigger("Continue");
	}

	/// <summary>
	/// n is read first and the front item removed n times, so the shrinking list does not cut the
	/// loop short; the reset flags let every controller join again.
	/// </summary>
	void DestroyPlayers()
	{
		_joinedPlayers = new bool[4];

		var n = _players.Count;
		for (var i = 0; i < n; i++)
		{
			var player = _players[0];
			_players.RemoveAt(0);
			Destroy(player.gameObject);
		}
	}

	void DisablePlayerControl()
	{
		foreach (var player in _players)
		{
			player.DisableControl();
		}

		var arrows = FindObjectsOfType<Arrow>();
		var traps = FindObjectsOfType<Spike>();

		foreach (var item in arrows)
		{
			item.Stop();
		}

		foreach (var item in traps)
		{
			item.Stop();
		}

	}

	/// <summary>
	/// Starts the traps and counts the round down; the timer shows TimeOut minus whole seconds
	/// passed, so with TimeOut 30 and 2.4 s elapsed it shows 28.
	/// </summary>
	IEnumerator GameLoop()
	{
		float timePassed = 0;
		EnablePlayerControl();
		var ui = FindObjectOfType<UI>().Game();

		ui.SetTimer(_activeLevel.TimeOut);

		var arrows = FindObjectsOfType<Arrow>();
		var traps = FindObjectsOfType<Spike>();

		foreach (var item in arrows)
		{
			item.Play();
		}

		foreach (var item in traps)
		{
			item.Play();
		}

		// A level with no winning spots counts as won at the first check, because WinningCondition
		// returns true for an empty list.
		while (!WinningCondition() && timePassed < _activeLevel.TimeOut)
		{
			yield return null;
			timePassed += Time.deltaTime;
			ui.SetTimer(_activeLevel.TimeOut - Mathf.FloorToInt(timePassed));
		}

		DisablePlayerControl();

		// LastLevel is true when _levelIndex equals the level count, meaning the level just played
		// was the last, since _levelIndex already points past it.
		_fsm.SetBool("Won", WinningCondition());
		_fsm.SetBool("LastLevel", _levelIndex == _levels.Count);
		_fsm.SetTrigger("Continue");
	}

	/// <summary>
	/// The first load has no active level and so no fade, and the level appears at once; later
	/// loads fade in, swap levels, wait one second and fade out.
	/// </summary>
	IEnumerator LoadLevelHelper()
	{
		Blend blend = null;
		
		if (_activeLevel != null)
		{
			blend = FindObjectOfType<Blend>();
			if (blend != null)
			{
				yield return blend.BlendIn();
			}
			
			_activeLevel.SceneObject.SetActive(false);
		}

		// The gate is closed before each level; StateLevel0 opens it when play begins.
		FindObjectOfType<Gate>().Close();
		// Post-increment: loads the current index, then points at the next one; after the last
		// level the state machine resets instead (see "LastLevel").
		_activeLevel = _levels[_levelIndex++];
		_activeLevel.SceneObject.SetActive(true);

		// Players go back to their spawn positions and the previous level's spots are cleared
		// before the next round.
		ResetPlayers();
		DeactivateSpots();

		if (blend != null)
		{
			yield return new WaitForSeconds(1f);
			yield return blend.BlendOut();
		}

		_fsm.SetTrigger("Continue");
	}

	void ResetPlayers()
	{
		foreach (var player in _players)
		{
			player.Reset();
		}
	}

	/// <summary>
	/// Draws random spots until one not already chosen turns up; the integer Random.Range excludes
	/// its upper bound, so every index is reachable. The group must hold at least one spot not yet
	/// in WinningSpots.
	/// </summary>
	void SelectSpotFromGroup(Spot[] group)
	{
		var tmpSpot = group[UnityEngine.Random.Range(0, group.Length)];
		while(WinningSpots.Contains(tmpSpot))
		{
			tmpSpot = group[UnityEngine.Random.Range(0, group.Length)];
		}

		WinningSpots.Add(tmpSpot);
	}

	/// <summary>
	/// All-of check over WinningSpots; an empty list counts as a win.
	/// </summary>
	bool WinningCondition()
	{
		foreach (var wintarget in WinningSpots)
		{
			if (wintarget.Occupied == false)
			{
				return false;
			}
		}
		return true;
	}
}
