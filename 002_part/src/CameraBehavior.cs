/*
 * Drives a side-view camera. It follows a focus point on the player, leads ahead of the running
 * direction, and can blend toward an extra attention point. Notifications switch between following
 * and staying still on spawn and death, and add or remove the attention point, whose weight a
 * coroutine eases. Update calls whichever CameraMode delegate is current. GetPositionForFraming
 * turns "show this target at this screen fraction" into a camera position, and Shake adds a
 * vertical sine wobble scaled by a decay curve.
 */
using System;
using System.Collections;
using UnityEngine;
public class CameraBehavior : MonoBehaviour
{
	private float newPointAddedStart;
	private Vector3 destinationPosition;
	private Vector3 cameraCenter;
	public Transform followTarget;
	private Transform extraFocus;
	/// <summary>
	/// Distance GetPositionForFraming keeps between target and camera along the camera's view axis.
	/// </summary>
	public float zOffset = 40f;
	public float verticalSmooth = 1f;
	public float horizontalSmooth = 1f;
	public float verticalAngle = 7f;
	private float MovementStart;
	/// <summary>
	/// Screen x fraction the player settles at while running right. Running left mirrors it to 1
	/// minus this value, so 0.4 gives 0.6.
	/// </summary>
	[Range(0f, 0.5f)]
	public float slinkiScreenRunOffset = 0.4f;
	/// <summary>
	/// Elapsed running time is divided by this value, so the lead reaches its full amount after
	/// this many seconds.
	/// </summary>
	public float slinkiRunMaxOffset = 1.5f;
	/// <summary>
	/// Last frame's destination. Its change per frame speeds up the smoothing in FollowMode.
	/// </summary>
	private Vector3 previousDestination;
	/// <summary>
	/// Holds the speed at the last change of direction. Only its sign is compared, and it starts at
	/// 1, meaning right.
	/// </summary>
	private float previousDirection = 1f;
	private Vector3 focusPoint;
	private Vector3 extraFocusPos;
	/// <summary>
	/// 0 frames only the player, 1 frames only the extra focus, and values between mix the two.
	/// </summary>
	private float extraFocusWeight;
	/// <summary>
	/// Smoothed screen x fraction for the player. It starts centred.
	/// </summary>
	private float currScreenX = 0.5f;
	private CameraBehavior.CameraMode currentCameraMode;
	private void Awake()
	{
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiSpawnEvent);
		NotificationCentre.AddObserver(this, StaticGlobals.AddAttentionPoint);
		NotificationCentre.AddObserver(this, StaticGlobals.RemoveAttentionPoint);
		this.MovementStart = Time.timeSinceLevelLoad;
		// With a current checkpoint, the camera snaps to centre it and stays still until a spawn
		// notification switches it to following.
		if (LevelManager.Instance != null && LevelManager.Instance.currentCheckpoint != null)
		{
			base.transform.position = this.GetPositionForFraming(0.5f, 0.5f, LevelManager.Instance.currentCheckpoint.transform.position);
			this.currentCameraMode = new CameraBehavior.CameraMode(this.StayStill);
		}
		else
		{
			this.currentCameraMode = new CameraBehavior.CameraMode(this.FollowMode);
		}
	}
	private void Start()
	{
		NotificationCentre.PostNotification(this, StaticGlobals.FadeInEvent);
	}
	/// <summary>
	/// Expects data entries "focus", a GameObject, and "weight", which must unbox as a float. Any
	/// running weight fade is stopped first, so only one fade runs at a time.
	/// </summary>
	private void OnAddAttentionPoint(Notification not)
	{
		this.newPointAddedStart = Time.timeSinceLevelLoad;
		this.extraFocus = (not.data["focus"] as GameObject).transform;
		base.StopCoroutine("SetSecondaryWeight");
		base.StartCoroutine("SetSecondaryWeight", (float)not.data["weight"]);
	}
	private void OnRemoveAttentionPoint(Notification not)
	{
		base.StopCoroutine("SetSecondaryWeight");
		base.StartCoroutine("SetSecondaryWeight", 0f);
	}
	/// <summary>
	/// Eases extraFocusWeight toward the target over 2 seconds. It clears extraFocus if the weight
	/// ends near zero, so FollowMode stops blending.
	/// </summary>
	private IEnumerator SetSecondaryWeight(float to)
	{
		float duration = 2f;
		float start = Time.timeSinceLevelLoad;
		float end = start + duration;
		while (Time.timeSinceLevelLoad < end)
		{
			float timePercentage = 1f - (end - Time.timeSinceLevelLoad) / duration;
			// SmoothStep starts from the current weight each frame instead of the starting value,
			// so the weight moves faster early on. The last frame runs with a fraction below 1, so
			// the weight may stop just short of the target, hence the 0.05 tolerance.
			this.extraFocusWeight = Mathf.SmoothStep(this.extraFocusWeight, to, timePercentage);
			yield return null;
		}
		if (Mathfx.Approx(this.extraFocusWeight, 0f, 0.05f))
		{
			this.extraFocus = null;
		}
		yield return null;
		yield break;
	}
	/// <summary>
	/// Requires a child named "Camera Focus Point" on the player. Resetting previousDestination
	/// stops the first follow frame from treating the respawn as a jump and snapping the camera.
	/// </summary>
	private void OnSlinkiSpawn()
	{
		this.followTarget = StaticGlobals.Slinki.transform.FindChild("Camera Focus Point").transform;
		this.previousDestination = this.followTarget.position;
		base.enabled = true;
		this.currentCameraMode = new CameraBehavior.CameraMode(this.FollowMode);
	}
	private void OnSlinkiDeath()
	{
		// Freezes the camera on the active checkpoint and stops every coroutine, including a shake
		// or a weight fade. The extra focus weight drops to zero at once.
		this.followTarget = Checkpoint.activeCheckpoint.transform;
		this.previousDestination = this.followTarget.position;
		this.currentCameraMode = new CameraBehavior.CameraMode(this.StayStill);
		base.StopAllCoroutines();
		this.extraFocusWeight = 0f;
	}
	private void Update()
	{
		this.currentCameraMode();
	}
	private void FollowMode()
	{
		float target = 0.5f;
		KinematicController component = StaticGlobals.Slinki.GetComponent<KinematicController>();
		Vector3 vector = Vector3.Dot(component.transform.forward, -Vector3.right) * -Vector3.right;
		// Speeds between -1 and 1 count as standing still.
		bool flag = -1f < component.horizontalSpeed && component.horizontalSpeed < 1f;
		// Reversing or nearly stopping restarts the lead timer. While stopped it resets every
		// frame, so the target stays at 0.5 and the framing drifts back to centre.
		if (Mathf.Sign(component.horizontalSpeed) != Mathf.Sign(this.previousDirection) || flag)
		{
			this.previousDirection = component.horizontalSpeed;
			this.MovementStart = Time.timeSinceLevelLoad;
		}
		// For example, with slinkiRunMaxOffset at 1.5, 0.75 s of running gives 0.5.
		// SmoothStep(0.5, 0.4, 0.5) then gives 0.45 for a rightward run.
		float num = Mathf.Clamp((Time.timeSinceLevelLoad - this.MovementStart) / this.slinkiRunMaxOffset, 0f, 1f);
		float b = 0f;
		// Zero speed takes the left branch, but the timer reset above keeps the target at 0.5 in
		// that case.
		if (component.horizontalSpeed > 0f)
		{
			b = this.slinkiScreenRunOffset;
		}
		else
		{
			b = 1f - this.slinkiScreenRunOffset;
		}
		target = Mathf.SmoothStep(0.5f, b, num);
		// Lerping by deltaTime adds a second, slower lag to the screen position.
		this.currScreenX = Mathf.Lerp(this.currScreenX, target, Time.deltaTime);
		this.focusPoint = this.GetPositionForFraming(this.currScreenX, 0.5f, this.followTarget.position);
		if (this.extraFocus != null)
		{
			this.extraFocusPos = this.GetPositionForFraming(0.5f, 0.5f, this.extraFocus.position);
			// Both points are already camera positions, so lerping between them frames a mix of
			// the two targets.
			this.destinationPosition = Vector3.Lerp(this.focusPoint, this.extraFocusPos, this.extraFocusWeight);
		}
		else
		{
			this.destinationPosition = this.focusPoint;
		}
		Vector3 vector2 = this.destinationPosition - this.previousDestination;
		// The jump in destination since last frame is added to the lerp factor, so fast motion
		// tightens the follow. A jump of 1 unit or more on an axis snaps that axis straight there,
		// because Lerp clamps its factor.
		float x = Mathf.Lerp(base.camera.transform.position.x, this.destinationPosition.x, this.horizontalSmooth * Time.deltaTime + Mathf.Abs(vector2.x));
		float y = Mathf.Lerp(base.camera.transform.position.y, this.destinationPosition.y, this.verticalSmooth * Time.deltaTime + Mathf.Abs(vector2.y));
		// Depth is taken directly, without smoothing.
		float z = this.destinationPosition.z;
		Vector3 position = new Vector3(x, y, z);
		base.transform.position = position;
		// Only the pitch is forced. Yaw and roll are kept.
		base.transform.eulerAngles = new Vector3(this.verticalAngle, base.transform.eulerAngles.y, base.transform.eulerAngles.z);
		this.previousDestination = this.destinationPosition;
	}
	/// <summary>
	/// Finds where the target currently appears at the requested screen fraction and shifts the
	/// camera by the world difference. It uses the current depth, so it is exact only if that depth
	/// is kept. z is then set zOffset back along the view axis: looking along +Z with zOffset 40, a
	/// target at z=0 gives z=-40.
	/// </summary>
	private Vector3 GetPositionForFraming(float widthPercent, float heightPercent, Vector3 target)
	{
		Vector3 result = default(Vector3);
		float z = Mathf.Abs(base.transform.position.z - target.z);
		Vector3 vector = base.camera.ScreenToWorldPoint(new Vector3((float)base.camera.pixelWidth * widthPercent, (float)base.camera.pixelHeight * heightPercent, z));
		result.x = base.transform.position.x + (target.x - vector.x);
		result.y = base.transform.position.y + (target.y - vector.y);
		result.z = target.z + this.zOffset * -base.transform.forward.normalized.z;
		return result;
	}
	/// <summary>
	/// Empty mode, so Update leaves the camera where it is.
	/// </summary>
	private void StayStill()
	{
	}
	private void OnDrawGizmosSelected()
	{
		Vector3 center = new Vector3(this.destinationPosition.x, 0f, 0f);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(center, 1f);
		Gizmos.DrawLine(center, this.destinationPosition);
		if (this.extraFocus != null)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(this.extraFocusPos, 2f);
		}
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(this.focusPoint, 2f);
	}
	public void Shake(float shakingSeconds, AnimationCurve decay, float shakeIntensity = 1f, float frequency = 32f)
	{
		// Restarts any running shake. The parameters are packed into one array because a coroutine
		// started by name takes a single argument.
		base.StopCoroutine("ShakeOurselves");
		base.StartCoroutine("ShakeOurselves", new object[]
		{
			shakingSeconds,
			shakeIntensity,
			frequency,
			decay
		});
	}
	public void Shake(float shakingSeconds, float shakeIntensity = 1f, float frequency = 32f)
	{
		// A single key at value 1 with clamped wrapping evaluates to 1 everywhere, so this
		// overload shakes at full intensity the whole time.
		AnimationCurve decay = new AnimationCurve(new Keyframe[]
		{
			new Keyframe(0f, 1f)
		})
		{
			preWrapMode = WrapMode.Clamp,
			postWrapMode = WrapMode.Clamp
		};
		this.Shake(shakingSeconds, decay, shakeIntensity, frequency);
	}
	private IEnumerator ShakeOurselves(object[] param)
	{
		float shakingSeconds = (float)param[0];
		float shakeIntensity = (float)param[1];
		float shakeFrequency = (float)param[2];
		AnimationCurve decay = (AnimationCurve)param[3];
		// Each frame the position is rebuilt from the spot captured here. Coroutines resume after
		// Update, so the shake overwrites what the current mode set that frame.
		Vector3 originalPos = base.transform.position;
		float end = Time.timeSinceLevelLoad + shakingSeconds;
		float start = Time.timeSinceLevelLoad;
		while (Time.timeSinceLevelLoad < end)
		{
			Vector3 pos = originalPos;
			// Normalised time from 0 to 1 across the shake samples the decay curve. The sine of
			// time times the frequency sets the up-and-down wobble.
			float decayVal = decay.Evaluate((Time.timeSinceLevelLoad - start) / shakingSeconds);
			pos.y += Mathf.Sin(Time.timeSinceLevelLoad * shakeFrequency) * (shakeIntensity * decayVal);
			base.transform.position = pos;
			yield return null;
		}
		yield break;
	}
	/// <summary>
	/// Signature of the per-frame mode methods FollowMode and StayStill.
	/// </summary>
	private delegate void CameraMode();
}
