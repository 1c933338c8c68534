/*
 * UI mesh effect that flattens each glyph quad into a horizontal bar through its row's middle,
 * drawing a strike line. A first pass splits quads into rows and records each row's highest top
 * and bottom edges. A second pass widens every quad by offsetX on each side and gives it a band
 * 2*scale tall, centred between those heights.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StrikeText : BaseMeshEffect
{
	public float scale = 5;
	public float offsetX = 1;
	public override void ModifyMesh (Mesh mesh)
	{
	}
	
	public override void ModifyMesh (VertexHelper vh)
	{
		List<Vector3> top = new List<Vector3> ();
		// Per row, x holds the highest bottom-vertex y and y the highest top-vertex y.
		top.Add (Vector3.one * float.MinValue);
		int topIdx = 0;
		int[] topMap = new int[vh.currentVertCount];
		
		float prevX = 0;
		for (int i=0; i<vh.currentVertCount; i++) {
			// Quads of four are assumed: vertices 0 and 1 on top, 2 and 3 at the bottom, 1 and 2
			// on the right.
			int vert = i % 4;
			bool isDown = vert > 1;
			
			UIVertex vertex = new UIVertex ();
			vh.PopulateUIVertex (ref vertex, /*index*/i);
			
			if (i == 0) {
				prevX = vertex.position.x;
			}
			
			// A jump from positive to negative x at the start of a quad is taken as a new row,
			// which gets its own top entry.
			if (vert == 0 && vertex.position.x < 0 && prevX > 0) {
				top.Add (Vector3.one * float.MinValue);
				top [top.Count - 1] = new Vector3 (top [top.Count - 1].x, top [top.Count - 1].y, 0);
				topIdx++;
			}
			prevX = vertex.position.x;
			
			topMap [i] = topIdx;
			if (isDown) {
				if (top [topIdx].x < vertex.position.y) {
					top [topIdx] = new Vector3 (vertex.position.y, top [topIdx].y, topIdx);
				}
			}
			if (!isDown) {
				if (top [topIdx].y < vertex.position.y) {
					top [topIdx] = new Vector3 (top [topIdx].x, vertex.position.y, topIdx);
				}
			}
		}
		for (int i=0; i<vh.currentVertCount; i++) {
			int vert = i % 4;
			bool isDown = vert > 1;
			bool isRight = vert == 1 || vert == 2;
			
			UIVertex vertex = new UIVertex ();
			
			vh.PopulateUIVertex (ref vertex, /*index*/i);
			vertex.position.x += isRight ? offsetX : -offsetX;
			// With row maxima of -10 (bottom) and 10 (top) and scale 5, top vertices go to 5 and
			// bottom ones to -5.
			vertex.position.y = scale * (isDown ? -1 : 1) + (top [topMap [i]].x + top [topMap [i]].y) * 0.5f;
			vh.SetUIVertex (vertex, i);
		}
	}
	public void ModifyVertices (List<UIVertex> verts)
	{
	}
}
