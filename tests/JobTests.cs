/*
 * One test for each job of the game, played through the example's scenes as typed into the host,
 * then the rules that the jobs rest on.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;
using ProBuilder2.Common;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Every test runs against the same static Game, SceneManager, PlayerPrefs and Input, so tests run
/// one at a time and each starts by loading a scene.
/// </summary>
public class JobTests
{
	// Plays the commands as typed into the host and returns what the player then sees.
	static string Play (params string[] commands)
	{
		foreach (string c in commands)
			Game.Command (c);
		return Game.Show ();
	}

	// Sets the laps on the menu and plays the race to just past GO.
	static string Race (int laps)
	{
		// "drive 0" clears any speed left from an earlier test, and "run 3.5" (175 frames) plays
		// past the countdown.
		return Play ("drive 0", "load 0", "click onsliderchange " + laps, "click play", "run 3.5");
	}

	static GameObject Named (string name)
	{
		// Throws when no object has that name.
		return SceneManager.objects.First (o => o.name == name);
	}

	// Plays frame by frame, for 30 seconds at most.
	static void RunUntil (Func<bool> done)
	{
		// 1500 frames of 0.02 seconds make 30 seconds.
		for (int i = 0; i < 1500 && !done (); i++)
			Play ("run 0.02");
	}

	static CarInfo Player { get { return Named ("Player").GetComponent<CarInfo> (); } }

	static void SaveBest (int min, int sec, float milli)
	{
		// PlayerPrefs lives in memory for the whole run, so a saved best time carries over into
		// later tests.
		PlayerPrefs.SetInt ("min_best", min);
		PlayerPrefs.SetInt ("sec_best", sec);
		PlayerPrefs.SetFloat ("milli_best", milli);
	}

	[Fact]
	public void LapSliderSetsTheLapTarget ()
	{
		// The slider panel starts inactive, so the lap count is hidden.
		Assert.DoesNotContain ("LapCount", Play ("load 0"));
		Assert.Contains ("LapCount: 1", Play ("click LoadSlider"));
		Assert.Contains ("LapCount: 2.7", Play ("click onsliderchange 2.7"));
		// The text shows the slider's raw 2.7, while the lap target holds 2.
		Assert.Equal (2, StaticForAll.LapTarget);
		Assert.DoesNotContain ("LapCount", Play ("click LoadSlider"));
		// A second LoadSlider shows the panel again.
		Assert.Contains ("LapCount", Play ("click LoadSlider"));
		Assert.DoesNotContain ("LapCount", Play ("click done"));
	}

	[Fact]
	public void PlayLoadsTheRaceAndExitQuits ()
	{
		// BestMin exists only in the race scene, so seeing it shows that play loaded scene 1.
		Assert.Contains ("BestMin", Play ("load 0", "click play"));
		Assert.False (Application.quitRequested);
		Play ("load 0", "click exit");
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void RaceStartsWithTheCountdown ()
	{
		SaveBest (1, 5, 3);
		// Checks that the saved best is shown padded, with "01:" and "05.".
		Assert.Contains ("BestMin: 01:\nBestSec: 05.\nBestMilli: 3\n", Play ("load 1"));
		string shown = Play ("run 0.9");
		Assert.Contains ("Countdown: 3", shown);
		Assert.Contains ("GetReady sound", shown);
		Assert.Contains ("Countdown: 2", Play ("run 0.9"));
		Assert.Contains ("Countdown: 1", Play ("run 0.9"));
		Assert.False (Game.Find<CarController> ().enabled);
		shown = Play ("run 1");
		// "Lap  1" is written with two spaces, as the display prints it.
		foreach (string seen in new[] { "Countdown: GO", "Go sound", "ClockMin: 00:", "LapDisplay: Lap  1", "RankDisplay: " })
			Assert.Contains (seen, shown);
		Assert.True (Game.Find<CarController> ().enabled && Game.Find<CarAIControl> ().enabled);
		Assert.All (SceneManager.objects.Select (o => o.GetComponent<CarInfo> ()).Where (c => c != null), c => Assert.True (c.enabled));
		shown = Play ("run 1");
		Assert.DoesNotContain ("Countdown", shown);
		Assert.Contains ("Music sound", shown);
		Assert.False (Named ("StartRace").activeInHierarchy);
	}

	[Fact]
	public void LapCountsOnlyAfterEveryCheckpoint ()
	{
		Race (2);
		// Over the finish backwards and forwards again, with no checkpoint passed.
		Assert.Contains ("LapDisplay: Lap  1 / 2\n", Play ("drive -40", "run 0.2", "drive 40", "run 0.4"));
		// 375 more frames add 300, reaching about 311.5, past one lap of about 293.9.
		Assert.Contains ("LapDisplay: Lap  2 / 2\n", Play ("run 7.5"));
	}

	[Fact]
	public void ClockShowsMinutesSecondsAndTenthsPaddedBelowTen ()
	{
		Race (1);
		Assert.Matches ("ClockMin: 00:\nClockSec: 01.\nClockMilli: [3-7][.0-9]*\n", Play ("run 1.2"));
		Assert.Contains ("ClockSec: 12.\n", Play ("run 11.4"));
		Assert.Matches ("ClockMin: 01:\nClockSec: 0[0-9].\n", Play ("run 49"));
	}

	[Fact]
	public void WrongWayShowsAndStopsCounting ()
	{
		Race (1);
		// The 62 frames back take along to about -46.1, heading toward checkpoint 4 at about
		// -58.8.
		Assert.Contains ("WrongWay", Play ("drive -40", "run 1.2"));
		// Past checkpoint 4 the wrong way.
		Play ("run 0.6");
		Assert.Equal (0, Player.ChkpCovered);
		// Driving forward again hides the message.
		Assert.DoesNotContain ("WrongWay", Play ("drive 40", "run 2.5"));
	}

	[Fact]
	public void CarsRankByLapThenNearness ()
	{
		// The AI car starts behind but moves first.
		Assert.Contains ("RankDisplay: 2 / 2", Race (2));
		// The player's 0.8 a frame outpaces the AI car's 0.6.
		Assert.Contains ("RankDisplay: 1 / 2", Play ("drive 40", "run 1"));
		// On lap 2, behind the AI car's checkpoints, the player is still first.
		string shown = Play ("run 7.2");
		Assert.Contains ("Lap  2 / 2", shown);
		Assert.True (Named ("AICar").GetComponent<CarInfo> ().ChkpCovered > Player.ChkpCovered);
		Assert.Contains ("RankDisplay: 1 / 2", shown);
		// With the player stopped, the AI car moves ahead.
		Assert.Contains ("RankDisplay: 2 / 2", Play ("drive 0", "run 3"));
		// The AI car on lap 3 stays first while still behind on the track.
		Assert.Contains ("RankDisplay: 2 / 2", Play ("run 8.8"));
		Assert.Equal (3, Named ("AICar").GetComponent<CarInfo> ().CurrentLap);
	}

	// Wins a one-lap race with that best time saved.
	static string Win (int min, int sec, float milli)
	{
		SaveBest (min, sec, milli);
		Race (1);
		// The 401 frames at 0.8 cover about 321 units, more than one lap.
		return Play ("drive 40", "run 8");
	}

	[Fact]
	public void RaceEndStopsAllAndSavesTheBestTime ()
	{
		// A best time of 99:99 is beaten by any finish, so this one is always saved.
		string shown = Win (99, 99, 9.9f);
		Assert.DoesNotContain ("Clock", shown);
		Assert.DoesNotContain ("LapDisplay", shown);
		Assert.Contains ("Position", shown);
		Assert.False (Game.Find<CarController> ().enabled || Game.Find<CarAIControl> ().enabled);
		CarInfo player = Player;
		Assert.Equal ((player.time_min, player.time_sec, player.time_milli), (PlayerPrefs.GetInt ("min_best", 0), PlayerPrefs.GetInt ("sec_best", 0), PlayerPrefs.GetFloat ("milli_best", 0)));
		float turned = Named ("ChaseCam").transform.eulerAngles.y, milli = player.time_milli, other = Named ("AICar").GetComponent<CarInfo> ().time_milli;
		Play ("run 1");
		// After the finish the chase camera turns about 50 degrees in one second.
		Assert.Equal ((turned + 50f) % 360f, Named ("ChaseCam").transform.eulerAngles.y, 0.5f);
		// Both cars' times stay fixed once the race is over.
		Assert.Equal ((milli, other), (player.time_milli, Named ("AICar").GetComponent<CarInfo> ().time_milli));
	}

	[Fact]
	public void BestTimeIsSavedOnlyWhenBeaten ()
	{
		Win (99, 99, 9.9f);
		CarInfo t = Player;
		// A best that is 0.1 slower in the third part is beaten, so the stored value stays the
		// player's time.
		Win (t.time_min, t.time_sec, t.time_milli + 0.1f);
		Assert.Equal (t.time_milli, PlayerPrefs.GetFloat ("milli_best", 0));
		// A best that is 0.1 faster is not beaten and stays saved.
		Win (t.time_min, t.time_sec, t.time_milli - 0.1f);
		Assert.Equal (t.time_milli - 0.1f, PlayerPrefs.GetFloat ("milli_best", 0));
		// One second less in the best wins even with a larger third part.
		Win (t.time_min, t.time_sec - 1, 9.9f);
		Assert.Equal (9.9f, PlayerPrefs.GetFloat ("milli_best", 0));
		// One minute more in the best is beaten by the player's time, so the seconds become the
		// player's.
		Win (t.time_min + 1, 0, 0);
		Assert.Equal (t.time_sec, PlayerPrefs.GetInt ("sec_best", 0));
	}

	// A car's time as the results give it.
	static string Shown (CarInfo c)
	{
		// Rounds the third part to two decimals; for example, 3.456 shows as 3.46.
		return c.time_min + ":" + c.time_sec + ":" + MathF.Round (c.time_milli * 100) / 100;
	}

	[Fact]
	public void ResultsShowThePlaceAndTimes ()
	{
		string shown = Win (99, 99, 9.9f);
		CarInfo p = Player;
		// The AI car has not finished, so its time shows as dashes.
		Assert.Contains ("Position: You Finished\n    FIRST\nResult1: You - " + Shown (p) + "\nResult2: Ronin --:--:---\n", shown);
		Race (1);
		CarInfo o = Named ("AICar").GetComponent<CarInfo> ();
		// At 0.4 a frame the player is slower than the AI car.
		Play ("drive 20");
		// The AI car's clock stops at its own finish.
		RunUntil (() => o.CurrentLap == 2);
		string first = Shown (o);
		// Within these 300 frames the player also finishes, in second place.
		shown = Play ("run 6");
		p = Player;
		Assert.Contains ("SECOND\nResult1: Ronin - " + first + "\nResult2: You - " + Shown (p) + "\n", shown);
	}

	[Fact]
	public void AIPathMovesToTheNextMarkerAndWraps ()
	{
		Race (1);
		EnemyPathTracker path = Game.Find<EnemyPathTracker> ();
		// With tar at 1, the tracker starts on Checkpoint1.
		Assert.Equal (Named ("Checkpoint1").transform.position, path.transform.position);
		RunUntil (() => path.tar == 2);
		// Right after the tracker moves, its collider is disabled.
		Assert.False (path.GetComponent<BoxCollider> ().enabled);
		Assert.Equal (Named ("Checkpoint2").transform.position, path.transform.position);
		Play ("run 0.4");
		Assert.False (path.GetComponent<BoxCollider> ().enabled);
		Play ("run 0.2");
		// The collider comes back between 0.4 and 0.6 seconds later, and tar has not moved on
		// meanwhile.
		Assert.True (path.GetComponent<BoxCollider> ().enabled);
		Assert.Equal (2, path.tar);
		RunUntil (() => path.tar == 4);
		Assert.Equal (4, path.tar);
		RunUntil (() => path.tar != 4);
		// After marker 4 the tracker wraps round to the finish, index 0.
		Assert.Equal (Named ("Finish").transform.position, path.transform.position);
	}

	[Fact]
	public void CamerasSwitchAndFollowTheCar ()
	{
		Race (1);
		string shown = Play ("drive 40", "run 1", "press ChangeCam");
		Transform car = Named ("Player").transform;
		// The chase camera stays at the origin and only copies the car's heading.
		Assert.Contains ("ChaseCam camera at (0.0, 0.0, 0.0) turned " + new Vector3 (0, car.eulerAngles.y, 0), shown);
		// The minimap camera sits 232 up over the car, looking straight down with the car's
		// heading.
		Assert.Contains ("MiniMapCam camera at " + new Vector3 (car.position.x, 232, car.position.z) + " turned " + new Vector3 (90, car.eulerAngles.y, 0), shown);
		shown = Play ("run 0.1");
		Assert.Contains ("TopCam", shown);
		Assert.DoesNotContain ("ChaseCam", shown);
		// Holding BackView shows BackCam in place of the current camera.
		shown = Play ("press BackView");
		Assert.Contains ("BackCam", shown);
		Assert.DoesNotContain ("TopCam", shown);
		// Releasing it brings back the camera chosen before.
		Assert.Contains ("TopCam", Play ("release BackView"));
		shown = Play ("press ChangeCam", "run 0.1");
		Assert.Contains ("ChaseCam", shown);
		Assert.DoesNotContain ("TopCam", shown);
	}

	[Fact]
	public void BackLoadsTheMenuForTheNextRace ()
	{
		Win (99, 99, 9.9f);
		// Back asks for the menu, and the following frame loads it.
		Play ("press Back", "run 0.02");
		Assert.NotNull (Game.Find<menu> ());
		// The chase camera follows the car again, no longer turning round it.
		Play ("click play", "run 3.5", "drive 40", "run 1");
		// In a new race the chase camera matches the car's heading again.
		Assert.Equal (Named ("Player").transform.eulerAngles, Named ("ChaseCam").transform.eulerAngles);
	}

	[Fact]
	public void NearestFaceIsTheOnlyBlueOne ()
	{
		Play ("load 3");
		for (int i = 0; i < 2; i++)
		{
			Play ("run 2");
			pb_Object plane = Game.Find<pb_Object> ();
			// A face counts as blue only when every one of its vertices is blue.
			pb_Face[] blue = plane.faces.Where (f => f.distinctIndices.All (k => plane.colors[k].Equals (Color.blue))).ToArray ();
			Assert.Single (blue);
			Assert.All (plane.faces.Except (blue).SelectMany (f => f.distinctIndices), k => Assert.Equal (Color.white, plane.colors[k]));
			// The sphere stands over the blue face's square.
			Vector3 sphere = Game.Find<HighlightNearestFace> ().transform.position;
			Vector3 centre = blue[0].distinctIndices.Select (k => plane.vertices[k]).Aggregate ((a, b) => a + b) * 0.25f + plane.transform.position;
			// The allowance is half of a 50/26 square plus 0.001, measured on x and z only.
			Assert.InRange (Math.Max (Math.Abs (centre.x - sphere.x), Math.Abs (centre.z - sphere.z)), 0f, 50 / 26f / 2 + 0.001f);
		}
	}

	[Fact]
	public void HueCubeGivesEachSharedVertexItsOwnHue ()
	{
		Play ("load 2");
		pb_Object cube = Game.Find<pb_Object> ();
		// All vertices that stand at one position share a single colour.
		Assert.All (cube.sharedIndices, g => Assert.Single (g.array.Select (k => cube.colors[k]).Distinct ()));
		Color[] hues = { new Color (1, 0, 0, 1), new Color (1, .75f, 0, 1), new Color (.5f, 1, 0, 1), new Color (0, 1, .25f, 1), new Color (0, 1, 1, 1), new Color (0, .25f, 1, 1), new Color (.5f, 0, 1, 1), new Color (1, 0, .75f, 1) };
		// Sorting both sides by their text compares the eight corner colours as sets, so corner
		// order does not matter.
		Assert.Equal (hues.OrderBy (c => c.ToString ()), cube.sharedIndices.Select (g => cube.colors[g.array[0]]).OrderBy (c => c.ToString ()));
	}
}
