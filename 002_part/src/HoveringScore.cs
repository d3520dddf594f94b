/*
 * Shows a floating score popup. StartMoving sets the label text and a colour from the points,
 * places a temporary positioner at the top of the originator's combined renderer bounds, and has
 * dfFollowObject track it. Climb then lifts and fades the label over 1.5 seconds and destroys both
 * objects.
 */
using UnityEngine;
using System.Collections;

public class HoveringScore : MonoBehaviour {

    dfFollowObject onent;
    dfLabel label;
    GameObject positioningObject;
    private float duration = 1.5f;

    public static float minPoints = 0.0f;
    public static float maxPoints = 1000.0f;

    public void StartMoving(GameObject originator, string points) {
        onent = GetComponent<dfFollowObject>();
        label = GetComponent<dfLabel>();
        label.Text = points;

        // The points text must parse as a number. A value of 0 gives pure green, 500 gives red
        // 0.5, green 0.5 and blue 1, and 1000 gives pure red.
        float interpolationFactor = float.Parse(points)/(maxPoints-minPoints);
        Color test = new Color(interpolationFactor, 1 - interpolationFactor, 1 - Mathf.Abs(1-2*interpolationFactor));        
        label.ShowGradient = true;
        label.BottomColor = Color.black;
        label.Color = test;

        // On either abort the label is already styled, but Climb never starts.
        if (originator == null) {
            Debug.LogError("No score originator set! Aborting score popup display!");
            return;
        }

        Renderer[] renderers = originator.GetComponentsInChildren<Renderer>();
        if (renderers.Length < 1) {
            Debug.LogError("No renderers found on score originator! Aborting score popup display!");
            return;
        }

        Bounds boundaries = renderers[0].bounds;
        for (int i = 1; i < renderers.Length; i++) {
            boundaries.Encapsulate(renderers[i].bounds);
        }

        positioningObject = new GameObject("Temporary score positioner");
        positioningObject.transform.position = boundaries.center + Vector3.up * boundaries.extents.y;
        onent.attach = positioningObject;
        onent.mainCamera = StaticGlobals.GameplayCamera.camera;
        onent.enabled = true;

        // Stopping by name first makes a repeated call restart the climb instead of running a
        // second one alongside it.
        StopCoroutine("Climb");
        StartCoroutine("Climb");
    }

    IEnumerator Climb() {

        label.IsVisible = true;

        float startTime = Time.timeSinceLevelLoad;
        float endTime = Time.timeSinceLevelLoad + duration;
        float percentTime = 0;
        float currentTime = Time.timeSinceLevelLoad;

        while(currentTime < endTime) {

            currentTime = Time.timeSinceLevelLoad;
            // This is the fraction of the duration elapsed, going from 0 toward 1; Sinerp eases
            // the vertical offset from 0 to 1 over it.
            percentTime = 1 - ((endTime - currentTime) / (endTime - startTime));
            float interpolatedY = Mathfx.Sinerp(0, 1, percentTime);

            onent.offset.y = interpolatedY;
            label.Opacity = 1 - percentTime;

            yield return null;
        }

        label.IsVisible = false;
        Destroy(positioningObject);
        Destroy(this.gameObject);
        yield return null;
    }



}
