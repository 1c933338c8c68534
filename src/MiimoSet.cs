/*
 * Component whose only content is a public sprite array.
 */
using UnityEngine;

public class MiimoSet : MonoBehaviour {
	public Sprite[] tex;
}
