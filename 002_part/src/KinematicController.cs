/*
 * Moves a CharacterController each LateUpdate, keeping it on a fixed z plane. Vertical speed comes
 * from gravity, capped at terminalVelocity, or from a MovingPlatform set through transport.
 * Horizontal speed plus two inertia terms is tilted along the ground normal chosen in
 * OnControllerColliderHit. After Move, a side hit zeroes horizontal motion and a ceiling hit stops
 * upward motion, and the body's up axis is eased toward the ground normal.
 */
using UnityEngine;

public class KinematicController : MonoBehaviour 
{

	public float runSpeed;
	public float jumpHeight;
	static public float zPlane = -2.0f;
	private float _verticalSpeed;
	private float _horizontalSpeed;
	private float _unmutableInertia;
	private float _inertia;
	private float _verticalInertia;
	private CharacterController controller;
	private Vector3 _right;
	public float gravity = 9.8f;
	public float collisionSphereRadius = .5f;
	public bool hasGravity = true;
	public float terminalVelocity = 50f;
	public bool snapToPlane = true;
	private Vector3 newUp = Vector3.zero;
	private float newUpDot = +1.0f;
	private MovingPlatform transportation;

	
	void Awake()
	{
		controller = GetComponent<CharacterController>();
	}

	void LateUpdate()
	{
		if(hasGravity == true)
		{
			if(isGrounded == true)
			{
				if(transportation == null)
				{
					// A small downward speed every grounded frame keeps the controller touching
					// the ground, so its isGrounded flag stays true.
					verticalSpeed = -gravity * Time.deltaTime;
					inertia = 0.0f;
					verticalInertia = 0.0f;
				}
				else
				{
					// On a platform, gravity is applied only while the platform moves down, and
					// the platform's speed is carried over as inertia.
					if(transportation.speed.y < 0)
					{
						verticalSpeed = -gravity * Time.deltaTime;
					}
					else
					{
						verticalSpeed = 0.0f;
					}
					inertia = transportation.speed.x;
					verticalInertia = transportation.speed.y;
				}
			}
			else
			{
				// In the air, speed drops by gravity times deltaTime each frame but never below
				// -terminalVelocity, and the target up axis resets to world up.
				verticalSpeed = Mathf.Max(verticalSpeed - (gravity * Time.deltaTime), -terminalVelocity);
				newUpDot = 1.0f;
				newUp = Vector3.up;
			}
		}
		else
		{
			verticalSpeed = 0.0f;
		}
		
		// newUpDot is the cosine of the slope: on flat ground (1) all motion is along x, and with
		// 0.8 the x part is scaled by 0.8 and a downward part of 10 times 0.6 times the speed's
		// magnitude is added.
		_right = (Vector3.right * newUpDot * (horizontalSpeed + _inertia + _unmutableInertia)) + 10 * Vector3.up * -Mathf.Sqrt(1f - newUpDot*newUpDot) * Mathf.Abs((horizontalSpeed + _inertia + _unmutableInertia));

		// With z at -1.5 and zPlane at -2, snap is -5, pulling the body back toward the plane at 5
		// units per second.
		float snap = (snapToPlane == true)? (zPlane - transform.position.z) * 10.0f : 0.0f;

		controller.Move(((_right + (Vector3.up * (verticalSpeed + _verticalInertia)) + (Vector3.forward * snap)) * Time.deltaTime));

		// Only a hit on the sides alone matches; combined flags such as Sides with Below do not.
		if(controller.collisionFlags == CollisionFlags.Sides)
		{
			inertia = 0.0f;
			horizontalSpeed = 0.0f;
		}

		if(controller.collisionFlags == CollisionFlags.Above && verticalSpeed > 0.0f)
		{
			verticalSpeed = 0.0f;
			verticalInertia = 0.0f;
		}
		
		transform.rotation = Quaternion.Lerp(transform.rotation,
		                                     Quaternion.FromToRotation(transform.up, newUp) * transform.rotation,
		                                     Time.deltaTime * 4);
	}
	
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// A surface within slopeLimit becomes the target up axis; steeper surfaces fall back to
		// world up.
		if(Vector3.Angle(hit.normal, Vector3.up) <= controller.slopeLimit)
		{
			newUp = hit.normal;
		}
		else
		{
			newUp = Vector3.up;
		}
		
		newUpDot = Vector3.Dot(newUp, Vector3.up); 
		
		Debug.DrawRay (transform.position, newUp, Color.red);	
	}
	public float verticalSpeed
	{
		get
		{
			return _verticalSpeed;
		}
		set
		{
			_verticalSpeed = value;
		}
	}	
	public float horizontalSpeed
	{
		get
		{
			return _horizontalSpeed;
		}
		set
		{
			_horizontalSpeed = value;
		}
	}
	public float jump
	{	
		get
		{
			return JumpHeight2Speed(jumpHeight);
		}
	}
	public float JumpHeight2Speed(float height)
	{
		// Speed needed to reach a given height, from v² = 2gh: a height of 2 with gravity 9.8
		// gives about 6.26.
		return Mathf.Sqrt(2.0f * gravity * height);
	}

	public bool isGrounded
	{
		get
		{
			// On a platform, grounding ignores the controller's own flag and depends only on not
			// moving upward.
			if(transportation != null)
			{
				return verticalSpeed <= 0.0f;
			}
			return controller.isGrounded && verticalSpeed <= 0.0f;
		}
	}

	public float height
	{
		get
		{
			return controller.height;
		}
		set
		{
			controller.height = value;
		}
	}

	public float width
	{
		get
		{
			return controller.radius;
		}
		set
		{
			controller.radius = value;
		}
	}

	
	public float inertia
	{
		set
		{
			_inertia = value;
		}
	}

	public float unmutableInertia
	{
		set
		{
			_unmutableInertia = value;
		}
	}

	public float verticalInertia
	{
		set
		{
			_verticalInertia = value;
		}
	}

	public Vector3 right
	{
		get
		{
			return _right;
		}
	}

	public MovingPlatform transport
	{
		set
		{
			transportation = value;
		}
	}
}
