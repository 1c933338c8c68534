/*
 * Drives the components as the engine would: fields are set directly, Update runs through
 * SendMessage with Time.deltaTime chosen by the test, and results are read back from transforms,
 * materials and mesh vertices. The StrikeText tests build glyph quads with Glyphs and check every
 * vertex's new position. The WindzoneChispas test narrows the static play area and restores it in
 * finally, because other tests and the example read the same static.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void ShareColorizeUsesOnePaletteForRenderersAndBackground()
	{
		ShareColorize share = new ShareColorize();
		share.rends = new MeshRenderer[] { new MeshRenderer(), new MeshRenderer() };
		share.colors = new Color[8];
		for (int i = 0; i < 8; i++) {
			// Each palette entry carries its own index in r, and each background its index in g,
			// so the chosen background reveals which pair the renderers must hold.
			share.colors[i] = new Color(i, 0, 0);
		}
		share.backColors = new Color[] { new Color(0, 0, 0), new Color(0, 1, 0), new Color(0, 2, 0), new Color(0, 3, 0) };
		share.scenario = new ShareScenario();

		share.Prepare();
		// Background idx must go with colors 2*idx and 2*idx+1; e.g. idx 3 means colors 6 and 7.
		int idx = (int)share.scenario.backColor.g;
		Assert.Equal(share.colors[2 * idx], share.rends[0].material.color);
		Assert.Equal(share.colors[2 * idx + 1], share.rends[1].material.color);
	}

	/// <summary>Glyph quads as a Text lays them: upper left, upper right, lower right, lower left.</summary>
	static VertexHelper Glyphs(params float[][] glyphs)
	{
		VertexHelper vh = new VertexHelper();
		foreach (float[] g in glyphs) {
			// g is {left, right, lower, upper}; vertices go upper left, upper right, lower right,
			// lower left, so i % 4 > 1 picks the lower corners.
			vh.AddVert(new UIVertex { position = new Vector3(g[0], g[3], 0) });
			vh.AddVert(new UIVertex { position = new Vector3(g[1], g[3], 0) });
			vh.AddVert(new UIVertex { position = new Vector3(g[1], g[2], 0) });
			vh.AddVert(new UIVertex { position = new Vector3(g[0], g[2], 0) });
		}
		return vh;
	}

	static Vector3 Position(VertexHelper vh, int i)
	{
		UIVertex vertex = new UIVertex();
		vh.PopulateUIVertex(ref vertex, i);
		return vertex.position;
	}

	[Fact]
	public void StrikeTextTurnsGlyphsIntoBand()
	{
		VertexHelper vh = Glyphs(new float[] { -12, -2, 0, 12 }, new float[] { 2, 12, 2, 8 });
		new StrikeText().ModifyMesh(vh);

		// The row's highest lower y is 2 and its highest upper y 12: the band is 7 +- scale.
		float[] xs = { -13, -1, -1, -13, 1, 13, 13, 1 };
		// Each glyph is also widened by 1 on both sides: -12..-2 becomes -13..-1, and 2..12
		// becomes 1..13.
		for (int i = 0; i < 8; i++) {
			Assert.Equal(new Vector3(xs[i], i % 4 > 1 ? 2 : 12, 0), Position(vh, i));
		}
	}

	[Fact]
	public void StrikeTextGivesEachRowItsOwnBand()
	{
		VertexHelper vh = Glyphs(new float[] { -12, -2, 0, 12 }, new float[] { 2, 12, 0, 8 }, new float[] { -12, -2, -30, -18 });
		new StrikeText().ModifyMesh(vh);

		// The first two glyphs form one row: highest lower 0, highest upper 12, middle 6, band 11
		// to 1. The third lies lower and gets its own: middle -24, band -19 to -29.
		Assert.Equal(11, Position(vh, 4).y);
		Assert.Equal(1, Position(vh, 7).y);
		Assert.Equal(-19, Position(vh, 8).y);
		Assert.Equal(-29, Position(vh, 11).y);
	}

	[Fact]
	public void StrikeTextKeepsCentredGlyphInOneRow()
	{
		// A glyph straddling x 0 keeps a single row: band 0 to 10, widened to -6..6.
		VertexHelper vh = Glyphs(new float[] { -5, 5, 0, 10 });
		new StrikeText().ModifyMesh(vh);

		float[] xs = { -6, 6, 6, -6 };
		for (int i = 0; i < 4; i++) {
			Assert.Equal(new Vector3(xs[i], i % 4 > 1 ? 0 : 10, 0), Position(vh, i));
		}
	}

	[Fact]
	public void WindTurnerMirrorsThenWaitsThreeToTenSeconds()
	{
		WindTurner turner = new WindTurner();
		turner.transform.localRotation = Quaternion.Euler(new Vector3(0, 30, 0));
		// In 0.5 s steps the first Update mirrors y 30 to 330, that is -30 read in 0..360; the
		// loop then counts time until y changes, stopping at 20 s. The 10.5 bound allows one step
		// of overshoot.
		Time.deltaTime = 0.5f;

		turner.SendMessage("Update");
		Assert.Equal(330, turner.transform.localRotation.eulerAngles.y);
		float waited = 0;
		while (turner.transform.localRotation.eulerAngles.y == 330 && waited < 20) {
			turner.SendMessage("Update");
			waited += Time.deltaTime;
		}
		Assert.InRange(waited, 3, 10.5f);
		Assert.Equal(30, turner.transform.localRotation.eulerAngles.y, 3);
	}

	[Fact]
	public void WindzoneChispasDriftsInsidePlayArea()
	{
		// With limitX 0 the allowed x range has no width, so x must stay exactly 0 each frame
		// while y still moves.
		Scenario.limitX = 0;
		try {
			WindzoneChispas spark = new WindzoneChispas();
			Time.deltaTime = 0.05f;
			float travelled = 0;
			for (int frame = 0; frame < 200; frame++) {
				Vector3 before = spark.transform.position;
				spark.SendMessage("Update");
				Assert.Equal(0, spark.transform.position.x);
				travelled += Math.Abs(spark.transform.position.y - before.y);
			}
			Assert.True(travelled > 0);
		} finally {
			Scenario.limitX = 3f;
		}
	}
}
