/*
 * Draws a flickering electric loop through a list of point objects and keeps an edge collider on
 * that loop. reformLineNet must run before the first Update, since it caches the LineRenderer and
 * EdgeCollider2D and sets the sorting. Update redraws the jagged line every third frame but
 * rewrites the collider from the plain point positions every frame.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(LineRenderer))]
public class SparkLaserNet : GoldenWallBrick {

	public List<GameObject> points;
	private LineRenderer lineR;
	private EdgeCollider2D edgeCollider;

	void Start()
	{
		// With no battle manager in the scene, the net's audio is muted.
		GameObject go = GameObject.Find("_Battle GM");  // for main menu production case;
		if (go == null) {
			audio.mute = true;
		}
	}
	
	public void reformLineNet(string sortingLayerName, int layerOrder)
	{
		lineR = GetComponent<LineRenderer>();
		lineR.renderer.sortingLayerName = sortingLayerName;
		lineR.renderer.sortingOrder = layerOrder;
		edgeCollider = GetComponent<EdgeCollider2D>();
	}

	private int frameCounter;
	void Update()
	{
		frameCounter++;

		if ( (points != null) && frameCounter%3 == 0 && points.Count > 0 ) {
			//draw points
			List<Vector2> electricVertices = new List<Vector2>();
			electricVertices.Add(points[0].transform.position);
			for (int i = 0; i < points.Count - 1; i++) {
				List<Vector2> ves = makeElectricLinePoints(points[i].transform.position, points[i+1].transform.position);
				electricVertices.AddRange(ves);
			}

			// The closing segment runs from the last point back to the first to form a loop. Only
			// points[0] is placed exactly; every later vertex carries jitter.
			List<Vector2> vesFinal = makeElectricLinePoints(points[points.Count - 1].transform.position, points[0].transform.position);
			electricVertices.AddRange(vesFinal);

			lineR.SetVertexCount(electricVertices.Count);
			for (int i = 0; i < electricVertices.Count; i++) {
				lineR.SetPosition(i, electricVertices[i]);
			}
		}


		// One extra slot repeats the first vertex to close the collider, and on the right side x
		// is mirrored.
		Vector2[] edgeVertices = new Vector2[points.Count + 1];
		for (int i = 0; i < points.Count; i++) {
			edgeVertices[i] = points[i].transform.position;
			if ( !playerSide ) {
				edgeVertices[i].x = -edgeVertices[i].x;
			}
		}
		edgeVertices[edgeVertices.Length - 1] = edgeVertices[0];
		edgeCollider.points = edgeVertices;
	}

	private List<Vector2> makeElectricLinePoints(Vector2 startPos, Vector2 endPos)
	{
		float dis = (endPos - startPos).magnitude;
		// A point to itself (a lone spark man closing its loop) has no steps: only the end point.
		if (dis == 0) {
			return new List<Vector2> { endPos };
		}

		// Steps are fractions of the segment, so each one spans 0.244 to 0.9 world units. A 2-unit
		// segment uses fractions of 0.122 to 0.45, giving 3 to 9 points. The last step is clamped
		// to 1, so the end point is always included, shifted by up to 0.2 on each axis.
		float minSeg = 0.244f/dis;
		float maxSeg = 0.9f/dis;
		float minPerp = -0.2f;
		float maxPerp = 0.2f;
		
		List<Vector2> electricPoints = new List<Vector2>();
		float i = 0.0f;

		while (i < 1) {
			
			float seg = Random.Range(minSeg, maxSeg);
			i += seg;
			if (i > 1) {
				i = 1;
			}

			Vector2 midPos = Vector2.Lerp(startPos, endPos, i);
			midPos.x += Random.Range(minPerp, maxPerp);
			midPos.y += Random.Range(minPerp, maxPerp);

			electricPoints.Add(midPos);
		}

		return electricPoints;
	}
	
}
