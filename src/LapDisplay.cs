/*
 * Shows the player's current lap against the lap target. The target is read once at Start from
 * StaticForAll, and the lap is polled from CarInfo each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class LapDisplay : MonoBehaviour
{
	public GameObject Player;
	int Lap;
	int Total;

	public void Start ()
	{
		Total = StaticForAll.LapTarget;
	}

	void Update ()
	{
		Lap = Player.GetComponent<CarInfo> ().CurrentLap;
		gameObject.GetComponent<TextMeshProUGUI> ().text = "Lap  " + Lap + " / " + Total;
	}

}
