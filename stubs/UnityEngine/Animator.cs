// Stand-in for the Unity engine: the Animator's parameters and a plain state graph, which the host
// sets up as the scene would. No animation clips are played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
	}

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	/// <summary>
	/// Float, bool and trigger parameters; with states, each frame takes the first transition out of
	/// the current state whose trigger is set and whose condition holds, else updates the state.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		private readonly HashSet<string> _triggers = new HashSet<string>();
		private readonly Dictionary<string, StateMachineBehaviour[]> _states = new Dictionary<string, StateMachineBehaviour[]>();
		private readonly List<(string from, string to, string trigger, string condition, bool value)> _transitions = new List<(string, string, string, string, bool)>();
		private bool _entered;

		public string state { get; private set; }

		public void SetTrigger(string name)
		{
			_triggers.Add(name);
		}

		public void SetBool(string name, bool value)
		{
			_bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return _bools.TryGetValue(name, out var value) && value;
		}

		public void SetFloat(string name, float value)
		{
			_floats[name] = value;
		}

		public float GetFloat(string name)
		{
			return _floats.TryGetValue(name, out var value) ? value : 0;
		}

		public void Play(string stateName)
		{
			state = stateName;
		}

		/// <summary>
		/// The first state added is the entry state.
		/// </summary>
		public void AddState(string name, params StateMachineBehaviour[] behaviours)
		{
			_states[name] = behaviours;
			state = state ?? name;
		}

		/// <summary>
		/// A transition on a trigger, taken only while the bool condition, if named, has the value given.
		/// </summary>
		public void AddTransition(string from, string to, string trigger, string condition = null, bool value = true)
		{
			_transitions.Add((from, to, trigger, condition, value));
		}

		internal void Tick()
		{
			if (_states.Count == 0)
				return;
			if (!_entered)
			{
				_entered = true;
				Each(b => b.OnStateEnter(this, default, 0));
				return;
			}
			var next = _transitions.FirstOrDefault(t => t.from == state && _triggers.Contains(t.trigger) && (t.condition == null || GetBool(t.condition) == t.value));
			if (next.to == null)
			{
				Each(b => b.OnStateUpdate(this, default, 0));
				return;
			}
			_triggers.Remove(next.trigger);
			Each(b => b.OnStateExit(this, default, 0));
			state = next.to;
			Each(b => b.OnStateEnter(this, default, 0));
		}

		void Each(System.Action<StateMachineBehaviour> call)
		{
			foreach (var behaviour in _states[state])
			{
				call(behaviour);
			}
		}
	}
}
