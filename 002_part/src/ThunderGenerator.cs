/*
 * Draws a lightning bolt between two transforms. BoltGen repeatedly builds a jagged path by
 * midpoint displacement and hands the segments to GenerateBoltMesh, which rewrites the one shared
 * mesh as a ribbon of quads. BoltGen then starts FadeBolt to lower brightnessMod. Update draws the
 * mesh every frame at startPoint and passes brightnessMod to the material through a property
 * block. ExecuteInEditMode lets the same cycle run in the editor.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ThunderGenerator : MonoBehaviour
{
	
	public int generations = 5;
	public float maximumOffset = 2f;
	public float timeBetweenBolts = 0.5f;
	[Range(0,1)]
	public float forkChance = 0.1f;
	[Range(0,90)]
	public float forkAngle = 15f;
	public float startDelay;
	bool on = true;
	public Material material;
	public float segsize = 0.3f;
	public float brightnessMod = 1;

	public Transform startPoint;
	public Transform endPoint;

	private Mesh thunderMesh;

	void OnEnable() {
		// One mesh serves every enable, as BoltGen clears it for each bolt.
		if (!thunderMesh) thunderMesh = new Mesh();
		// Only a coroutine started by name can be stopped by name, so both calls use the string
		// form. Stopping first keeps a re-enable from running two loops.
		StopCoroutine ("BoltGen");
		StartCoroutine ("BoltGen");
	}

	void OnDisable() {
		StopCoroutine ("BoltGen");
	}

	public IEnumerator BoltGen() {
		yield return new WaitForSeconds (startDelay);
		// on is never cleared here, so the loop lasts until the coroutine is stopped.
		while (on) {
			// create segment list
			Segment[] segmentList = new Segment[1];
			// add one that spans from startPoint to endPoint
			segmentList[0] = new Segment(Vector3.zero, endPoint.position - startPoint.position, 1);

			// Positions are relative to startPoint, since the first segment starts at zero. Each
			// generation halves the offset, giving 2, 1, 0.5, 0.25 and 0.125 with the defaults.
			float offsetAmount = maximumOffset;
			for(int generation = 0; generation < generations; generation++) {
				// build the next generation
				var newGeneration = new Segment[Mathf.RoundToInt(Mathf.Pow(2, generation +1))];
				var segListSize = segmentList.Length;
				for(int i = 0, j = 0; i < segListSize; i++) {
					// split each segment of the previous generation randomly with -offset < offset < offset
					var segment = segmentList[i];
					var midPoint = (segment.end+segment.start) / 2;
					// Perpendicular works only in the XY plane, so the bolt bends within that
					// plane whatever the depth of its end points.
					var perpendicular = Perpendicular(Vector3.Normalize(segment.end-segment.start));
					perpendicular *= UnityEngine.Random.Range(-offsetAmount, offsetAmount);
					midPoint += perpendicular;

					// arrange each of the segments in a new list
					var firstSeg = new Segment(segment.start, midPoint, segment.brightness);
					newGeneration[j++] = firstSeg;
					var secondSeg = new Segment(midPoint, segment.end, segment.brightness);
					newGeneration[j++] = secondSeg;
				}
				// repeat until you have the right number of generations
				segmentList = newGeneration;
				offsetAmount /= 2;
			}


			GenerateBoltMesh(segmentList);
			
			yield return null;
			// The bolt stays at full brightness for one frame plus half the interval, and the fade
			// runs during the other half. With the default 0.5, a new bolt appears about every
			// half second.
			yield return new WaitForSeconds (timeBetweenBolts/2);
			
			StartCoroutine (FadeBolt ());

			yield return new WaitForSeconds (timeBetweenBolts/2);
		}
	}
	
	/// <summary>
	/// Each joint gets two vertices, one on each side of the path, at segsize times the segment's
	/// brightness. So 32 segments give 66 vertices and 64 triangles. The x component of each vertex
	/// normal carries the brightness rather than a direction, and v runs from 0 to 1 across the
	/// ribbon width.
	/// </summary>
	void GenerateBoltMesh(Segment[] segmentList) {
		var vertices = new List<Vector3>();
		var indices = new List<int>();
		var uvs = new List<Vector2>();
		var normals = new List<Vector3>();
		
		Vector3 point1, point2, pointA, pointB, pointC;
		Vector3 normalToNextSegment = Vector3.Normalize(Perpendicular(segmentList[0].end - segmentList[0].start));
		var n = new Vector3(segmentList[0].brightness, 0, 0);
		
		pointA = segmentList[0].start + normalToNextSegment * segsize * segmentList[0].brightness;
		vertices.Add(pointA);
		normals.Add(n);
		uvs.Add(new Vector2(.5f, 0));
		
		pointB = segmentList[0].start - normalToNextSegment * segsize * segmentList[0].brightness;
		vertices.Add(pointB);
		normals.Add(n);
		uvs.Add(new Vector2(.5f, 1));

		Segment seg1;
		for(int i = 0; i < segmentList.Length - 1; i++)
		{
			seg1 = segmentList[i];
			var normalToPrevSegment = Vector3.Normalize(Perpendicular(seg1.end - seg1.start));
			var seg2 = segmentList[i+1];
			// At an inner joint, the offset direction averages the perpendiculars of the two
			// segments that meet there, so the quads on either side share an edge without gaps.
			pointC = Vector3.Normalize((normalToPrevSegment + Vector3.Normalize(Perpendicular(seg2.end - seg2.start))) / 2);
			
			point1 = seg1.end + pointC * segsize * seg1.brightness;
			point2 = seg1.end - pointC * segsize * seg1.brightness;
			n = new Vector3(seg1.brightness, 0, 0);
			
			vertices.Add(point1);
			normals.Add(n);
			uvs.Add(new Vector2(.5f, 0));
			vertices.Add(point2);
			normals.Add(n);
			uvs.Add(new Vector2(.5f, 1));

			// Each quad joins the previous pair of side points to the new pair as two triangles.
			indices.Add(vertices.IndexOf(pointB));
			indices.Add(vertices.IndexOf(pointA));
			indices.Add(vertices.IndexOf(point1));
			
			indices.Add(vertices.IndexOf(point2));
			indices.Add(vertices.IndexOf(pointB));
			indices.Add(vertices.IndexOf(point1));
			
			normalToNextSegment = normalToPrevSegment;
			pointA = point1;
			pointB = point2;

		}

		// The last joint has no following segment, so its width uses that segment's own
		// perpendicular.
		seg1 = segmentList [segmentList.Length-1];

		pointC = Vector3.Normalize (Perpendicular (seg1.end - seg1.start));


		
		point1 = seg1.end + pointC * segsize * seg1.brightness;
		point2 = seg1.end - pointC * segsize * seg1.brightness;
		n = new Vector3(seg1.brightness, 0, 0);
		
		vertices.Add(point1);
		normals.Add(n);
		uvs.Add(new Vector2(.5f, 0));
		vertices.Add(point2);
		normals.Add(n);
		uvs.Add(new Vector2(.5f, 1));
		
		indices.Add(vertices.IndexOf(pointB));
		indices.Add(vertices.IndexOf(pointA));
		indices.Add(vertices.IndexOf(point1));
		
		indices.Add(vertices.IndexOf(point2));
		indices.Add(vertices.IndexOf(pointB));
		indices.Add(vertices.IndexOf(point1));
		
		// make it
		thunderMesh.Clear();
		thunderMesh.vertices = vertices.ToArray();
		thunderMesh.normals = normals.ToArray();
		thunderMesh.uv = uvs.ToArray();
		thunderMesh.triangles = indices.ToArray();
		thunderMesh.name = "Bolt";
	}

	/// <summary>
	/// The lerp runs over 0.65 seconds, but the loop stops after half of timeBetweenBolts. With the
	/// default 0.5, brightness ends near 1 - 0.25/0.65 ≈ 0.62 and then returns to 1.
	/// </summary>
	public IEnumerator FadeBolt() {
		float duration = 0.65f;
		float t = 0.0f;
		while (t < timeBetweenBolts / 2) {
			brightnessMod = Mathf.Lerp(1.0f, 0.0f, t / duration);

			yield return null;
			t += Time.deltaTime;
		}
		brightnessMod = 1.0f;

		yield return null;
	}
	
	void Update() {
		// The mesh exists only after OnEnable, and there is nowhere to draw before startPoint is set.
		if (!thunderMesh || !startPoint) return;

		// Graphics.DrawMesh draws for one frame only, so it must be queued on every Update. The
		// identity rotation keeps the mesh's XY offsets aligned with the world axes.
		var pb = new MaterialPropertyBlock();
		int _BrightnessModifierID = Shader.PropertyToID("_BrightnessModifier");
		pb.Clear ();
		pb.AddFloat(_BrightnessModifierID, brightnessMod);


		Graphics.DrawMesh(thunderMesh, startPoint.position, Quaternion.identity, material, 0, null, 0, pb);
	}
	
	Vector3 Perpendicular(Vector3 offset) {
		return new Vector3(offset.y, -offset.x, 0);
	}
	
	public void OnDrawGizmos() {
		// preview in editor
		if (!startPoint || !endPoint) return;
		// Marks both end points in the scene view.
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(startPoint.position, .05f);
		Gizmos.DrawSphere(endPoint.position, .05f);


	}

	/// <summary>
	/// One piece of the bolt path. Its brightness scales the ribbon width and reaches the shader
	/// through the vertex normals.
	/// </summary>
	private class Segment
	{
		public Vector3 start;
		public Vector3 end;
		public float brightness;
		public Segment(Vector3 start, Vector3 end, float brightness = 1f)
		{
			this.start = start;
			this.end = end;
			this.brightness = brightness;
		}
	}
}
