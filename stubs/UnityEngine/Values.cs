// Stand-in for the Unity engine: vectors, rotations, time, input and the other plain values the
// scripts use. Input is set by the host: keys held and released, axes held at a value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0, 1, 0); }
		}

		public static Vector3 back
		{
			get { return new Vector3(0, 0, -1); }
		}

		public float magnitude
		{
			get { return MathF.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}

		public override string ToString()
		{
			return $"({x:0.0}, {y:0.0}, {z:0.0})";
		}
	}

	/// <summary>
	/// Kept as Euler angles in degrees, turned about z, then x, then y.
	/// </summary>
	public struct Quaternion
	{
		private Vector3 _euler;

		public static Quaternion identity
		{
			get { return default; }
		}

		public Vector3 eulerAngles
		{
			get { return _euler; }
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { _euler = new Vector3(x, y, z) };
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var r = q._euler * (MathF.PI / 180);
			v = new Vector3(v.x * MathF.Cos(r.z) - v.y * MathF.Sin(r.z), v.x * MathF.Sin(r.z) + v.y * MathF.Cos(r.z), v.z);
			v = new Vector3(v.x, v.y * MathF.Cos(r.x) - v.z * MathF.Sin(r.x), v.y * MathF.Sin(r.x) + v.z * MathF.Cos(r.x));
			return new Vector3(v.x * MathF.Cos(r.y) + v.z * MathF.Sin(r.y), v.y, v.z * MathF.Cos(r.y) - v.x * MathF.Sin(r.y));
		}
	}

	public static class Mathf
	{
		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}
	}

	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		/// <summary>
		/// From min up to max − 1.
		/// </summary>
		public static int Range(int min, int max)
		{
			return _random.Next(min, max);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Every frame is 1/60 s of game time.
		/// </summary>
		public static float deltaTime
		{
			get { return Engine.dt; }
		}
	}

	public enum KeyCode
	{
		Space
	}

	/// <summary>
	/// Keys go by name ("space", "joystick 1 button 0"); a key is down only in the frame it was pressed.
	/// </summary>
	public static class Input
	{
		private static readonly HashSet<string> _held = new HashSet<string>();
		private static readonly HashSet<string> _down = new HashSet<string>();
		private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

		public static bool anyKeyDown
		{
			get { return _down.Count > 0; }
		}

		public static bool GetKey(string name)
		{
			return _held.Contains(name);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _down.Contains(key.ToString().ToLower());
		}

		public static float GetAxis(string axisName)
		{
			return _axes.TryGetValue(axisName, out var value) ? value : 0;
		}

		public static void Hold(string name)
		{
			_held.Add(name);
			_down.Add(name);
		}

		public static void Release(string name)
		{
			_held.Remove(name);
		}

		public static void SetAxis(string axisName, float value)
		{
			_axes[axisName] = value;
		}

		internal static void EndFrame()
		{
			_down.Clear();
		}

		internal static void Clear()
		{
			_held.Clear();
			_down.Clear();
			_axes.Clear();
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	/// <summary>
	/// Linear between its keys, held at the ends.
	/// </summary>
	public class AnimationCurve
	{
		private readonly Keyframe[] _keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			_keys = keys;
		}

		public float Evaluate(float time)
		{
			if (time <= _keys[0].time)
				return _keys[0].value;
			for (var i = 1; i < _keys.Length; i++)
			{
				if (time <= _keys[i].time)
				{
					var a = _keys[i - 1];
					var b = _keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return _keys[_keys.Length - 1].value;
		}
	}
}
