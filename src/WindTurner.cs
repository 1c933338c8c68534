/*
 * Mirrors the object's local y rotation at random 3 to 10 second gaps, starting on the first
 * frame.
 */
using UnityEngine;

public class WindTurner : MonoBehaviour
{
	float time;
	// Update is called once per frame
	void Update ()
	{
		time -= Time.deltaTime;
		if (time < 0) {
			time = Random.Range (3f, 10f);
			
			Vector3 rot = transform.localRotation.eulerAngles;
			// A y of 30 becomes -30, read back as 330, and the next flip returns it to 30.
			rot.y *= -1;
			transform.localRotation = Quaternion.Euler (rot);
		}
	}
}
