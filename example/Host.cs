using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the game's scene in the stand-in, sets the scripts' serialized
/// fields as the scene loader would, and plays it from typed commands.
/// </summary>
public class Host
{
	/// <summary>
	/// Holds the last snapshot Print took, keyed by object and aspect (state, hidden, at, text,
	/// alpha, anim), so the next call can report only changed values and aspects that ended.
	/// </summary>
	private Dictionary<(GameObject, string), string> _shown = new Dictionary<(GameObject, string), string>();

	/// <summary>
	/// Loads the scene and runs its first frame.
	/// </summary>
	public Host()
	{
		// Must come before Build: each new GameObject registers itself in the engine's object
		// list, which Reset empties.
		Engine.Reset();
		Build();
		// The first frame wakes active roots only; hidden objects such as the levels and UI
		// screens get Awake when they are later shown.
		Engine.Frame();
	}

	/// <summary>
	/// press KEY (down for one frame, up for the next), axis NAME VALUE or wait SECONDS; returns what
	/// changed on the screen.
	/// </summary>
	public List<string> Do(string line)
	{
		var words = line.Trim().Split(' ');
		if (words[0] == "press" && words.Length > 1)
		{
			// Key names may hold spaces: "press joystick 1 button 0" holds the key "joystick 1
			// button 0".
			var key = string.Join(" ", words.Skip(1));
			// The key counts as down only during the first frame, since each frame's end clears
			// it, and the second frame lets scripts see it released.
			Input.Hold(key);
			Engine.Frame();
			Input.Release(key);
			Engine.Frame();
		}
		else if (words[0] == "axis" && words.Length == 3 && float.TryParse(words[2], out var value))
		{
			// Runs no frame; the value stays held for later presses and waits until it is set
			// again.
			Input.SetAxis(words[1], value);
		}
		else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out var seconds))
		{
			// Counts frames at 60 per second, rounded: wait 0.5 gives 30 frames and wait 0 gives
			// none.
			for (var i = 0; i < Math.Round(seconds * 60); i++)
			{
				Engine.Frame();
			}
		}
		else
		{
			// Returns without calling Print, so any changes stay pending and appear with the next
			// valid command.
			return new List<string> { "unknown command: " + line };
		}
		return Print();
	}

	/// <summary>
	/// What changed on the screen since the last call, a line each.
	/// </summary>
	public List<string> Print()
	{
		// Built fresh on each call; a key that was in _shown but is absent here means that aspect
		// ended, such as a hidden object being shown again.
		var now = new Dictionary<(GameObject, string), string>();
		foreach (var item in Engine.Objects)
		{
			var anim = item.GetComponent<Animator>();
			if (item.GetComponent<Main>() != null)
				now[(item, "state")] = "state " + anim.state;
			// Uses activeSelf, so children of a hidden parent are not listed on their own; a
			// disabled Renderer, as on the gate's Entrance, also counts as hidden.
			if (!item.activeSelf || item.GetComponent<Renderer>()?.enabled == false)
				now[(item, "hidden")] = item.name + " hidden";
			// Coin is matched by name because the king's coins have no Rigidbody; Instantiate
			// copies keep the prefab's name.
			if (item.GetComponent<Rigidbody>() != null || item.name == "Coin")
				now[(item, "at")] = item.name + " at " + item.transform.position;
			// Appends to the at line set just above, which every Player has through its Rigidbody;
			// the angle comes from the model child's Animator, since the player object itself has
			// none.
			if (item.GetComponent<Player>() != null)
				now[(item, "at")] += " facing " + item.GetComponent<Player>().GetComponentInChildren<Animator>().transform.eulerAngles.y.ToString("0");
			if (item.GetComponent<Text>() != null)
				now[(item, "text")] = item.name + " text " + item.GetComponent<Text>().text;
			if (item.GetComponent<CanvasGroup>() != null)
				now[(item, "alpha")] = item.name + " alpha " + item.GetComponent<CanvasGroup>().alpha.ToString("0.00");
			if (item.GetComponent<Gate>() != null)
				now[(item, "anim")] = item.name + (anim.GetBool("opened") ? " open" : " closed");
			if (item.GetComponent<Spike>() != null)
				now[(item, "anim")] = item.name + " stick " + anim.GetFloat("stick");
			if (item.GetComponent<Arrow>() != null)
				now[(item, "anim")] = item.name + " fire " + anim.GetFloat("fire");
		}
		// New or changed values come first. Next come keys that vanished: Distinct gives one line
		// per object, "shown" if it is still in the scene and "gone" if destroyed. Last come the
		// recorded sounds in play order.
		var lines = now.Where(p => !_shown.TryGetValue(p.Key, out var last) || last != p.Value).Select(p => p.Value)
			.Concat(_shown.Keys.Where(k => !now.ContainsKey(k)).Select(k => k.Item1.name + (Engine.Objects.Contains(k.Item1) ? " shown" : " gone")).Distinct())
			.Concat(Engine.Played.Select(p => p.source.gameObject.name + " plays " + p.clip?.name))
			.ToList();
		// Cleared so that each sound is reported only once.
		Engine.Played.Clear();
		_shown = now;
		return lines;
	}

	void Build()
	{
		// Levels start hidden, so their spikes and trap wake only when a level is shown.
		var level1 = Hide(Make("Level 1"));
		MakeSpike("Spike 1", 6, 2, level1);
		var level2 = Hide(Make("Level 2"));
		MakeSpike("Spike 2", -6, 2, level2);
		var trap = Make("Arrow trap", -8, 10, level2);
		trap.AddComponent<Animator>();
		// Turned on its side, so it shoots along x across the arena.
		Add<Rigidbody>(Make("Bolt", 0, 0, trap), "isKinematic", true).transform.rotation = Quaternion.Euler(0, 0, -90);
		trap.AddComponent<Arrow>();

		for (var i = 0; i < 4; i++)
		{
			// Places Spots 1 to 4 at (-3,4), (3,4), (-3,7) and (3,7); the first two form Group1
			// and the others Group2.
			var spot = Make("Spot " + (i + 1), i % 2 == 0 ? -3 : 3, i < 2 ? 4 : 7);
			Add<BoxCollider>(spot, "isTrigger", true, "size", new Vector3(2, 2, 2));
			Sound(spot, "spot");
			Add<Spot>(spot, "_group", i < 2 ? Spot.SpotGroup.Group1 : Spot.SpotGroup.Group2,
				"_active", Hide(Make(spot.name + " light", 0, 0, spot)),
				"_occupiedParticle", Hide(Make(spot.name + " occupied", 0, 0, spot)).AddComponent<ParticleSystem>());
		}

		for (var i = 0; i < 4; i++)
		{
			// Four respawn points along z = -1.5 at x = -2.4, -0.8, 0.8 and 2.4, found by their
			// tag.
			Make("Respawn " + (i + 1), -2.4f + 1.6f * i, -1.5f).tag = "Respawn";
		}

		var gate = Make("Gate");
		gate.AddComponent<Animator>();
		gate.AddComponent<AudioSource>();
		// Not a trigger, so the bars, 20 wide, stop moving bodies while the gate is shown.
		Add<BoxCollider>(Make("Gate bars", 0, 0, gate), "size", new Vector3(20, 2, 0.5f));
		var entrance = Make("Entrance", 0.44f, -4.5f);
		Add<Gate>(gate, "openSound", new AudioClip("open"), "closeSound", new AudioClip("close"), "_block", entrance.AddComponent<Renderer>());

		var king = Make("King", 0, 10);
		Make("King model", 0, 0, king).AddComponent<Animator>();
		// The Coin prefab is taken out of the scene at once, so only its Instantiate copies appear
		// in Print.
		Add<King>(king, "_coinParticlePrefab", Engine.Prefab(Make("Coin")), "_flightSpeed", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));

		var players = new List<GameObject>();
		for (var i = 1; i <= 4; i++)
		{
			var player = Make("Player " + i);
			Add<Rigidbody>(player, "constraints", RigidbodyConstraints.FreezeRotation);
			player.AddComponent<BoxCollider>();
			player.AddComponent<AudioSource>();
			Make(player.name + " model", 0, 0, player).AddComponent<Animator>();
			Add<Player>(player, "idle", new AudioClip("idle"), "walk", new AudioClip("walk"), "death", new AudioClip("death"),
				"_moveParticle", Hide(Make(player.name + " dust", 0, 0, player)).AddComponent<ParticleSystem>());
			// Kept out of the scene as prefabs, so players exist only once they are instantiated.
			players.Add(Engine.Prefab(player));
		}

		var ui = Make("UI");
		var intro = Hide(Make("Intro", 0, 0, ui));
		var bubbles = Enumerable.Range(1, 4).Select(i => Make("Bubble " + i, 0, 0, intro)).ToArray();
		var introduction = Add<Introduction>(intro, "_player1", bubbles[0], "_player2", bubbles[1], "_player3", bubbles[2], "_player4", bubbles[3],
			"_startButton", Make("Start button", 0, 0, intro));
		var countdown = Hide(Make("Countdown", 0, 0, ui));
		var count = Make("Count", 0, 0, countdown);
		var timer = Add<Countdown>(countdown, "_countdown", count, "_timer", count.AddComponent<Text>());
		var game = Hide(Make("Game", 0, 0, ui));
		Sound(game, "music");
		var clock = Add<Game>(game, "_text", Make("Time left", 0, 0, game).AddComponent<Text>(), "_placeholder", Make("Clock", 0, 0, game));
		var shutter = Make("Shutter", 0, 0, ui);
		shutter.AddComponent<CanvasGroup>();
		shutter.AddComponent<Blend>();
		var newLevel = Hide(Make("New level", 0, 0, ui));
		newLevel.AddComponent<NewLevel>();
		// Added after all the UI pieces because it takes references to each of them.
		Add<UI>(ui, "_intro", introduction, "_countdown", timer, "_wonLevel", Screen(ui, "Won level"), "_wonGame", Screen(ui, "Won game"),
			"_lost", Screen(ui, "Lost"), "_game", clock, "_blend", shutter, "_newLevel", newLevel);

		// Level is a non-public nested type, so both it and its list are created through
		// reflection.
		var levelType = typeof(Main).GetNestedType("Level", BindingFlags.NonPublic);
		var levels = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(levelType));
		foreach (var (scene, timeOut) in new[] { (level1, 30), (level2, 20) })
		{
			var level = Activator.CreateInstance(levelType);
			Set(level, "SceneObject", scene);
			Set(level, "TimeOut", timeOut);
			levels.Add(level);
		}
		var main = Make("Main");
		Sound(main, "join");
		var fsm = main.AddComponent<Animator>();
		Add<Main>(main, "_levels", levels, "_playerPrefabs", players);
		// Init, added first, is the entry state; its OnStateEnter runs on the animator's first
		// tick.
		fsm.AddState("Init", new StateInit());
		fsm.AddState("Wait", new StateWait());
		fsm.AddState("Lobby", new StateLobby(), new LobbyState());
		fsm.AddState("Introduction", new StateIntroduction());
		fsm.AddState("Countdown", new StateCountdown());
		fsm.AddState("Level", new StateLevel0());
		fsm.AddState("Won", new StateWon());
		fsm.AddState("Lost", new StateLost());
		fsm.AddState("LoadLevel", new StateLoadLevel());
		fsm.AddState("Reset", new StateReset());
		foreach (var (from, to) in new[] { ("Init", "Wait"), ("Wait", "Lobby"), ("Lobby", "Introduction"), ("Introduction", "Countdown"),
			("Countdown", "Level"), ("LoadLevel", "Introduction"), ("Lost", "Reset"), ("Reset", "Lobby") })
		{
			fsm.AddTransition(from, to, "Continue");
		}
		// Both transitions leave Level on Continue and split on the Won bool, so exactly one
		// matches; LastLevel splits the two transitions out of Won the same way.
		fsm.AddTransition("Level", "Won", "Continue", "Won", true);
		fsm.AddTransition("Level", "Lost", "Continue", "Won", false);
		fsm.AddTransition("Won", "Reset", "Continue", "LastLevel", true);
		fsm.AddTransition("Won", "LoadLevel", "Continue", "LastLevel", false);
	}

	static void MakeSpike(string name, float x, float z, GameObject level)
	{
		var spike = Make(name, x, z, level);
		spike.AddComponent<Animator>();
		spike.AddComponent<AudioSource>();
		Add<BoxCollider>(spike, "isTrigger", true);
		Add<Spike>(spike, "warnSound", new AudioClip("warn"), "upSound", new AudioClip("up"));
	}

	static GameObject Screen(GameObject ui, string name)
	{
		var screen = Hide(Make(name, 0, 0, ui));
		Sound(screen, name.ToLower());
		screen.AddComponent<PlayAudio>();
		return screen;
	}

	static void Sound(GameObject target, string clip)
	{
		Add<AudioSource>(target, "clip", new AudioClip(clip));
	}

	/// <summary>
	/// Positions lie on the ground plane at y = 0 and are local to the parent, so the parent is set
	/// first.
	/// </summary>
	static GameObject Make(string name, float x = 0, float z = 0, GameObject parent = null)
	{
		var made = new GameObject(name);
		made.transform.parent = parent?.transform;
		made.transform.localPosition = new Vector3(x, 0, z);
		return made;
	}

	static GameObject Hide(GameObject target)
	{
		// During Build the engine has not started, so hiding neither prunes coroutines nor wakes
		// anything.
		target.SetActive(false);
		return target;
	}

	/// <summary>
	/// Adds a component and sets its fields by name, private ones too, from name and value pairs.
	/// </summary>
	static T Add<T>(GameObject target, params object[] fields) where T : Component, new()
	{
		var component = target.AddComponent<T>();
		// Arguments must come in name and value pairs; an odd count throws on the last name.
		for (var i = 0; i < fields.Length; i += 2)
		{
			Set(component, (string)fields[i], fields[i + 1]);
		}
		return component;
	}

	static void Set(object target, string field, object value)
	{
		// Private fields of base classes are not found; a missing name or a value of the wrong
		// type throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
