/*
 * On every render pass, scrolls texture offsets on this object's shared materials, sampling an x
 * and a y curve for each entry against real time since startup.
 */
using System;
using UnityEngine;
public class AnimateUVs : MonoBehaviour
{
	[Serializable]
	public class MaterialDisplacement
	{
		public int material;
		public string targetTexture = "_MainTex";
		/// <summary>
		/// Both default curves are a single flat key at zero, so the offset stays zero until the
		/// curves are edited.
		/// </summary>
		public AnimationCurve x = AnimationCurve.Linear(0f, 0f, 0f, 0f);
		public AnimationCurve y = AnimationCurve.Linear(0f, 0f, 0f, 0f);
	}
	public AnimateUVs.MaterialDisplacement[] materialDisplacement;
	public void OnRenderObject()
	{
		AnimateUVs.MaterialDisplacement[] array = this.materialDisplacement;
		for (int i = 0; i < array.Length; i++)
		{
			AnimateUVs.MaterialDisplacement materialDisplacement = array[i];
			// realtimeSinceStartup ignores time scale, so the scroll keeps moving while the game
			// is paused. Writing to sharedMaterials changes every renderer that uses that
			// material, and the material index must be within the renderer's material count.
			base.renderer.sharedMaterials[materialDisplacement.material].SetTextureOffset(materialDisplacement.targetTexture, new Vector2(materialDisplacement.x.Evaluate(Time.realtimeSinceStartup), materialDisplacement.y.Evaluate(Time.realtimeSinceStartup)));
		}
	}
}
