/*
 * When the screen resolution changes, resizes a sprite control to the full screen height while
 * keeping the sprite's own aspect ratio.
 */
using UnityEngine;
public class BackgroundSize : MonoBehaviour
{
	public void OnResolutionChanged(dfControl control, Vector2 previousResolution, Vector2 currentResolution)
	{
		Debug.Log(Screen.width + "," + Screen.height);
		Vector2 sizeInPixels = (control as dfSprite).SpriteInfo.sizeInPixels;
		// For example, a 1024x512 sprite on a 1080-pixel-high screen gives a factor of 2.109375
		// and a width of 2160.
		float num = (float)Screen.height / sizeInPixels.y;
		control.Size = new Vector2(sizeInPixels.x * num, (float)Screen.height);
		control.ResetLayout();
	}
}
