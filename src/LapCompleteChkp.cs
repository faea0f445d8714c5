/*
 * Asks the CarInfo two levels above ColliderBottom to count a lap.
 */
using UnityEngine;

public class LapCompleteChkp : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if(other.name == "ColliderBottom")
		{
			other.transform.parent.parent.GetComponent<CarInfo>().CompleteLap();

		}
	}
}
