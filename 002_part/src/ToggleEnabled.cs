/*
 * Swaps which of two GameObject groups is active on each activation. It assumes the first group
 * starts on, and the starting scene state is not set here.
 */
using UnityEngine;
using System.Collections.Generic;


public class ToggleEnabled : IActivated
{
    public List<GameObject> FirstGroup;
    public List<GameObject> SecondGroup;

    /// <summary>
    /// True means the next activation hides FirstGroup and shows SecondGroup.
    /// </summary>
    private bool firstOn = true;

    public override void Activate(GameObject activator = null)
    {
		Debug.Log ("Toggling stuff");
        if (firstOn)
        {
            SetActiveState(FirstGroup, false);
            SetActiveState(SecondGroup, true);
        }
        else
        {
			SetActiveState(FirstGroup, true);
			SetActiveState(SecondGroup, false);
        }
        
        firstOn = !firstOn;
    }

    private void SetActiveState(List<GameObject> list, bool state)
    {
        foreach (var go in list)
        {
            go.SetActive(state);
        }
    }
}
