/*
 * Holds static race settings and a finish flag, which the race scripts read without needing an
 * instance.
 */
using UnityEngine;

public class StaticForAll : MonoBehaviour
{
	public static int LapTarget = 1;
	public static bool RaceFinished;
	public static int RacerNum = 2;

}
