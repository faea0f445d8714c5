/*
 * Tracks one car's laps, checkpoints and race clock. Checkpoint triggers call PassedChkp, and the
 * finish trigger calls CompleteLap, which counts a lap only after the other checkpoints were
 * passed. For the Player-tagged car, it compares positions one second apart to detect heading away
 * from the next checkpoint. It then shows the wrong-way message and ends the race after the last
 * lap.
 */
using UnityEngine;
using System.Collections;

public class CarInfo : MonoBehaviour {

    public GameObject[] chkps;
	public GameObject EndRace;
	public GameObject wrongwayMessage;

    public int CurrentLap;
    public int ChkpCovered;
	public int rank;

    int TotalChkp;
    int TotalLap;

    public int time_sec;
    public int time_min;
	public float time_milli;

    bool Reverse;
	bool Revchecking;

	Vector3 PrePos;
	Vector3 NextPos;


    // Use this for initialization
    void Start () {

        CurrentLap = 1;
        ChkpCovered = 0;
		 time_min = time_sec = 0;
		time_milli = 0;
        Reverse = false;
        Revchecking = false;

        TotalChkp = chkps.Length;
        TotalLap = StaticForAll.LapTarget;

    }

	void Update()
	{
		calculate ();

		if (this.gameObject.tag == "Player")
		{
			if (!Revchecking)
				IsReverse ();

			//when current lap is greater than the target lap
			//end the race entirely
			if (CurrentLap == TotalLap+1) 
			{
				EndRace.SetActive (true);
				StaticForAll.RaceFinished = true;				

				this.enabled = false;
			}


			//show the message "opposite way" when driving the wrong way
			if (Reverse)
				wrongwayMessage.SetActive (true);
			else
				wrongwayMessage.SetActive (false);

		}
		//any other car stops its clock after its last lap
		else if (CurrentLap == TotalLap+1)
			this.enabled = false;
	}

    public void PassedChkp()
    {
        if (!Reverse)
            ChkpCovered += 1;
    }

    public void CompleteLap()
    {
        // The count must match exactly: with 5 entries in chkps, ChkpCovered must be 4. Passes
        // made while reversing were never counted.
        if (ChkpCovered == TotalChkp - 1)
        {
            CurrentLap += 1;
            ChkpCovered = 0;

        }
    }

	void IsReverse()
	{
		PrePos = this.transform.position;
		Revchecking = true;

		StartCoroutine (GetNextPos ());
	}

	IEnumerator GetNextPos()
	{
		// Only one sample runs at a time, because Revchecking blocks new ones until this one ends.
		yield return new WaitForSeconds (1.0f);

		NextPos = transform.position;

		// The car counts as reversing if it is farther from the next checkpoint after one second
		// than before.
		if(Vector3.Distance(PrePos, chkps[(ChkpCovered+1)%TotalChkp].transform.position) <
			Vector3.Distance(NextPos, chkps[(ChkpCovered+1)%TotalChkp].transform.position)){
			Reverse = true;
		}	
		else
			Reverse = false;

		Revchecking = false;
	}

	//calculation timer code
	void calculate()
	{
		//calculate the millisec
		//after that calculate sec and min
		time_milli += Time.deltaTime * 10;
		// time_milli counts tenths of a second. Reaching 10 adds one second and resets to zero,
		// which discards any remainder.
		if (time_milli >= 10.0f) 
		{
			time_sec++;
			time_milli = 0;
		}
		if (time_sec >= 60) 
		{
			time_min++;
			time_sec = 0;
		}
	}
}
