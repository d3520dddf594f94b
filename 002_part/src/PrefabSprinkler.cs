/*
 * Stores per-prefab scattering settings and a box region for placing them on surfaces in
 * collisionLayers; the component itself only draws that box as a yellow wireframe while selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SprinkledObject {
    public GameObject prefab;

    [Tooltip("How many rays to cast, NOT the total number of objects")]
    public int howMany = 10;
           
    [Space(8)]

    [Tooltip("Should we rotate the object so it faces the slope?")]
    public bool rotateToNormal = true;

    [Tooltip("In degrees, how much we rotate AFTER placing it")]
    [Range(0,180)]
    public float rotationXYVariation = 180;

    [Range(0,90)]
    public float maxAngle = 90;

    [Tooltip("In degrees")]
    public float scaleVariation = 0.3f;
}

public class PrefabSprinkler : MonoBehaviour {

    public LayerMask collisionLayers;
 
    public List<SprinkledObject> itemsToSprinkle;

    public Bounds bounds;

    public void OnDrawGizmosSelected() {
        Gizmos.color = Color.yellow;    
        // The box is centered at bounds.center offset from the object's position, without its
        // rotation or scale.
        Gizmos.DrawWireCube(transform.position + bounds.center, bounds.size);
    }

}
