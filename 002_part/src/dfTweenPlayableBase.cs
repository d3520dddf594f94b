/*
 * Abstract base for playable tweens. Subclasses supply the name, the playing state and Play, Stop
 * and Reset, while Enable and Disable switch the component on and off.
 */
using UnityEngine;
public abstract class dfTweenPlayableBase : MonoBehaviour
{
	public abstract string TweenName { get; set; }
	public abstract bool IsPlaying { get; }
	public abstract void Play();
	public abstract void Stop();
	public abstract void Reset();
	public void Enable()
	{
		base.enabled = true;
	}
	public void Disable()
	{
		base.enabled = false;
	}
	public override string ToString()
	{
		// Gives, for example, "Fade - " followed by the default object description.
		return this.TweenName + " - " + base.ToString();
	}
}
