/*
 * ChangeCam cycles to the next camera after a short delay, and holding BackView swaps the current
 * camera for the back camera.
 */
using UnityEngine;
using System.Collections;

public class CamMode : MonoBehaviour {

	public GameObject[] cams;
	public GameObject backcam;
	public int camno;
	public int oldcam;

	void Update () {
		if (Input.GetButtonDown ("ChangeCam")) {
			oldcam = camno;
			camno++;
			camno %= cams.Length;
			StartCoroutine (ModeChange ());
		}
		if (Input.GetButtonDown ("BackView"))
		{
			Back (cams [camno], backcam);
		}
		if (Input.GetButtonUp ("BackView"))
		{
			Back (backcam, cams [camno]);
		}
	}
	/// <summary>
	/// oldcam remembers which camera to switch off once the 0.1 second wait ends.
	/// </summary>
	IEnumerator ModeChange(){
		int old = oldcam;
		yield return new WaitForSeconds (0.1f);
		cams [old].SetActive (false);
		cams [camno].SetActive(true);
	}

	void Back(GameObject a,GameObject b)
	{
		a.SetActive (false);
		b.SetActive (true);
	}
}
