/*
 * Shows the player's rank from CarInfo, refreshed every frame, against the racer count read once
 * at Start from StaticForAll.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class RankDisplay : MonoBehaviour
{
	public GameObject Player;
	int Pos;
	int Total;

	public void Start ()
	{
		Total = StaticForAll.RacerNum;
	}

	void Update ()
	{
		Pos = Player.GetComponent<CarInfo> ().rank;
		gameObject.GetComponent<TextMeshProUGUI> ().text = "" + Pos + " / " + Total;
	}
}
