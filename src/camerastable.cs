/*
 * Keeps the camera level, following only the car's yaw, and spins it after the race finishes.
 */
using UnityEngine;

public class camerastable : MonoBehaviour {

	public GameObject car;

	// Update is called once per frame
	void Update ()
	{
		if (StaticForAll.RaceFinished)
		{
			transform.Rotate(Vector3.up*50f*Time.deltaTime);
		}
		else
		transform.eulerAngles = new Vector3 (0, car  .transform.eulerAngles.y, 0);
	}
}
