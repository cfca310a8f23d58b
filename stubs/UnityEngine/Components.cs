// Stand-in for the Unity engine: the components the scripts use, with plain values. Sound is only
// recorded (Engine.Played); nothing is drawn.
namespace UnityEngine
{
	public enum ForceMode
	{
		Impulse,
		VelocityChange
	}

	public enum RigidbodyConstraints
	{
		None,
		FreezeRotation
	}

	/// <summary>
	/// Mass 1, no gravity; Engine moves it each frame unless it is kinematic.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}

		internal virtual (Vector3 min, Vector3 max) Box(Vector3 at)
		{
			return (at, at);
		}

		/// <summary>
		/// Whether this collider, moved by shift, overlaps the other.
		/// </summary>
		internal bool Overlaps(Collider other, Vector3 shift)
		{
			var a = Box(transform.position + shift);
			var b = other.Box(other.transform.position);
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
		}
	}

	/// <summary>
	/// An axis-aligned box around its object's position.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override (Vector3 min, Vector3 max) Box(Vector3 at)
		{
			return (at + center - size * 0.5f, at + center + size * 0.5f);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Engine.Played.Add((this, clip));
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// Plays while its object is shown.
	/// </summary>
	public class ParticleSystem : Component
	{
		public bool isStopped
		{
			get { return !gameObject.activeInHierarchy; }
		}
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
