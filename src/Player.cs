/*
 * Moves one player's rigidbody from its own input axes and drives the walk animation, facing,
 * footstep audio and move particles. Die disables control and runs a sequence that knocks the body
 * over, moves it to a fixed point behind the entrance, walks it in for one second with the
 * entrance block hidden, and returns control. Spawn position, rotation and constraints are saved
 * in Awake for DisableControl and Reset to restore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {

	public int Controller { get; set; }
	[SerializeField]
	private ParticleSystem _moveParticle;
	private Vector3 _startPosition;
	/// <summary>
	/// Captured in Awake, so a death sequence stopped halfway leaves the body as it was spawned.
	/// </summary>
	private Quaternion _startRotation;
	private RigidbodyConstraints _constraints;
	private Rigidbody _body;
	private Animator _anim;
	[SerializeField]
	private float _damp = 5f;
	[SerializeField]
	private float _speed = 1f;
	[SerializeField]
	private float _turnFactor = 0.2f;
	private bool _controlEnabled = true;
	private AudioSource audio;
	public AudioClip idle;
	public AudioClip walk;
	public AudioClip death;

	public void DisableControl()
	{
		// Stops a running death sequence as well as movement, and gives the body back its spawn
		// constraints, rotation and collision.
		StopAllCoroutines();
		_body.constraints = _constraints;
		transform.rotation = _startRotation;
		EnableCollision();
		audio.Stop();
		_body.velocity = Vector3.zero;
		_anim.SetFloat("vel", 0);
		_moveParticle.gameObject.SetActive(false);
		_controlEnabled = false;
	}

	public void EnableControl()
	{
		_controlEnabled = true;
	}

	public void Reset()
	{
		transform.position = _startPosition;
	}

	public void Die()
	{
		DisableControl();
		audio.clip = death;
		audio.loop = false;
		audio.Play();
		// DisableControl runs first and stops any earlier DeathHelper, so a second death restarts
		// the sequence instead of running two at once.
		StartCoroutine(DeathHelper());
	}

	IEnumerator DeathHelper()
	{
		_anim.Play("Die");
		// Rotation and constraints are saved so they can be restored once the unconstrained
		// knock-back has played.
		var rot = transform.rotation;
		var constraints = _body.constraints;
		_body.constraints = RigidbodyConstraints.None;
		_body.AddForce(Vector3.back, ForceMode.Impulse);
		yield return new WaitForSeconds(0.5f);

		// Kinematic during the walk-in, so forces do not move the body while its position is set
		// directly.
		DisableCollision();

		_body.constraints = constraints;
		transform.rotation = rot;
		transform.position = new Vector3(0.44f, 0.0f, -5.23f);
		FindObjectOfType<Gate>().OpenEntrance();
		float time = 0;
		var startposition = transform.position;
		_anim.SetFloat("vel",1);
		while (time < 1)
		{
			// time stays below 1 on the last step, so the final position set is close to, but not
			// exactly at, the end point.
			transform.position = Vector3.Lerp(startposition, new Vector3(0.44f, 0.0f, -2.5f), time);
			time += Time.deltaTime;
			yield return null;
		}
		EnableCollision();
		EnableControl();
		FindObjectOfType<Gate>().CloseEntrance();
	}

	public void DisableCollision()
	{
		_body.isKinematic = true;
	}

	public void EnableCollision()
	{
		_body.isKinematic = false;
	}


	// Use this for initialization
	void Awake()
	{
		_body = GetComponent<Rigidbody>();
		_anim = GetComponentInChildren<Animator>();
		_startPosition = transform.position;
		_startRotation = transform.rotation;
		_constraints = _body.constraints;
		audio = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update()
	{
		if (_controlEnabled == false)
			return;

		_body.drag = _damp;
		// Controller 0 reads the unprefixed Horizontal and Vertical axes; controller 2 reads
		// Player2Horizontal and Player2Vertical.
		var controllerString = Controller > 0 ? "Player" + Controller : string.Empty;
		var h = Input.GetAxis(controllerString + "Horizontal");
		var v = Input.GetAxis(controllerString + "Vertical");

		var force = new Vector3(h, 0.0f, v);
		// VelocityChange adds the input straight to velocity every frame, ignoring mass; the drag
		// set from _damp slows the body down again.
		_body.AddForce(force * _speed, ForceMode.VelocityChange);
		_anim.SetFloat("vel", _body.velocity.magnitude);
		var rotVec = _anim.transform.eulerAngles;

		// 180 when moving straight, turned by sideways speed: with x velocity 5 and _turnFactor
		// 0.2 the yaw is 179.
		rotVec.y = 180 - _body.velocity.x * _turnFactor;
		_anim.transform.eulerAngles = rotVec;


		// The clip is swapped only when it differs, so the looping sound is not restarted each
		// frame; speeds up to 0.1 keep the idle clip.
		var clip = _body.velocity.magnitude > 0.1f ? walk : idle;

		if (audio.clip != clip)
		{
			audio.loop = true;
			audio.clip = clip;
			audio.Play();
		}

		if (_moveParticle == null)
			return;


		// Any nonzero speed, even below the 0.1 audio threshold, shows the particles.
		if (_body.velocity.magnitude > 0)
		{
			_moveParticle.gameObject.SetActive(true);
		}
		else
		{
			_moveParticle.gameObject.SetActive(false);
		}
	}
}
