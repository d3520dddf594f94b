/*
 * In debug builds, tints a dfSprite green or red when the OnDebugTrue or OnDebugFalse
 * notifications arrive. In other builds it destroys its own object in Awake.
 */
using UnityEngine;

public class DebugSprite : MonoBehaviour {

    private dfSprite thisSprite;

    public Color trueColour = Color.green;

    public Color falseColour =  Color.red;

    void Awake() {

        if (!Debug.isDebugBuild)
            Destroy(this.gameObject); ;

        thisSprite = GetComponent<dfSprite>();

        NotificationCentre.AddObserver(this, "OnDebugTrue");
        NotificationCentre.AddObserver(this, "OnDebugFalse");
    }


    public void OnDebugTrue() { thisSprite.Color = trueColour; }
    public void OnDebugFalse() { thisSprite.Color = falseColour; }
}
