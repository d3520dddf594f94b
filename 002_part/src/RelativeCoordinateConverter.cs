using UnityEngine;

/*
 * Relative Coordinate Conveter
 * 
 * Script for continually repositioning a guitexture base d on the size of the screen.
 */

[RequireComponent(typeof(GUITexture))]
public class RelativeCoordinateConverter : MonoBehaviour {

    [Range(0f, 1f)]
    public float x;

    [Range(0f, 1f)]
    public float y;


    void Start() {

        // Places the texture once at start, at fractions of the screen size, keeping its pixel
        // size. For example, x 0.5 on a 1280-wide screen gives 640.
        guiTexture.pixelInset = new Rect(
                                            (int)(x * Screen.width),
                                            (int)(y * Screen.height),
                                            guiTexture.pixelInset.width,
                                            guiTexture.pixelInset.height
                                        );
    }

    // Update is called once per frame
    void Update() {

    }

    void OnDrawGizmos() {


    }
}
