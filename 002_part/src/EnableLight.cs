/*
 * Keeps the attached light on only while this component is enabled.
 */
using UnityEngine;

public class EnableLight : MonoBehaviour 
{
	void OnEnable()
	{
		light.enabled = true;
	}
	void OnDisable()
	{
		light.enabled = false;
	}
}
