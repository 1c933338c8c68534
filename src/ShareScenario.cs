using UnityEngine;

public class ShareScenario : MonoBehaviour {
	/// <summary>
	/// Background colour of the picture that is shared.
	/// </summary>
	public Color backColor;
}
