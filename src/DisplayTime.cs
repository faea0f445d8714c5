/*
 * Copies the race time from the player's CarInfo into three UI Text boxes every frame. Minutes and
 * seconds are padded to two digits and given their separators.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayTime : MonoBehaviour
{
    public GameObject MilliBox;
    public GameObject SecBox;
    public GameObject MinBox;
	public GameObject player;
    private int MinCount;
    private int SecCount;
    private float MilliCount;

    void Update()
    {
        MilliCount = player.GetComponent<CarInfo>().time_milli;
        SecCount = player.GetComponent<CarInfo>().time_sec;
        MinCount = player.GetComponent<CarInfo>().time_min;
		// The cast drops the fractional part, so 45.8 shows as 45.
		MilliBox.GetComponent<Text> ().text = "" + (int)MilliCount;

		// Values 0 to 9 get a leading zero, so 5 seconds shows as "05.".
		if (SecCount <= 9) {
			SecBox.GetComponent<Text> ().text = "0" + SecCount + ".";
		} else {
			SecBox.GetComponent<Text> ().text = "" + SecCount + ".";
		}
		if (MinCount <= 9) {
			MinBox.GetComponent<Text> ().text = "0" + MinCount + ":";
		} else {
			MinBox.GetComponent<Text> ().text = "" + MinCount + ":";
		}
    }
}
