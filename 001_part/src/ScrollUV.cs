/*
 * Slides the renderer's main texture offset along X and Y each frame, in proportion to elapsed
 * game time.
 */
using UnityEngine;

[System.Serializable]
public partial class ScrollUV : MonoBehaviour
{
	public ScrollUV()
	{
		scrollSpeed_X = 0.5f;
		scrollSpeed_Y = 0.5f;
	}
	public virtual void Update ()
	{
		// For example, 4 seconds at speed 0.5 gives an offset of 2.
		float X = Time.time * scrollSpeed_X;
		float Y = Time.time * scrollSpeed_Y;
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(X,Y);
	}
	public virtual void Main ()
	{
	}
}
