/*
 * Tweens a rotation by interpolating each Euler angle the short way round. Offsets are combined by
 * quaternion multiplication.
 */
using UnityEngine;
[AddComponentMenu("Daikon Forge/Tweens/Rotation")]
public class dfTweenRotation : dfTweenComponent<Quaternion>
{
	public override Quaternion offset(Quaternion lhs, Quaternion rhs)
	{
		// Quaternion multiplication is not commutative, so swapping lhs and rhs gives a different
		// rotation.
		return lhs * rhs;
	}
	public override Quaternion evaluate(Quaternion startValue, Quaternion endValue, float time)
	{
		Vector3 startValue2 = startValue.eulerAngles;
		Vector3 endValue2 = endValue.eulerAngles;
		// Converting to Euler angles and back lets each axis turn on its own. This differs from a
		// spherical interpolation of the whole rotation.
		return Quaternion.Euler(dfTweenRotation.LerpEuler(startValue2, endValue2, time));
	}
	private static Vector3 LerpEuler(Vector3 startValue, Vector3 endValue, float time)
	{
		return new Vector3(dfTweenRotation.LerpAngle(startValue.x, endValue.x, time), dfTweenRotation.LerpAngle(startValue.y, endValue.y, time), dfTweenRotation.LerpAngle(startValue.z, endValue.z, time));
	}
	private static float LerpAngle(float startValue, float endValue, float time)
	{
		// Wraps the difference into 0..360, then into -180..180, so the turn takes the shorter
		// way. For example, 350 to 10 gives +20 rather than -340, and time 1 returns 370, the same
		// angle as 10.
		float num = Mathf.Repeat(endValue - startValue, 360f);
		if (num > 180f)
		{
			num -= 360f;
		}
		return startValue + num * time;
	}
}
