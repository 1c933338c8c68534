using UnityEngine;

public class Scenario : MonoBehaviour {
	/// <summary>
	/// Half the width of the play area, in world units.
	/// </summary>
	public static float limitX = 3f;
}
