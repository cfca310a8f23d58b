using System.Collections.Generic;
using System.Linq;
using Xunit;

// The engine's state is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene through its typed commands and reads what it prints.
/// </summary>
public abstract class Play
{
	protected readonly Host Host = new Host();

	protected List<string> Do(params string[] lines)
	{
		return lines.SelectMany(Host.Do).ToList();
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	protected static Player[] Players()
	{
		return UnityEngine.Object.FindObjectsOfType<Player>();
	}

	/// <summary>
	/// Joins the pads in the lobby, starts, and plays until the gate has let players through.
	/// </summary>
	protected List<string> ToLevel(params int[] pads)
	{
		Do("wait 2");
		foreach (var pad in pads)
		{
			Do("press joystick " + pad + " button 0");
		}
		return Do("press space", "press a", "wait 5.5");
	}

	/// <summary>
	/// Puts a player where it would have walked to.
	/// </summary>
	protected List<string> Stand(Player player, UnityEngine.Component place)
	{
		player.transform.position = place.transform.position;
		return Do("wait 0.1");
	}

	/// <summary>
	/// Stands each player on its chosen spot, then any key plays on into the next screen.
	/// </summary>
	protected List<string> WinLevel()
	{
		var players = Players();
		for (var i = 0; i < players.Length; i++)
		{
			Stand(players[i], Find<Main>().WinningSpots[i]);
		}
		return Do("press a", "wait 2.5");
	}
}
