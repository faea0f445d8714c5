/*
 * The host that does Unity's part: it builds each scene's objects in code, drives the cars, raises
 * the trigger events and reads commands from standard input. After each command it prints what a
 * player sees and hears.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;
using TMPro;
using ProBuilder2.Common;
using ProBuilder2.Examples;

public static class Game
{
	// The track is a loop of five checkpoints round a circle; a trigger is reached within Reach.
	const float Dt = 0.02f, AISpeed = 30f, Reach = 2f, Radius = 50f;
	/// <summary>
	/// Side is the chord between neighbouring corners: 2 * 50 * sin 36° ≈ 58.78, so one lap of the
	/// loop is about 293.9 units.
	/// </summary>
	static readonly float Side = 2 * Radius * MathF.Sin (MathF.PI / 5);
	/// <summary>
	/// speed is set by "drive" and may be negative; along is the player's distance round the loop,
	/// and it is not wrapped.
	/// </summary>
	static float speed, along;
	static GameObject player, ai, tracker;
	static GameObject[] chkps;
	/// <summary>
	/// Holds the ColliderBottom of each car in the current race; Step measures trigger distance
	/// from each one's grandparent, which is the car itself.
	/// </summary>
	static readonly List<Collider> bottoms = new List<Collider> ();
	/// <summary>
	/// Holds each (bottom, object) pair now within Reach, so that OnTriggerEnter fires once on
	/// entry and again only after the pair has left.
	/// </summary>
	static readonly HashSet<(Collider, GameObject)> inside = new HashSet<(Collider, GameObject)> ();

	static Game ()
	{
		// Scene builders by index: 0 is the menu, 1 the race, 2 the hue cube and 3 the
		// nearest-face scene.
		SceneManager.builders = new Action[] { Menu, Race, () => Add<HueCube> ("HueCube"), Nearest };
	}

	static void Main ()
	{
		string line;
		// Only marks scene 0 as pending; the frame that Command then plays builds it.
		Command ("load 0");
		while (!Application.quitRequested && (line = Console.ReadLine ()) != null)
		{
			Command (line);
			Console.Write ("> " + line + "\n" + Show ());
		}
	}

	public static void Command (string line)
	{
		// For example, "click onsliderchange 2.7" gives three words and value 2.7; with one word,
		// or a last word that isn't a number, value stays 0.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float.TryParse (w.Length > 1 ? w[w.Length - 1] : "", NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
		// An empty line maps to "" and so reaches the help text in default.
		switch (w.Length == 0 ? "" : w[0])
		{
			case "click":
				menu m = Find<menu> ();
				// Outside the menu scene a click does nothing, and no frame is played.
				if (m == null)
					return;
				if (w.Length > 2)
					m.LapSlide.value = value;
				// Finds a public method by name and calls it with no arguments; an unknown name is
				// skipped, but a frame still follows.
				typeof (menu).GetMethod (w[1])?.Invoke (m, null);
				break;
			case "press":
			case "release":
				Input.Press (w[1], w[0] == "press");
				break;
			case "drive":
				speed = value;
				break;
			case "run":
				// The number of frames is value / Dt, rounded: "run 3.5" plays 175 frames and "run
				// 1" plays 50; the return skips the extra frame below.
				for (int i = 0; i < Math.Round (value / Dt); i++)
					Step ();
				return;
			case "load":
				// The scene is built at the start of the next frame, the one Step plays below.
				SceneManager.LoadScene ((int)value);
				break;
			default:
				Console.WriteLine ("commands: click NAME [VALUE], press BUTTON, release BUTTON, drive SPEED, run SECONDS, load N");
				return;
		}
		// Every other command is followed by exactly one frame, so a click, press or load shows up
		// in the next Show.
		Step ();
	}

	public static T Find<T> ()
	{
		// Searches every object in scene order, active or not, and returns the first component of
		// type T, or null when none is found.
		return SceneManager.objects.Select (o => o.GetComponent<T> ()).FirstOrDefault (c => c != null);
	}

	// Every active text, camera, playing sound and coloured face.
	public static string Show ()
	{
		StringBuilder s = new StringBuilder ();
		// Inactive objects, and the children of inactive ones, are left out, so a hidden panel
		// prints nothing.
		foreach (GameObject o in SceneManager.objects.Where (o => o.activeInHierarchy))
			foreach (Component c in o.components)
				switch (c)
				{
					case Text t:
						s.AppendLine (o.name + ": " + t.text);
						break;
					case TextMeshProUGUI t:
						s.AppendLine (o.name + ": " + t.text);
						break;
					case Camera:
						s.AppendLine (o.name + " camera at " + o.transform.position + " turned " + o.transform.eulerAngles);
						break;
					case AudioSource a when a.isPlaying:
						s.AppendLine (o.name + " sound playing");
						break;
					case pb_Object pb:
						// A face is printed only when some vertex of it is not white, so an
						// all-white mesh prints nothing.
						for (int i = 0; i < pb.faces.Length; i++)
						{
							IEnumerable<Color> colors = pb.faces[i].distinctIndices.Select (k => pb.colors[k]);
							if (colors.Any (k => !k.Equals (Color.white)))
								s.AppendLine ("face " + i + ": " + string.Join (" ", colors));
						}
						break;
				}
		return s.ToString ();
	}

	// Plays the driver, the AI and the physics, then one frame of the engine.
	static void Step ()
	{
		// player keeps its value from the last race; in any other scene it is not in objects, so
		// only the engine frame runs.
		if (SceneManager.objects.Contains (player))
		{
			if (player.GetComponent<CarController> ().enabled)
			{
				// At "drive 40" the car moves 0.8 units each frame.
				along += speed * Dt;
				Move (player, Loop (along));
			}
			if (ai.GetComponent<CarAIControl> ().enabled)
			{
				Vector3 p = ai.transform.position, to = tracker.transform.position;
				float d = Vector3.Distance (p, to);
				// The AI car closes on the tracker at 0.6 units a frame and lands exactly on it
				// once it is within that step.
				Move (ai, d <= AISpeed * Dt ? to : p + (to - p) * (AISpeed * Dt / d));
			}
			// Iterates over a copy, so a handler can add or remove scene objects without breaking
			// the loop.
			foreach (GameObject o in SceneManager.objects.ToList ())
				foreach (Collider bottom in bottoms)
				{
					BoxCollider box = o.GetComponent<BoxCollider> ();
					// An object triggers only while it has an enabled BoxCollider, is active and
					// is within Reach; any other case clears the pair, so coming back fires again.
					if (box != null && box.enabled && o.activeInHierarchy && Vector3.Distance (bottom.transform.parent.parent.position, o.transform.position) < Reach)
					{
						if (inside.Add ((bottom, o)))
							o.SendMessage ("OnTriggerEnter", bottom);
					}
					else
						inside.Remove ((bottom, o));
				}
		}
		// Runs after the cars have moved and triggers have fired, so Update sees this frame's
		// positions.
		Engine.Frame (Dt);
	}

	// Moves a car and turns it to face the way it went.
	static void Move (GameObject car, Vector3 to)
	{
		Vector3 d = to - car.transform.position;
		// A car that did not move keeps its last heading instead of taking Atan2(0, 0).
		if (d.x != 0 || d.z != 0)
			car.transform.eulerAngles = new Vector3 (0, MathF.Atan2 (d.x, d.z) * 180 / MathF.PI, 0);
		car.transform.position = to;
	}

	static Vector3 Corner (int k)
	{
		// Corner 0, the finish, is (0, 0, -50); Corner 1 is about (47.6, 0, -15.5); Corner 5 lands
		// back on Corner 0.
		return new Vector3 (Radius * MathF.Sin (k * MathF.PI * 2 / 5), 0, -Radius * MathF.Cos (k * MathF.PI * 2 / 5));
	}

	// The place that lies that far along the loop from the finish.
	static Vector3 Loop (float distance)
	{
		// Wraps any distance into [0, 5 * Side); for example, -10 becomes about 283.9.
		float s = (distance % (5 * Side) + 5 * Side) % (5 * Side);
		int k = (int)(s / Side);
		// Interpolates along segment k; for example, 3.5 gives k = 0 and a fraction of about 0.06,
		// so the point is about (2.8, 0, -47.9).
		return Corner (k) + (Corner (k + 1) - Corner (k)) * (s / Side - k);
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		// The constructor also adds the object to the loaded scene.
		GameObject o = new GameObject (name);
		if (parent != null)
			o.transform.parent = parent.transform;
		// SetActive also drops the coroutines of any owner that is now inactive.
		o.SetActive (active);
		return o;
	}

	static T Add<T> (string name, GameObject parent = null, bool active = true) where T : Component, new ()
	{
		return Make (name, parent, active).AddComponent<T> ();
	}

	static GameObject Label<T> (string name, GameObject parent = null, bool active = true) where T : Component, new ()
	{
		return Add<T> (name, parent, active).gameObject;
	}

	static void Menu ()
	{
		menu m = Add<menu> ("Menu");
		// The panel starts inactive, so the lap count is hidden until the menu shows it.
		m.slide = Make ("SliderPanel", null, false);
		m.LapSlide = Add<Slider> ("LapSlider", m.slide);
		m.slideText = Label<Text> ("LapCount", m.slide);
		m.LapSlide.value = StaticForAll.LapTarget;
		m.slideText.GetComponent<Text> ().text = "" + m.LapSlide.value;
	}

	static GameObject Car<T> (string name, string tag, GameObject endRace, GameObject message) where T : MonoBehaviour, new ()
	{
		GameObject car = Make (name);
		car.tag = tag;
		// The controller starts disabled, so the car stands still until something enables it; the
		// same holds for CarInfo.
		car.AddComponent<T> ().enabled = false;
		CarInfo info = car.AddComponent<CarInfo> ();
		info.enabled = false;
		info.chkps = chkps;
		info.EndRace = endRace;
		info.wrongwayMessage = message;
		// The nesting is car > Colliders > ColliderBottom, and Step depends on it through
		// parent.parent.
		Collider bottom = Add<Collider> ("ColliderBottom", Make ("Colliders", car));
		// The bottom takes the car's tag, so trigger handlers can tell the player from the AI.
		bottom.gameObject.tag = tag;
		bottoms.Add (bottom);
		return car;
	}

	static void Race ()
	{
		chkps = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			chkps[i] = Make (i == 0 ? "Finish" : "Checkpoint" + i);
			chkps[i].transform.position = Corner (i);
			// The BoxCollider is what lets Step fire triggers on the checkpoint.
			chkps[i].AddComponent<BoxCollider> ();
			if (i == 0)
				chkps[i].AddComponent<LapCompleteChkp> ();
			else
				chkps[i].AddComponent<checkpoint> ();
		}
		GameObject message = Label<TextMeshProUGUI> ("WrongWay", null, false);
		message.GetComponent<TextMeshProUGUI> ().text = "Wrong Way";
		GameObject endRace = Make ("EndRace", null, false);
		// The last race's colliders were cleared with its scene, so the list starts empty before
		// the new cars add theirs.
		bottoms.Clear ();
		player = Car<CarController> ("Player", "Player", endRace, message);
		ai = Car<CarAIControl> ("AICar", "enemy1", endRace, null);
		// The player starts 3.5 along and the AI 2.5, both just past the finish but farther than
		// Reach from it, so neither starts inside its trigger.
		along = 3.5f;
		player.transform.position = Loop (along);
		ai.transform.position = Loop (2.5f);
		inside.Clear ();

		tracker = Make ("PathTracker");
		// The tracker carries its own BoxCollider, so the AI car's bottom triggers on it, and Step
		// steers the AI toward the tracker's position.
		tracker.AddComponent<BoxCollider> ();
		EnemyPathTracker path = tracker.AddComponent<EnemyPathTracker> ();
		path.mark = chkps;
		path.target = tracker;
		// The first target is index 1, Checkpoint1.
		path.tar = 1;
		PositioningSystem ranks = Add<PositioningSystem> ("Positions");
		ranks.chkps = chkps;
		ranks.cars = new[] { player, ai };

		// The timer, lap display and rank display start inactive; start_race holds references to
		// them.
		DisplayTime clock = Add<DisplayTime> ("LapTimer", null, false);
		clock.player = player;
		clock.MinBox = Label<Text> ("ClockMin", clock.gameObject);
		clock.SecBox = Label<Text> ("ClockSec", clock.gameObject);
		clock.MilliBox = Label<Text> ("ClockMilli", clock.gameObject);
		LapDisplay laps = Add<LapDisplay> ("LapDisplay", null, false);
		laps.Player = player;
		laps.gameObject.AddComponent<TextMeshProUGUI> ();
		RankDisplay rank = Add<RankDisplay> ("RankDisplay", null, false);
		rank.Player = player;
		rank.gameObject.AddComponent<TextMeshProUGUI> ();

		start_race start = Add<start_race> ("StartRace");
		start.countdown = Label<TextMeshProUGUI> ("Countdown", null, false);
		start.laptimer = clock.gameObject;
		start.car = player;
		start.LapDisplay = laps.gameObject;
		start.RankDisplay = rank.gameObject;
		start.aicars = new[] { ai };
		start.getready = Add<AudioSource> ("GetReady");
		start.go = Add<AudioSource> ("Go");
		start.bestminbox = Label<Text> ("BestMin");
		start.bestsecbox = Label<Text> ("BestSec");
		start.bestmillibox = Label<Text> ("BestMilli");
		PlayMusic music = Add<PlayMusic> ("Music", null, false);
		music.bgmusic = music.gameObject.AddComponent<AudioSource> ();
		start.bgm = music.gameObject;

		// race_end sits on EndRace, which starts inactive and is handed to each car's CarInfo.
		race_end end = endRace.AddComponent<race_end> ();
		end.car = player;
		end.timer = clock.gameObject;
		end.Lapdisplay = laps.gameObject;
		end.aicars = new[] { ai };
		Results results = Add<Results> ("Result", null, false);
		results.car = player;
		results.aicar = ai;
		results.pos = Label<TextMeshProUGUI> ("Position", results.gameObject);
		results.r1 = Label<TextMeshProUGUI> ("Result1", results.gameObject);
		results.r2 = Label<TextMeshProUGUI> ("Result2", results.gameObject);
		end.result = results.gameObject;

		GameObject chase = Label<Camera> ("ChaseCam");
		// The chase camera carries the MainCamera tag, so Camera.main finds it.
		chase.tag = "MainCamera";
		chase.AddComponent<camerastable> ().car = player;
		CamMode cams = Add<CamMode> ("CamMode");
		// TopCam starts inactive, so only the chase view is live at first.
		cams.cams = new[] { chase, Label<Camera> ("TopCam", null, false) };
		cams.backcam = Label<Camera> ("BackCam", null, false);
		Label<Camera> ("MiniMapCam").AddComponent<MiniMap> ().car = player;
		Add<GoToMenu> ("Back");
	}

	static void Nearest ()
	{
		// The tag lets Camera.main find this camera.
		Label<Camera> ("MainCamera").tag = "MainCamera";
		Add<HighlightNearestFace> ("Sphere");
	}
}
