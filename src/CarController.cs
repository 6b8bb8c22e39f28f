/*
 * Drives a two-wheeled physics car and its feedback. Each physics step reads the keyboard axes
 * plus horizontalInput, which the UI handlers set. It tilts the body by shifting its centre of
 * mass and applies motor torque straight to the wheel rigidbodies while grounded. CarJump clears
 * isGrounded and canJump, and only UnlockRotation, called from elsewhere on landing, sets them
 * back. Engine audio follows the faster wheel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarController : MonoBehaviour
{	
	public Transform centerOfMass;

	public WheelJoint2D motorWheelBack;
	public WheelJoint2D motorWheelFront;
	public Rigidbody2D frontMotorWheelRigidBody;
	public Rigidbody2D backMotorWheelRigidBody;

	public ParticleSystem particleEffect;
	public ParticleSystem fallParticles;
	private float baseAcceleration;
	public AudioSource EngineSoundS;
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public bool isGrounded;

	public bool isMobile;
	private int previousDirection;
	private int currentDirection;
	private bool jumpLock;

	[Range(1e-06f, 10f)]
	public float accelerationSpeed = .1f;
	public float backMaxSpeed = 2;
	public float maxAccelerationSpeed = 1f;
	public float maxSpeed = 5;
	public float jumpForce = 50;
	public float decelerationSpeed = 2;
	[HideInInspector]
	public Rigidbody2D thisRigidBody;
	private float jumpCooldown = 1f;

	[Tooltip("0 - acceleration, 1 - jump, 2 - normal, 3 - speed")]
	public Sprite[] carSprites;
	private SpriteRenderer thisSpriteRenderer;

	public bool canJump = true;

	float rotation;
	float tx;

	// Audio
	
	public AudioSource carAudioSource;
	[HideInInspector]
	public float vx;
	public bool enginePitch = true;

	float angVelFront;
	float angVelBack;

	// Common Code

	[HideInInspector]
	public bool isEnabled = true;

	float horizontalInput;

	public float Multiplyer = 3;
	public float minP = 1;
	public float maxP = 2.4f;

    // Start is called before the first frame update
    void Start()
    {
		thisSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
		thisRigidBody = GetComponent<Rigidbody2D>();
		thisRigidBody.centerOfMass = centerOfMass.transform.localPosition;
		EngineSoundS = GetComponent<AudioSource>();
		// GetComponentsInChildren includes this object, so index 1 is the second AudioSource found
		// and at least two must exist.
		carAudioSource = GetComponentsInChildren<AudioSource>()[1];
		motorWheelBack.useMotor = false;
		motorWheelFront.useMotor = false;
		baseAcceleration = accelerationSpeed;
		// The inspector value is a positive reverse limit; negating it here lets it compare
		// directly with vx, so Start must run only once.
		backMaxSpeed = -backMaxSpeed;
		if(particleEffect != null) {
			particleEffect.Stop();
		}
		if(fallParticles != null) {
			fallParticles.Stop();
		}
    }

    void FixedUpdate()
    {
		// Inside FixedUpdate Time.deltaTime is the fixed step; this cooldown gates only the
		// keyboard Jump axis, while the UI Jump calls CarJump directly.
		jumpCooldown -= Time.deltaTime;
		if(Input.GetAxis ("Jump") == 1 && jumpCooldown <= 0) {
			jumpCooldown = 1f;
			CarJump();
		}
		if (Input.GetAxis ("Horizontal") != 0 || horizontalInput != 0) {
			accelerationSpeed = Mathf.Lerp (accelerationSpeed, maxAccelerationSpeed, Time.deltaTime);
		} 
		rotation = transform.eulerAngles.z;
		// eulerAngles.z runs 0 to 360; folding it to -180..180 keeps a small lean small either
		// way, for example 350 becomes -10 and tx becomes -0.4.
		if (rotation > 180) {
			rotation -= 360;
		}
		tx = rotation / 25;
		if (isGrounded) {
			// On the ground the centre of mass moves against the lean by 0.4 per tx unit, so tx
			// -0.4 shifts it +0.16 in x; the vertical nudge and the eased spin scale with the same
			// tx.
			thisRigidBody.centerOfMass = (new Vector3 (centerOfMass.transform.localPosition.x - tx * 0.4f, centerOfMass.transform.localPosition.y,
								centerOfMass.transform.localPosition.z));
			thisRigidBody.AddForceAtPosition (new Vector2 (0, 1 * (tx / 20) * 0.015f), transform.TransformPoint (new Vector2 (centerOfMass.transform.localPosition.x, 0)), ForceMode2D.Impulse);
			thisRigidBody.angularVelocity = Mathf.Lerp (thisRigidBody.angularVelocity, thisRigidBody.angularVelocity * tx, Time.deltaTime * 3);
		} else {
			// In the air the shift uses the full tx and the nudge uses tx/60*0.1; after a jump,
			// until UnlockRotation restores canJump, the nudge is a continuous force rather than
			// an impulse.
			if (canJump) {
				thisRigidBody.centerOfMass = (new Vector3(centerOfMass.transform.localPosition.x - tx, centerOfMass.transform.localPosition.y,
									centerOfMass.transform.localPosition.z));
				thisRigidBody.AddForceAtPosition(new Vector2(0, 1 * (tx / 60) * 0.1f), transform.TransformPoint(new Vector2(centerOfMass.transform.localPosition.x, 0)), ForceMode2D.Impulse);
				thisRigidBody.angularVelocity = Mathf.Lerp ( thisRigidBody.angularVelocity, thisRigidBody.angularVelocity * tx, Time.deltaTime * 3);
			} else {
				thisRigidBody.centerOfMass = (new Vector3(centerOfMass.transform.localPosition.x - tx, centerOfMass.transform.localPosition.y,
									centerOfMass.transform.localPosition.z));
				thisRigidBody.AddForceAtPosition(new Vector2(0, 1 * (tx / 60) * 0.1f), transform.TransformPoint(new Vector2(centerOfMass.transform.localPosition.x, 0)), ForceMode2D.Force);
				thisRigidBody.angularVelocity = Mathf.Lerp ( thisRigidBody.angularVelocity, thisRigidBody.angularVelocity * tx, Time.deltaTime * 3);
			}
		}
		// Vertical speed counts toward the cap in either direction: velocity (3, -2) gives vx 5,
		// which already meets the default maxSpeed and stops forward torque.
		vx = thisRigidBody.velocity.x + Mathf.Abs(thisRigidBody.velocity.y);
		angVelFront = Mathf.Abs(frontMotorWheelRigidBody.angularVelocity);
		angVelBack = Mathf.Abs(backMotorWheelRigidBody.angularVelocity);
		if(Input.GetAxis("Horizontal") > 0 || horizontalInput > 0) {
			currentDirection = 1;
			if(previousDirection != currentDirection) {
				accelerationSpeed = baseAcceleration;
			}
			previousDirection = 1;
			// Forward drive is negative torque on both wheels, applied only while grounded, under
			// the cap and with each wheel below 2500 degrees per second.
			if(vx < maxSpeed && angVelFront < 2500 && angVelBack < 2500 && isGrounded) {
				frontMotorWheelRigidBody.AddTorque(-accelerationSpeed, ForceMode2D.Impulse);
				backMotorWheelRigidBody.AddTorque(-accelerationSpeed, ForceMode2D.Impulse);
			}
		} else if(Input.GetAxis("Horizontal") < 0 || horizontalInput < 0) {
			currentDirection = -1;
			if(previousDirection != currentDirection) {
				accelerationSpeed = baseAcceleration;
			}
			previousDirection = -1;
			// backMaxSpeed is negative after Start, so reverse torque stops once vx drops to it.
			if(vx > backMaxSpeed && angVelFront < 2500 && angVelBack < 2500 && isGrounded) {
				frontMotorWheelRigidBody.AddTorque(accelerationSpeed, ForceMode2D.Impulse);
				backMotorWheelRigidBody.AddTorque(accelerationSpeed, ForceMode2D.Impulse);
			}
		} else {
			// With no input, both wheels' spin eases toward zero and the acceleration eases back
			// to its base value.
			frontMotorWheelRigidBody.angularVelocity = Mathf.Lerp(frontMotorWheelRigidBody.angularVelocity, 0, Time.deltaTime * decelerationSpeed);
			backMotorWheelRigidBody.angularVelocity = Mathf.Lerp(backMotorWheelRigidBody.angularVelocity, 0, Time.deltaTime * decelerationSpeed);
			accelerationSpeed = Mathf.Lerp(accelerationSpeed, baseAcceleration, Time.deltaTime * decelerationSpeed);
		}
		if(enginePitch) {
			EngineSoundMobile();
		} else {
			EngineSoundNoPitch();
		}

		// On desktop the keyboard axis is copied into horizontalInput after the input checks, so it
		// lags one step.
		if(!isMobile) {
			horizontalInput = Input.GetAxis("Horizontal");
		}
    }

	void LateUpdate() {
		speed = this.GetComponent<Rigidbody2D>().velocity.magnitude;
		if(Input.GetAxis("Horizontal") < 0 || horizontalInput < 0) {
			speed = -speed;
		}
	}

	public void EngineSoundMobile() {
		float maxAngularVelocity = Mathf.Max(Mathf.Abs(backMotorWheelRigidBody.angularVelocity), Mathf.Abs(frontMotorWheelRigidBody.angularVelocity));
		// Pitch eases toward the faster wheel's spin divided by 1000, clamped to minP..maxP, so
		// 1800 aims at 1.8 with the defaults.
		EngineSoundS.pitch = Mathf.Lerp(EngineSoundS.pitch, Mathf.Clamp(maxAngularVelocity / 1000.0f, minP, maxP), Time.deltaTime * 5);
	}

	public void EngineSoundNoPitch() {
		float maxAngularVelocity = Mathf.Max(Mathf.Abs(backMotorWheelRigidBody.angularVelocity), Mathf.Abs(frontMotorWheelRigidBody.angularVelocity));
		EngineSoundS.volume =  Mathf.Lerp(EngineSoundS.volume, Mathf.Clamp(maxAngularVelocity / 2000f, 0.05f, 1), Time.deltaTime * 5);
	}

	public void Acceleration() {
		// On desktop FixedUpdate overwrites horizontalInput from the keyboard each step, so these
		// button handlers drive the car only when isMobile is set.
		horizontalInput = 1;
		if(particleEffect != null) {
			particleEffect.Play();
		}
		if(!carAudioSource.isPlaying) {
			carAudioSource.Play();
		}
	}

	public void Brake() {
		horizontalInput = -1;
		if(!carAudioSource.isPlaying) {
			carAudioSource.Play();
		}
	}

	public void GasBrakeRelease() {
		horizontalInput = 0;
		if(particleEffect != null) {
			particleEffect.Stop();
		}
	}

	public void CarJump() {
		// jumpLock blocks another jump for the 0.5 s UnlockJump waits, even if canJump is restored
		// sooner.
		if(canJump && !jumpLock) {
			jumpLock = true;
			StartCoroutine(UnlockJump());
			canJump = false;
			// Clearing isGrounded stops motor torque and grounded tilt handling until
			// UnlockRotation runs.
			isGrounded = false;
			if(SoundManager.instance != null) {
				SoundManager.instance.PlayJumpSound();
			}
			thisRigidBody.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
			thisRigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
		}
	}
	IEnumerator UnlockJump() {
		yield return new WaitForSeconds(0.5f);
		jumpLock = false;
		thisRigidBody.constraints = RigidbodyConstraints2D.None;
	}
	public void UnlockRotation() {
		if(isEnabled) {
			if(!canJump) {
				canJump = true;
			}
			isGrounded = true;
			Vector2 velocity = thisRigidBody.velocity;
			if(Mathf.Abs(velocity.y) > 2f) {
				// Fall pitch is |vy|/50 clamped to 0..1 and doubled, so landing at vy -20 gives
				// 0.8, above 0.45, which also plays the particles; landings at 2 or slower make no
				// sound.
				float pitch = Mathf.Max(0f, Mathf.Min(1f, Mathf.Abs(thisRigidBody.velocity.y) / 50)) * 2;
				if(SoundManager.instance != null) {
					SoundManager.instance.PlayFallSound(pitch);
				}
				if(pitch > 0.45f && fallParticles != null) {
					fallParticles.Play();
				}
			}
			thisRigidBody.constraints = RigidbodyConstraints2D.None;
		}
	}

	public IEnumerator ChangeSpriteAccSpd() {
		// Each swap waits 0.25 s, sets its sprite, waits a frame, then chains ChangeSpriteNormal,
		// which restores carSprites[2] 0.8 s later; carSprites needs at least four entries.
		yield return new WaitForSeconds(.25f);
		thisSpriteRenderer.sprite = carSprites[3];
		yield return null;
		StartCoroutine(ChangeSpriteNormal());
	}

	public IEnumerator ChangeSpriteHit() {
		yield return new WaitForSeconds(.25f);
		thisSpriteRenderer.sprite =  carSprites[0];
		yield return null;
		StartCoroutine(ChangeSpriteNormal());
	}

	public  IEnumerator ChangeSpriteJump() {
		yield return new WaitForSeconds(.25f);
		thisSpriteRenderer.sprite =  carSprites[1];
		yield return null;
		StartCoroutine(ChangeSpriteNormal());
	}

	public  IEnumerator ChangeSpriteNormal() {
		yield return new WaitForSeconds(.80f);
		thisSpriteRenderer.sprite =  carSprites[2];
	}
}
