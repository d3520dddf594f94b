/*
 * Scrolls a credits label up from below the screen at a fixed speed, then hides it, waits one
 * second, plays a thanks tween and returns to the menu after finalPause. Escape returns to the
 * menu at any point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CreditsHelper : MonoBehaviour {

    public dfRichTextLabel label;

    public dfTweenGroup thanksMessage;

    public float speed = 60f;

    [Tooltip("Time between thanks for playing message and returning to the menu")]
    public float finalPause = 2f;

    void Start(){      

        label.RelativePosition = new Vector3(label.RelativePosition.x, Screen.height);
        StartCoroutine(AnimateCredits());
    
    }

    void Update() {

        if(Input.GetKeyDown(KeyCode.Escape))
            StaticGlobals.ReturnToMenu();
    }

    IEnumerator AnimateCredits() {

        // With speed 60 and Screen.height 600, a label 1200 high moves from 600 to -1200, which is
        // 1800 units or about 30 seconds, before the loop ends.
        while(label.RelativePosition.y > -label.Height) {
            label.RelativePosition -= new Vector3(0, speed * Time.deltaTime, 0);
            yield return null;
        }

        label.Hide();

        yield return new WaitForSeconds(1.0f);

        thanksMessage.Play();
        thanksMessage.TweenCompleted += (x) => { StartCoroutine(LoadMenu()); };

    }

    IEnumerator LoadMenu() {
        yield return new WaitForSeconds(finalPause);

        StaticGlobals.ReturnToMenu();
        yield return null;
    }

}
