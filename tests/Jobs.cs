/*
 * Checks the game scene's phases in order: start-up, lobby, countdown, level play, and the won,
 * lost and won-game endings, with one test class per phase. xUnit builds a new test object for
 * each test, so each test gets its own Host from Play. A test sends typed commands (waiting
 * seconds, pressing keys or pad buttons, setting named axes) and checks the text lines the scene
 * prints back, or reads components found in the scene. Tests of later phases get there through
 * Play's ToLevel, Stand and WinLevel, so those helpers' waits set the starting time of every level
 * test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartUpTests : Play
{
	[Fact]
	public void LevelOneShowsThenTheShutterFadesIntoTheLobby()
	{
		var start = Host.Print();
		Assert.Contains("Level 2 hidden", start);
		Assert.DoesNotContain("Level 1 hidden", start);
		Assert.Contains("Shutter alpha 1.00", start);
		// The first second after start-up prints no alpha line, so the fade has not begun by then,
		// though alpha began at 1.00.
		Assert.DoesNotContain(Do("wait 1"), l => l.StartsWith("Shutter alpha"));
		var lobby = Do("wait 1");
		Assert.Contains("state Lobby", lobby);
		Assert.Contains("Intro shown", lobby);
		Assert.Contains("Start button hidden", lobby);
		Assert.DoesNotContain(lobby, l => l.StartsWith("Bubble"));
		Assert.DoesNotContain("Gate open", lobby);
	}

	[Fact]
	public void ShutterFadesEvenlyOverItsTime()
	{
		// Of the 1.27 seconds, one passes before the fade begins, as the test above shows, so the
		// remaining part should leave alpha near halfway.
		Do("wait 1.27");
		// Reads the first CanvasGroup the scene returns and expects it to be the shutter's.
		Assert.InRange(Find<CanvasGroup>().alpha, 0.4f, 0.6f);
	}

	[Fact]
	public void ClosingTheGatePlaysItsCloseSound()
	{
		Assert.Contains("Gate plays close", Do("wait 2"));
	}
}

public class LobbyTests : Play
{
	[Fact]
	public void EachPadJoinsItsOwnPlayerAtItsRespawnPointOnce()
	{
		Do("wait 2");
		// The lobby accepts joins only after the 2-second wait.
		var joined = Do("press joystick 2 button 14");
		Assert.Contains("Main plays join", joined);
		Assert.Contains("Bubble 2 hidden", joined);
		Assert.Contains("Start button shown", joined);
		Assert.Contains("Player 2 at (-0.8, 0.0, -1.5) facing 180", joined);
		// Pad 2 has already joined, so a second button press on it must not add another player.
		Assert.DoesNotContain("Main plays join", Do("press joystick 2 button 0"));
		Do("press joystick 1 button 0", "press joystick 4 button 3", "press joystick 3 button 1");
		// Expects Players() to list players in the order they joined, not in pad order.
		Assert.Equal(new[] { 2, 1, 4, 3 }, Players().Select(p => p.Controller));
		// The x position depends only on the pad number: pad 2 gives -2.4 + 1.6 × 1 = -0.8, which
		// matches the line checked above, and pad 4 gives 2.4.
		Assert.All(Players(), p => Assert.Equal(-2.4f + 1.6f * (p.Controller - 1), p.transform.position.x, 3));
	}

	[Fact]
	public void SpaceStartsOnlyOnceSomeoneJoined()
	{
		Do("wait 2");
		// With nobody joined, space prints nothing at all, not even a state line.
		Assert.Empty(Do("press space"));
		var started = Do("press joystick 1 button 0", "press space");
		Assert.Contains("state Introduction", started);
		Assert.Contains("New level shown", started);
	}

	[Fact]
	public void AxesMoveAndTurnAPlayerThatTheClosedGateHolds()
	{
		Do("wait 2", "press joystick 1 button 0");
		var moved = Do("axis Player1Vertical 1", "axis Player1Horizontal 0.5", "wait 1");
		Assert.Contains("Player 1 plays walk", moved);
		Assert.Contains("Player 1 dust shown", moved);
		var player = Players()[0];
		Assert.InRange(player.transform.position.z, -1f, -0.75f);
		// The join heading is 180, so the model must have turned a little away from it; the upper
		// bound of 179.9 fails if it has not turned at all.
		Assert.InRange(player.GetComponentInChildren<Animator>().transform.eulerAngles.y, 170f, 179.9f);
		var stopped = Do("axis Player1Vertical 0", "axis Player1Horizontal 0", "wait 2");
		Assert.Contains("Player 1 plays idle", stopped);
		Assert.Contains("Player 1 dust hidden", stopped);
	}
}

public class CountdownTests : Play
{
	[Fact]
	public void AnyKeyThrowsACoinToEachChosenSpotThenCountsDown()
	{
		Do("wait 2", "press joystick 1 button 0", "press joystick 2 button 0", "press space");
		// "press a" is the any key; the waits cover the coin throw and then one second for each
		// count text.
		var lines = Do("press a", "wait 1.5", "wait 1", "wait 1", "wait 1");
		var chosen = Find<Main>().WinningSpots;
		// With two players, one spot is chosen from Group1 and then one from Group2, in that
		// order.
		Assert.Equal(new[] { Spot.SpotGroup.Group1, Spot.SpotGroup.Group2 }, chosen.Select(s => s.Group));
		Assert.Contains("state Countdown", lines);
		Assert.Contains("Coin at (0.0, 0.0, 10.0)", lines);
		Assert.Contains("Coin gone", lines);
		Assert.Equal(chosen.Select(s => s.gameObject.name + " light shown").OrderBy(l => l), lines.Where(l => l.EndsWith("light shown")).OrderBy(l => l));
		Assert.Equal(new[] { "Count text 3", "Count text 2", "Count text 1" }, lines.Where(l => l.StartsWith("Count text")));
		Assert.Equal("state Level", lines.Last(l => l.StartsWith("state")));
	}

	[Fact]
	public void OncePlayersOutnumberTheGroupsAnyFreeSpotIsChosen()
	{
		ToLevel(1, 2, 3);
		var chosen = Find<Main>().WinningSpots;
		// Distinct proves that a spot taken from one group is not chosen again when the third
		// player's spot is picked from the free ones.
		Assert.Equal(3, chosen.Distinct().Count());
		Assert.Equal(new[] { Spot.SpotGroup.Group1, Spot.SpotGroup.Group2 }, chosen.Take(2).Select(s => s.Group));
	}
}

public class LevelTests : Play
{
	[Fact]
	public void GateOpensAndTheLevelRunsItsTrapsAndTimer()
	{
		// Only pad 2 joins, so Players()[0] is player 2, which is why the test uses the Player2
		// axes below.
		var opened = ToLevel(2);
		Assert.Contains("Gate open", opened);
		Assert.Contains("Gate plays open", opened);
		Assert.Contains("Game shown", opened);
		Assert.Contains("Time left text 28", opened);
		Do("axis Player2Vertical 1", "wait 0.5");
		Assert.True(Players()[0].transform.position.z > 0.5f);
		Assert.Contains("Spike 1 stick 0.1", Do("axis Player2Vertical 0", "wait 3"));
		var warned = Do("wait 3");
		Assert.Contains("Spike 1 stick 0.5", warned);
		Assert.Contains("Spike 1 plays warn", warned);
		var up = Do("wait 2");
		Assert.Contains("Spike 1 stick 1", up);
		Assert.Contains("Spike 1 plays up", up);
		// From the "28" above, 0.5 + 3 + 3 + 2 = 8.5 seconds pass, and the text shows 20.
		Assert.Contains("Time left text 20", up);
	}

	[Fact]
	public void ArrowWarnsThenShootsACopyThatIsGoneAfterItsTime()
	{
		ToLevel(1);
		// Winning level one and going on to the next level puts the arrow trap in play.
		WinLevel();
		Do("press a", "wait 3.5");
		Assert.Contains("Arrow trap fire 1", Do("wait 5"));
		var shot = Do("wait 3");
		Assert.Contains("Arrow trap fire 0", shot);
		Assert.Contains(shot, l => l.StartsWith("Bolt at (-5."));
		Assert.Contains("Bolt gone", Do("wait 5"));
	}

	[Fact]
	public void SpikeKillsAPlayerWhoWalksBackInThroughTheEntrance()
	{
		ToLevel(1);
		var player = Players()[0];
		Assert.Contains("Player 1 plays death", Stand(player, Find<Spike>()));
		// About half a second after death, the player is moved behind the hidden entrance.
		var back = Do("wait 0.45");
		Assert.Contains("Entrance hidden", back);
		Assert.Contains(back, l => l.StartsWith("Player 1 at (0.4, 0.0, -5."));
		var walkedIn = Do("wait 1");
		Assert.Contains("Entrance shown", walkedIn);
		Assert.Contains("Player 1 at (0.4, 0.0, -2.5) facing 180", walkedIn);
		// Input works again after the walk-in: starting from x 0.4, the player passes x 1 within
		// 0.2 seconds.
		Do("axis Player1Horizontal 1", "wait 0.2");
		Assert.True(player.transform.position.x > 1);
	}
}

public class SpotTests : Play
{
	[Fact]
	public void OnlyAChosenSpotShowsThatAPlayerStandsOnIt()
	{
		ToLevel(1, 2);
		var chosen = Find<Main>().WinningSpots[0];
		// The other spot is the first one in the scene that was not chosen.
		var other = Object.FindObjectsOfType<Spot>().First(s => !Find<Main>().WinningSpots.Contains(s));
		var entered = Stand(Players()[0], chosen);
		Assert.Contains(chosen.gameObject.name + " plays spot", entered);
		Assert.Contains(chosen.gameObject.name + " occupied shown", entered);
		// With two players, one occupied chosen spot is not enough to change state.
		Assert.DoesNotContain(entered, l => l.StartsWith(other.gameObject.name) || l.StartsWith("state"));
		Assert.DoesNotContain(Stand(Players()[1], other), l => l.StartsWith(other.gameObject.name));
		// Moving the player onto the gate takes it off the chosen spot and hides the occupied
		// marker.
		Assert.Contains(chosen.gameObject.name + " occupied hidden", Stand(Players()[0], Find<Gate>()));
	}
}

public class EndTests : Play
{
	[Fact]
	public void StandingOnEveryChosenSpotWinsAndAnyKeyLoadsTheNextLevel()
	{
		ToLevel(1);
		var player = Players()[0];
		// With one player there is one chosen spot, so standing on it wins at once.
		var won = Stand(player, Find<Main>().WinningSpots[0]);
		Assert.Contains("state Won", won);
		Assert.Contains("Won level shown", won);
		Assert.Contains("Won level plays won level", won);
		var next = Do("press a", "wait 2.5");
		Assert.Contains("Level 1 hidden", next);
		Assert.Contains("Level 2 shown", next);
		Assert.Contains("Gate closed", next);
		Assert.Contains("state Introduction", next);
		Assert.Contains("New level shown", next);
		// Back at the formula position for pad 1: -2.4 + 1.6 × 0 = -2.4.
		Assert.Contains("Player 1 at (-2.4, 0.0, -1.5) facing 180", next);
		Assert.Contains(next, l => l.EndsWith("light hidden"));
	}

	[Fact]
	public void WinningWhileAPlayerDiesGivesItsBodyBackForTheNextLevel()
	{
		ToLevel(1);
		var player = Players()[0];
		// The player is killed first, so the win comes while the death is still in progress.
		Stand(player, Find<Spike>());
		Assert.Contains("state Won", Stand(player, Find<Main>().WinningSpots[0]));
		Do("press a", "wait 4");
		var body = player.GetComponent<Rigidbody>();
		Assert.Equal(RigidbodyConstraints.FreezeRotation, body.constraints);
		Assert.False(body.isKinematic);
	}

	[Fact]
	public void WinningTheLastLevelShowsTheWonGameScreenThenStartsAgainAtLevelOne()
	{
		ToLevel(1);
		WinLevel();
		Do("press a", "wait 4");
		// Winning level two ends the game, so the won-game screen replaces the won-level one.
		var won = Stand(Players()[0], Find<Main>().WinningSpots[0]);
		Assert.Contains("Won game shown", won);
		Assert.DoesNotContain("Won level shown", won);
		var again = Do("press a", "wait 2.5");
		Assert.Contains("state Lobby", again);
		Assert.Contains("Player 1 gone", again);
		Assert.Contains("Level 2 hidden", again);
		Assert.Contains("Level 1 shown", again);
	}

	[Fact]
	public void TimeOutLosesAndAnyKeyReturnsToAnEmptyLobby()
	{
		ToLevel(1);
		// Thirty seconds is longer than the 28 still shown after ToLevel, so the timer runs out.
		var lost = Do("wait 30");
		Assert.Contains("state Lost", lost);
		Assert.Contains("Lost shown", lost);
		// Control and traps have stopped: a whole spike cycle with the stick held changes nothing.
		Assert.Empty(Do("axis Player1Vertical 1", "wait 12"));
		var lobby = Do("press a", "wait 2");
		Assert.Contains("state Lobby", lobby);
		Assert.Contains("Player 1 gone", lobby);
		// Level 1 was never hidden, so returning to the lobby does not swap any level.
		Assert.DoesNotContain("Level 1 hidden", lobby);
		// The removed players free their pads, so a pad can join again.
		Assert.Contains("Main plays join", Do("press joystick 1 button 0"));
	}

	[Fact]
	public void AfterALossWinningLevelOneLoadsLevelTwo()
	{
		ToLevel(1);
		Do("wait 30", "press a", "wait 2");
		ToLevel(1);
		// The loss restarts from level one rather than moving on, so the next win loads level two.
		Assert.Contains("Level 2 shown", WinLevel());
	}
}
