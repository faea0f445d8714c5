/*
 * Resets the finish flag, shows the stored best time, then runs a countdown that flashes 3, 2 and
 * 1, each with a sound. At GO it enables player and AI control and CarInfo, and reveals the timer,
 * lap and rank displays. Finally it starts the music and deactivates its own object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class start_race : MonoBehaviour
{
	public GameObject countdown;
	public GameObject laptimer;
	public GameObject car;
	public GameObject LapDisplay;
	public GameObject RankDisplay;
	public GameObject[] aicars;
	public AudioSource getready;
	public AudioSource go;
	public int bestsec;
	public int bestmin;
	public float bestmilli;
	public GameObject bestmillibox;
	public GameObject bestsecbox;
	public GameObject bestminbox;
	public GameObject bgm;
	void Start ()
	{
		StaticForAll.RaceFinished = false;
		loadbest ();
		StartCoroutine (start_countdown ());
	}

	IEnumerator start_countdown ()
	{
		// GO appears 3.2 s after Start (0.5 s plus three 0.9 s waits), and this object is switched
		// off one second later.
		yield return new WaitForSeconds (0.5f);
		countdown.GetComponent<TextMeshProUGUI> ().text = "3";
		getready.Play ();
		countdown.SetActive (true);

		yield return new WaitForSeconds (0.9f);

		countdown.SetActive (false);
		countdown.GetComponent<TextMeshProUGUI> ().text = "2";
		getready.Play ();
		countdown.SetActive (true);
		yield return new WaitForSeconds (0.9f);
		countdown.SetActive (false);
		countdown.GetComponent<TextMeshProUGUI> ().text = "1";
		getready.Play ();
		countdown.SetActive (true);
		yield return new WaitForSeconds (0.9f);

		countdown.SetActive (false);
		countdown.GetComponent<TextMeshProUGUI> ().text = "GO";
		go.Play ();
		countdown.SetActive (true);
		car.GetComponent<CarController> ().enabled = true;
		car.GetComponent<CarInfo> ().enabled = true;

		foreach (GameObject aicar in aicars) {
			aicar.GetComponent<CarAIControl> ().enabled = true;
			aicar.GetComponent<CarInfo> ().enabled = true;
		}

		laptimer.SetActive (true);
		LapDisplay.SetActive (true);
		RankDisplay.SetActive (true);
		yield return new WaitForSeconds (1);
		countdown.SetActive (false);
		bgm.SetActive (true);
		// Deactivating this object stops its coroutines, so this has to stay the last step.
		this.gameObject.SetActive (false);
	}

	void loadbest ()
	{
		// Missing keys default to 0, so a first run shows a best of 00:00.0.
		bestmilli = PlayerPrefs.GetFloat ("milli_best", 0);
		bestsec = PlayerPrefs.GetInt ("sec_best", 0);
		bestmin = PlayerPrefs.GetInt ("min_best", 0);
		bestmillibox.GetComponent<Text> ().text = "" + (int)bestmilli;

		// Uses the same two-digit padding as the lap timer, so 7 becomes "07.".
		if (bestsec <= 9) {
			bestsecbox.GetComponent<Text> ().text = "0" + bestsec + ".";
		} else {
			bestsecbox.GetComponent<Text> ().text = "" + bestsec + ".";
		}
		if (bestmin <= 9) {
			bestminbox.GetComponent<Text> ().text = "0" + bestmin + ":";
		} else {
			bestminbox.GetComponent<Text> ().text = "" + bestmin + ":";
		}
	}

}
