/*
 * Each frame, jitters a laser line's width and casts a ray along the object's negative right axis.
 * The beam ends at the first hit within 250 units and moves an impact effect there.
 * ExecuteInEditMode makes this run in the editor as well.
 */
using System;
using UnityEngine;
[ExecuteInEditMode]
public class BeamGrow : MonoBehaviour
{
	private static float MaxBeamLength = 250f;
	public LineRenderer laserLine;
	public float startWidth = 0.5f;
	public float endwidth = 0.4f;
	public float widthVariation = 0.1f;
	private Vector3 beamImpactPoint;
	public LayerMask laserCollisions;
	public ParticleSystem collideEffect;
	private void OnEnable()
	{
		// Puts the beam end at the origin, so a newly enabled beam has zero length until the next
		// Update.
		this.beamImpactPoint = Vector3.zero;
		this.laserLine.SetPosition(1, this.beamImpactPoint);
	}
	private void Update()
	{
		// Each end's width is picked at random within plus or minus widthVariation of startWidth
		// or endwidth.
		this.laserLine.SetWidth(UnityEngine.Random.Range(this.startWidth - this.widthVariation, this.startWidth + this.widthVariation), UnityEngine.Random.Range(this.endwidth - this.widthVariation, this.endwidth + this.widthVariation));
		RaycastHit raycastHit;
		// Only layers in laserCollisions can stop the ray.
		if (Physics.Raycast(base.transform.position, -base.transform.right, out raycastHit, BeamGrow.MaxBeamLength, this.laserCollisions.value))
		{
			// The hit point is converted to local space so it matches the local -X miss position
			// below and can serve as the effect's localPosition.
			this.beamImpactPoint = base.transform.InverseTransformPoint(raycastHit.point);
			this.collideEffect.Play();
		}
		else
		{
			// On a miss, the beam runs its full 250-unit length along local -X and the effect is
			// paused.
			this.beamImpactPoint = new Vector3(-BeamGrow.MaxBeamLength, 0f, 0f);
			this.collideEffect.Pause();
		}
		// The line end is pushed 0.5 units further along local -X, the beam's direction. The
		// effect is pushed 0.2 units.
		this.laserLine.SetPosition(1, this.beamImpactPoint + new Vector3(-0.5f, 0f, 0f));
		this.collideEffect.transform.localPosition = this.beamImpactPoint + new Vector3(-0.2f, 0f, 0f);
	}
}
