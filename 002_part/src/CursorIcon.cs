/*
 * Shows a UI Image as a software cursor in place of the hardware one and swaps between three
 * sprites on request. It starts inactive until OnShowCursor is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorIcon : MonoBehaviour {

    private Image ourImage;

    public Sprite defaultCursor;
    public Sprite slingCursor;
    public Sprite enemyCursor;

    void Awake() {
        ourImage = GetComponent<Image>();

        // The parent object must carry a Canvas for the camera assignment that follows; the
        // gameplay camera becomes that canvas's world camera.
        gameObject.SetActive(false);

        //set the world camera of the canvas we are in
        transform.parent.GetComponent<Canvas>().worldCamera = StaticGlobals.GameplayCamera.camera;
    }

    public void OnShowCursor() {

        Screen.showCursor = false;
        gameObject.SetActive(true);
    }

    public void OnHideCursor() {

        gameObject.SetActive(false);
    }

    public void Update() {


    }

    internal void SlingCursor() {
        ourImage.sprite = slingCursor;
    }

    internal void DefaulCursor() {
        ourImage.sprite = defaultCursor;
    }

    internal void EnemyCursor() {
        ourImage.sprite = enemyCursor;
    }
}
