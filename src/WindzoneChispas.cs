/*
 * Drifts the object toward random points within the scenario's horizontal limits, easing its
 * velocity toward the offset to the target.
 */
using UnityEngine;

public class WindzoneChispas : MonoBehaviour
{
	float time;
	Vector3 target;
	Vector3 force = Vector3.zero;
	void Update ()
	{
		time -= Time.deltaTime;
		if (time < 0) {
			// A negative draw, about a third of them, picks a new target on the next frame.
			time = Random.Range (-3f, 6f);
			target = new Vector3 (Random.Range (-Scenario.limitX, Scenario.limitX), Random.Range (-3f, 5f), 0);
		}
		force = Vector3.Lerp (force, target - transform.position, Time.deltaTime / 2f);
		transform.position += force * Time.deltaTime;
	}
}
