/*
 * Keeps this object above the car at a fixed height of 232, turning with the car's heading.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour
{
	public GameObject car;

	void Update ()
	{
		Vector3 tmp = car.transform.position;
		tmp.y = 232f;
		transform.position = tmp;
		// A pitch of 90 faces straight down, and copying only the car's yaw rotates the view with
		// the car.
		transform.eulerAngles = new Vector3 (90f, car.transform.eulerAngles.y, 0);
	}
}
