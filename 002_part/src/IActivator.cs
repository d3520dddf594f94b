/*
 * Drives groups of IActivated targets. StartActivation starts one coroutine per parameter set;
 * each waits its activationDelay and then activates every object in the set, passing this
 * GameObject. StartDeactivation stops those pending coroutines and deactivates every target in
 * every set at once, whether or not it was activated. Editor gizmos link each target to its set's
 * activator position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public abstract class IActivator : MonoBehaviour
{
    [Serializable]
    public class IActivatedParameterSet
    {
        [NotLessThan(0)]
        public float activationDelay;
        public List<IActivated> activatedObjects;
		public GameObject activator;
    }

    public List<IActivatedParameterSet> activated;

    /// <summary>
    /// Keeps the exact enumerators passed to StartCoroutine so StartDeactivation can stop those
    /// instances. Entries are cleared only there, so repeated activations keep adding to the list.
    /// </summary>
    public List<IEnumerator> coRoutines = new List<IEnumerator>(); 

    public virtual void StartActivation()
    {
        foreach (var set in activated)
        {
            var coro = ActivationTimer(set);
            StartCoroutine(coro);
            coRoutines.Add(coro);
        }
    }

    public virtual void StartDeactivation()
    {
        foreach (var enumerator in coRoutines)
        {
            StopCoroutine(enumerator);
        }
		
		coRoutines.Clear();

		foreach (var set in activated)
		{
			set.activatedObjects.ForEach(x => x.DeActivate(gameObject));
		}
    }

    protected IEnumerator ActivationTimer(IActivatedParameterSet set)
    {
        yield return new WaitForSeconds(set.activationDelay);

        set.activatedObjects.ForEach(x => x.Activate(gameObject));
    }

    public void OnDrawGizmos()
    {
        foreach (var set in activated)
        {
            // The set's activator is used only for this drawing; activation always passes this
            // GameObject.
            var activatorpos = set.activator? set.activator.transform.position : transform.position;
            set.activatedObjects.ForEach(x =>
            {
                if (x == null)
                    return;

                Gizmos.color = Color.green;
                Gizmos.DrawWireCube(x.transform.position, Vector3.one * 1f);

                Gizmos.color = Color.magenta;
                Gizmos.DrawWireCube(activatorpos, Vector3.one * 1f);

                Gizmos.color = Color.red;
                Gizmos.DrawLine(x.transform.position, activatorpos);

            });
        }
    }
}
