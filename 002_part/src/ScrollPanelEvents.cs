/*
 * Logs mouse presses and, while the left button is held, scrolls the panel horizontally against
 * mouse movement.
 */
using UnityEngine;

public class ScrollPanelEvents : MonoBehaviour {

public void OnMouseDown(dfControl control, dfMouseEventArgs args)
{
    Debug.Log("Mouse down: " + args.Source);
}

public void OnMouseMove(dfControl control, dfMouseEventArgs args)
{
    if (Input.GetMouseButton(0))
    {
    	   (control as dfScrollPanel).ScrollPosition -= new Vector2(args.MoveDelta.x, 0);
    }
}

	
}
