/*
 * Checks a combination of SlotRotation dials. Each activation tests whether every slot's current
 * position is among its accepted values. If all match, the solution targets are activated; if a
 * match was reached before and no longer holds, they are deactivated. Player death can reset every
 * dial and deactivate the targets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SlotChecker : IActivated
{
    [Serializable]
    public class SlotSolution
    {
        public SlotRotation slot;
        [Range(0, 12)]
        public List<int> solution;
    }

    public List<SlotSolution> slotsToCheck;
    public List<IActivated> activateOnSolution;
    public bool deactivateOnDeath;

    /// <summary>
    /// True only after a solve, so deactivation is sent once per lost solution rather than on every
    /// failed check.
    /// </summary>
    private bool canDeactivate = false;

    public void Awake()
    {
        NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
    }

    private void OnSlinkiDeath()
    {
        if (deactivateOnDeath)
        {
            canDeactivate = false;
            foreach (var set in slotsToCheck)
            {
                set.slot.ResetRotations();
            }

            activateOnSolution.ForEach(x => { if (x != null)x.DeActivate(gameObject); });
        }
    }

    public override void Activate(GameObject activator = null)
    {
        // Check all the slots to see if they are the correct position for a solution
        bool noSlotsSolved = false;
		foreach (var set in slotsToCheck)
        {
            // One mismatch is enough to fail: slots at 2 and 0 with solutions {2} and {1} fail,
            // because 0 is not in {1}.
            if (!set.solution.Contains(set.slot.CurrentPosition))
            {
                noSlotsSolved = true;
            }
        }

        // If they all match, then we have a winner!
        if (!noSlotsSolved)
        {
            activateOnSolution.ForEach(x => { if (x != null)x.Activate(gameObject); });
            canDeactivate = true;
            Debug.Log("You win at the slots!");
        }
        else if(noSlotsSolved && canDeactivate)
        {
            activateOnSolution.ForEach(x => { if (x != null)x.DeActivate(gameObject); });
            canDeactivate = false;
        }
    }
}
