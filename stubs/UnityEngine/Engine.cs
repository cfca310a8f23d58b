// Stand-in for the Unity engine: the host's side of it. It keeps the scene, runs the scripts'
// messages and coroutines, the animators and a plain physics step, one frame per call to Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The scene and its frame; not part of Unity's own API, the host calls it.
	/// </summary>
	public static class Engine
	{
		internal const float dt = 1f / 60;
		internal static double now;
		internal static bool started;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<(GameObject target, double time)> _doomed = new List<(GameObject, double)>();
		private static HashSet<(Collider body, Collider trigger)> _touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Every AudioSource.Play since the host last cleared it.
		/// </summary>
		public static readonly List<(AudioSource source, AudioClip clip)> Played = new List<(AudioSource, AudioClip)>();

		/// <summary>
		/// The scene's objects in creation order, shown or hidden.
		/// </summary>
		public static IReadOnlyList<GameObject> Objects
		{
			get { return objects; }
		}

		/// <summary>
		/// Empties the scene and starts time again, for a new scene.
		/// </summary>
		public static void Reset()
		{
			now = 0;
			started = false;
			objects.Clear();
			routines.Clear();
			_doomed.Clear();
			_touching.Clear();
			Played.Clear();
			Input.Clear();
		}

		/// <summary>
		/// Keeps an object and its children out of the scene, as a prefab that only Instantiate uses.
		/// </summary>
		public static GameObject Prefab(GameObject root)
		{
			foreach (var item in root.Tree())
			{
				objects.Remove(item);
			}
			return root;
		}

		/// <summary>
		/// Runs one frame: the first wakes the scene; then Update, coroutines, animators, physics and
		/// what was destroyed.
		/// </summary>
		public static void Frame()
		{
			now += dt;
			if (!started)
			{
				foreach (var root in objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToArray())
				{
					Wake(root);
				}
				started = true;
			}
			foreach (var script in Live<MonoBehaviour>())
			{
				if (script.enabled && script.gameObject.activeInHierarchy)
					Call(script, "Update");
			}
			foreach (var routine in routines.ToArray())
			{
				if (routines.Contains(routine) && routine.wake <= now && !Step(routine))
					routines.Remove(routine);
			}
			foreach (var animator in Live<Animator>())
			{
				animator.Tick();
			}
			Physics();
			foreach (var item in _doomed.Where(d => d.time <= now).ToArray())
			{
				_doomed.Remove(item);
				item.target.destroyed = true;
				// Out of the scene as a prefab is; destroyed, it no longer counts as shown.
				Prefab(item.target);
				Prune();
			}
			Input.EndFrame();
		}

		internal static T[] Live<T>()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		internal static void Destroy(GameObject target, float t)
		{
			_doomed.Add((target, now + t - dt / 2));
		}

		/// <summary>
		/// Awake the first time, then OnEnable, for each shown script of the object and its children.
		/// </summary>
		internal static void Wake(GameObject root)
		{
			foreach (var item in root.Tree().ToArray())
			{
				foreach (var script in item.components.OfType<MonoBehaviour>().ToArray())
				{
					if (!item.activeInHierarchy)
						continue;
					if (!script.awoken)
					{
						script.awoken = true;
						Call(script, "Awake");
					}
					Call(script, "OnEnable");
				}
			}
		}

		/// <summary>
		/// Ends the coroutines of scripts whose object is no longer shown.
		/// </summary>
		internal static void Prune()
		{
			routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
		}

		static void Call(MonoBehaviour script, string message, params object[] args)
		{
			script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
		}

		static void Send(GameObject target, string message, Collider other)
		{
			foreach (var script in target.components.OfType<MonoBehaviour>().ToArray())
			{
				Call(script, message, other);
			}
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public double wake;
		}

		internal static void Run(MonoBehaviour owner, IEnumerator body)
		{
			var routine = new Routine { owner = owner };
			routine.stack.Push(body);
			routines.Add(routine);
			if (!Step(routine))
				routines.Remove(routine);
		}

		/// <summary>
		/// Runs a routine to its next wait; a yielded IEnumerator runs to its end first. False when done.
		/// </summary>
		static bool Step(Routine routine)
		{
			while (routine.stack.Count > 0)
			{
				var top = routine.stack.Peek();
				if (!top.MoveNext())
				{
					routine.stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator inner)
				{
					routine.stack.Push(inner);
					continue;
				}
				var seconds = top.Current is WaitForSeconds wait ? wait.seconds : 0;
				routine.wake = now + Math.Max(seconds - dt / 2, dt / 2);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Drag, rest and movement of bodies that are not kinematic, held back by solid colliders;
		/// then trigger enter and exit messages to both objects.
		/// </summary>
		static void Physics()
		{
			var colliders = Live<Collider>().Where(c => c.enabled).ToArray();
			var touching = new HashSet<(Collider body, Collider trigger)>();
			foreach (var body in Live<Rigidbody>())
			{
				var own = body.GetComponents<Collider>().Where(c => c.enabled).ToArray();
				if (!body.isKinematic)
				{
					body.velocity = body.velocity * Math.Max(0, 1 - body.drag * dt);
					if (body.velocity.magnitude < 0.05f)
						body.velocity = Vector3.zero;
					var step = body.velocity * dt;
					if (own.Any(c => colliders.Any(o => !o.isTrigger && o.gameObject != body.gameObject && c.Overlaps(o, step) && !c.Overlaps(o, Vector3.zero))))
						body.velocity = Vector3.zero;
					else
						body.transform.position += step;
				}
				foreach (var mine in own)
				{
					foreach (var trigger in colliders.Where(o => o.isTrigger && o.gameObject != body.gameObject && mine.Overlaps(o, Vector3.zero)))
					{
						touching.Add((mine, trigger));
					}
				}
			}
			foreach (var pair in touching.Except(_touching).ToArray())
			{
				Send(pair.trigger.gameObject, "OnTriggerEnter", pair.body);
				Send(pair.body.gameObject, "OnTriggerEnter", pair.trigger);
			}
			foreach (var pair in _touching.Except(touching).Where(p => p.body.Live && p.trigger.Live).ToArray())
			{
				Send(pair.trigger.gameObject, "OnTriggerExit", pair.body);
				Send(pair.body.gameObject, "OnTriggerExit", pair.trigger);
			}
			_touching = touching;
		}
	}
}
