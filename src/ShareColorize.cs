/*
 * Tints the renderers with one of four random palettes and gives the scenario the matching
 * background.
 */
using UnityEngine;

public class ShareColorize : MonoBehaviour
{
	public MeshRenderer[] rends;
	public Color[] colors;
	public Color[] backColors;
	public ShareScenario scenario;
	public void Prepare()
	{
		int idx = Random.Range (0, 4);
		for(int i=0; i<rends.Length; i++) {
			// colors holds four blocks of rends.Length entries; with 3 renderers and idx 2 it
			// reads 6, 7 and 8.
			rends[i].material.color = colors[rends.Length * idx + i];
		}
		scenario.backColor = backColors [idx];
	}
}
