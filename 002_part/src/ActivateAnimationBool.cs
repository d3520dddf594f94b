/*
 * Sets a named bool on this object's Animator to setTo when activated; an empty name does nothing.
 */
using UnityEngine;

public class ActivateAnimationBool : IActivated
{
    public string boolName;
    public bool setTo = true;

	public override void Activate(GameObject activator = null)
    {
        if (!string.IsNullOrEmpty(boolName))
        {
            GetComponent<Animator>().SetBool(boolName, setTo);
        }
    }
}
