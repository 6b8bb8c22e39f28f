// Stand-in for the Unity engine's built-in components (UnityEngine): 2D bodies, joints and colliders
// that keep state (no physics is simulated: the host reports contacts), and sound, particles, animation,
// sprites and the camera, which print one line where a person would hear or see something.
using System;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4, FreezeAll = 7 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity, centerOfMass;
		public float angularVelocity, drag, gravityScale = 1, mass = 1;
		public RigidbodyType2D bodyType;
		public RigidbodyConstraints2D constraints;

		public bool isKinematic {
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		// An impulse changes the velocity by force / mass, a force by that for one step of 0.02 s.
		public void AddForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			float scale = Scale (mode);
			velocity = new Vector2 (velocity.x + force.x * scale, velocity.y + force.y * scale);
		}

		// A force away from the centre of mass also turns the body, taking its mass as its inertia.
		public void AddForceAtPosition (Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
		{
			AddForce (force, mode);
			Vector3 arm = (Vector3) position - transform.position - centerOfMass;
			AddTorque (arm.x * force.y - arm.y * force.x, mode);
		}

		public void AddTorque (float torque, ForceMode2D mode = ForceMode2D.Force) { angularVelocity += torque * Scale (mode); }
		public void MovePosition (Vector2 position) { transform.position = new Vector3 (position.x, position.y, transform.position.z); }

		float Scale (ForceMode2D mode) { return (mode == ForceMode2D.Impulse ? 1 : 0.02f) / mass; }
	}

	public class WheelJoint2D : Behaviour
	{
		public bool useMotor;
	}

	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public class ConstantForce2D : Behaviour
	{
		public Vector2 force;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Bounds bounds;
	}

	public class BoxCollider2D : Collider2D { }
	public class CircleCollider2D : Collider2D { }
	public class PolygonCollider2D : Collider2D { }

	public class Collision2D
	{
		public GameObject gameObject;
		public Transform transform;
		public Collider2D collider;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1, volume = 1;

		public bool isPlaying { get; private set; }

		// A disabled source or one on an inactive object stays silent.
		public void Play ()
		{
			if (enabled && gameObject.activeInHierarchy) {
				isPlaying = true;
				Console.WriteLine ("Sound: " + name);
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake;

		public bool isPlaying { get; private set; }

		public void Play ()
		{
			if (!isPlaying) {
				Console.WriteLine ("Particles: " + name);
			}
			isPlaying = true;
		}

		public void Stop () { isPlaying = false; }

		internal override void OnWake ()
		{
			if (playOnAwake) {
				Play ();
			}
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1;

		public void Play (int stateNameHash) { Console.WriteLine ("Animation: " + name); }
	}

	public class Sprite : Object
	{
		public Sprite (string name) { this.name = name; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Bounds bounds;
	}

	// A fixed view: 10 world units and 1080 pixels high, aspect times that wide, centred on the camera.
	public class Camera : Behaviour
	{
		public float aspect = 16f / 9f;

		public static Camera main {
			get {
				GameObject g = GameObject.FindGameObjectWithTag ("MainCamera");
				return g == null ? null : g.GetComponent<Camera> ();
			}
		}

		public Vector3 WorldToScreenPoint (Vector3 point)
		{
			Vector3 c = transform.position;
			return new Vector3 (((point.x - c.x) / 10 + aspect / 2) * 1080, ((point.y - c.y) / 10 + 0.5f) * 1080, point.z - c.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 point)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (point.x / 1080 - aspect / 2) * 10, c.y + (point.y / 1080 - 0.5f) * 10, c.z + point.z);
		}
	}

	public class Canvas : Behaviour { }
}
