/*
 * Reports a checkpoint pass to the CarInfo two levels above ColliderBottom.
 */
using UnityEngine;

public class checkpoint : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if(other.name == "ColliderBottom")
		{
			other.transform.parent.parent.GetComponent<CarInfo>().PassedChkp();

		}
	}
}
