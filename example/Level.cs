/*
 * Builds one level in code when its scene loads. Register gives each of the five scene names its
 * build index and Build as the builder. The scene load sets the active scene before it runs Build,
 * so the build index read at the start is the only thing that differs between levels. Build lays
 * out the ground, crop, player, clouds, ending props, sounds and canvas, then hands most of them
 * to one LevelControler and a few other controllers as plain field assignments. The scene load
 * holds back Awake and OnEnable until Build returns, so no script runs against a half-wired scene,
 * whatever the order of the assignments.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds a level scene from the game's scripts, wired as the level scenes are: what Unity's scene
/// files would hold. Sprites and materials are blank placeholders.
/// </summary>
public static class Level
{
	/// <summary>
	/// The array order is the build index: Level1 is 0 and Level5 is 4. Build reads that index to
	/// set HealthToWin and starting.
	/// </summary>
	public static readonly string[] Scenes = { "Level1", "Level2", "Level3", "Level4", "Level5" };

	/// <summary>The level controller of the scene built last.</summary>
	public static LevelControler Controler;

	/// <summary>Registers Level1 … Level5 as build indices 0 … 4.</summary>
	public static void Register()
	{
		// Every name gets the same Build delegate. AddScene keys by name, so registering again
		// replaces the entries rather than adding new ones.
		for (int i = 0; i < Scenes.Length; i++)
			Engine.AddScene(Scenes[i], i, Build);
	}

	/// <summary>
	/// The parent is set before SetActive. A null parent leaves the object at the root, and the
	/// next scene load destroys it along with everything under it.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// The position is set after parenting, so it is a world position, not one relative to the
	/// parent. Each box gets its own new Material, so no two renderers share one.
	/// </summary>
	static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger = false)
	{
		GameObject g = Make(name, parent);
		g.transform.position = position;
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		g.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		return g;
	}

	static T Ui<T>(string name, Transform parent, bool active = true) where T : Component => Make(name, parent, active).AddComponent<T>();

	// A button whose onClick makes these calls, as the scene wires it.
	static GameObject Clicks(GameObject g, params UnityAction[] calls)
	{
		Button button = g.AddComponent<Button>();
		foreach (UnityAction call in calls) button.onClick.AddListener(call);
		return g;
	}

	/// <summary>
	/// Each button gets its own ChangeScene, but every one made in Build is handed the same
	/// LoadingUI panel.
	/// </summary>
	static ChangeScene Loads(GameObject g, GameObject loading)
	{
		ChangeScene change = g.AddComponent<ChangeScene>();
		change.LoadingUI = loading;
		return change;
	}

	static GameObject Sound(string name, Transform parent)
	{
		GameObject g = Make(name, parent);
		g.AddComponent<AudioSource>();
		return g;
	}

	static Gradient Blend(Color from, Color to)
	{
		// There are two colour keys, at times 0 and 1, and alpha is opaque at both ends, so
		// Evaluate blends linearly between the colours. For example, the crop gradient at 0.5
		// gives (0.3, 0.55, 0.15).
		Gradient g = new Gradient();
		g.SetKeys(new[] { new GradientColorKey(from, 0), new GradientColorKey(to, 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
		return g;
	}

	/// <summary>Builds the active scene's level; later levels ask for a bigger harvest.</summary>
	public static void Build()
	{
		// The scene load sets the active scene before calling Build, so Level3 gives 2 here.
		int index = SceneManager.GetActiveScene().buildIndex;
		// A centre y of -1 with a height of 2 puts the ground's top face at y 0. The 400 by 400
		// extent spans x and z from 0 to 400.
		Box("Ground", null, new Vector3(200, -1, 200), new Vector3(400, 2, 400));

		// The crop: rows of potatoes, each with a trigger for the harvest, and its rain sensor above it in
		// the row beside it (not under it, so the harvest leaves the sensor on).
		Transform potatoes = Make("Potatoes").transform;
		Transform firstRow = null;
		Gradient crop = Blend(new Color(0.4f, 0.3f, 0.1f), new Color(0.2f, 0.8f, 0.2f));
		// Four rows of six make 24 potatoes: x is 170, 190, 210 or 230, and z runs from 160 to 235
		// in steps of 15.
		for (int row = 0; row < 4; row++)
		{
			Transform tree = Make("Row" + row, potatoes).transform;
			firstRow = firstRow ?? tree;
			for (int i = 0; i < 6; i++)
			{
				// A trigger 1 unit high, centred at y 0.5, sits exactly on the ground's top face.
				GameObject potato = Box("Potato", tree, new Vector3(170 + 20 * row, 0.5f, 160 + 15 * i), new Vector3(4, 1, 4), true);
				GameObject leaves = Make("Leaves", potato.transform);
				leaves.AddComponent<MeshRenderer>().sharedMaterial = new Material();
				// The sensor's 20 by 15 footprint matches the 20 and 15 spacing between potatoes,
				// so the sensors tile the crop edge to edge. The sensor over x 170 spans 160 to
				// 180, and the next row's sensor starts at 180.
				GameObject sensor = Box("Sensor", tree, potato.transform.position + new Vector3(0, 5, 0), new Vector3(20, 1, 15), true);
				Potatos p = potato.AddComponent<Potatos>();
				p.colour = crop;
				p.a = new Renderer[] { potato.GetComponent<Renderer>(), leaves.GetComponent<Renderer>() };
				p.healthDecreasePerSecond = 0.03f;
				p.healthIncreasePerDrop = 0.003f;
				p.sensor = sensor.AddComponent<ColliderBroadcast>();
			}
		}
		// Parented to Row0, the first row the loop made.
		Make("Scarecrow", firstRow);

		// The player's umbrellas and the camera they are driven by.
		GameObject camera = Make("Main Camera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(200, 60, 40);
		camera.transform.eulerAngles = new Vector3(30, 0, 0);
		GameObject player = Box("Player", null, new Vector3(200, 25, 100), new Vector3(4, 4, 4));
		Rigidbody body = player.AddComponent<Rigidbody>();
		// A kinematic body without gravity is not moved by physics, so the player stays at height
		// 25 unless a script moves it.
		body.useGravity = false;
		body.isKinematic = true;
		PlayerMain playerMain = player.AddComponent<PlayerMain>();
		playerMain.moveSpeed = 15;
		playerMain.MainCamera = camera.transform;
		GameObject umbrellas = Make("Umbrellas");
		// Three units above the player's centre at y 25.
		umbrellas.transform.position = new Vector3(200, 28, 100);
		Follow follow = umbrellas.AddComponent<Follow>();
		follow.toFollow = player.transform;
		follow.pX = follow.pZ = follow.rotate = true;
		// The follower starts disabled; PlayerMain only receives a reference to it here.
		follow.enabled = false;
		playerMain.umbrellas = follow;
		Box("Rock", null, new Vector3(200, 25, 125), new Vector3(10, 10, 4)).layer = 12;

		// Six clouds spawn over the field and the wind blows them off it, unless the umbrellas push them back.
		GameObject cloud = Box("Cloud", null, Vector3.zero, new Vector3(1, 1, 1));
		// Taking the cloud out of the scene leaves it as a template for CloudManager to spawn
		// from. The rain effect gets the same treatment.
		Engine.Prefab(cloud);
		GameObject rain = Make("Rain");
		rain.AddComponent<ParticleSystem>();
		Engine.Prefab(rain);
		GameObject clouds = Make("Clouds");
		CloudManager manager = clouds.AddComponent<CloudManager>();
		manager.CloudPrefabs = new List<GameObject> { cloud };
		manager.Rain = rain;
		manager.cloudColourGrandant = Blend(Color.white, new Color(0.3f, 0.3f, 0.35f));
		manager.CloudSpawn = new List<GameObject>();
		manager.windZones = new List<MyWindZone>();
		manager.cloudParent = clouds.transform;
		manager.rainParent = clouds.transform;
		// Equal minimum and maximum fix the count. The spawn box runs from x 150 to 250, y 20 to
		// 30 and z 150 to 250. It is centred on the field's middle at (200, 200) and covers the
		// crop centres, which span 170 to 230 by 160 to 235.
		manager.minClouds = 6;
		manager.maxClounds = 6;
		manager.minScale = 6;
		manager.maxScale = 10;
		manager.spawnXSmall = 150;
		manager.spawnXBig = 250;
		manager.spawnYSmall = 20;
		manager.spawnYBig = 30;
		manager.spawnZSmall = 150;
		manager.spawnZBig = 250;
		GameObject zone = Make("Wind");
		zone.transform.position = new Vector3(200, 25, 200);
		MyWindZone wind = zone.AddComponent<MyWindZone>();
		// A radius of 300 around (200, 25, 200) covers the whole spawn box, whose farthest corner
		// is about 71 away.
		wind.radius = 300;
		wind.middleForce = 20;
		wind.outerForce = 40;
		manager.windZones.Add(wind);

		// The ending: the gates open and the tractor drives its prong through the rows.
		Transform gate = Make("Gate").transform;
		// The two gates stand 40 apart at z 145, between the tractor at z 135 and the first
		// potatoes at z 160.
		gate.position = new Vector3(180, 0, 145);
		Transform gate2 = Make("Gate2").transform;
		gate2.position = new Vector3(220, 0, 145);
		GameObject tractor = Box("Tractor", null, new Vector3(200, 2, 135), new Vector3(6, 2, 6));
		Rigidbody tractorBody = tractor.AddComponent<Rigidbody>();
		tractorBody.useGravity = false;
		// The prong is a child of the tractor, at z 140. It is 80 wide, so it spans x 160 to 240,
		// past the outer rows at 170 and 230.
		Box("Prong", tractor.transform, new Vector3(200, 1, 140), new Vector3(80, 1, 1));
		GameObject endCamera = Make("Ending Camera");
		endCamera.transform.position = new Vector3(200, 60, 120);
		LookTowards look = endCamera.AddComponent<LookTowards>();
		look.target = tractor.transform;
		look.speed = 2;
		look.targetHeight = 30;
		look.fallSpeed = 0.5f;
		// LookTowards starts disabled; the controller receives it below as CameraOrientation.
		look.enabled = false;

		GameObject sun = Make("Sun");
		sun.AddComponent<Light>();
		sun.AddComponent<TimeOfDay>();
		Make("FPS").AddComponent<FPScount>();

		// Sounds, all under one object that Mute switches.
		Transform sounds = Make("Sounds").transform;
		// The rain sounds sit under Sounds, so Mute's toggle covers them too. PauseManager also
		// receives them directly.
		GameObject rainSounds = Sound("RainSounds", sounds);

		// The UI.
		Transform canvas = Make("Canvas").transform;
		// These panels start inactive and are handed to the controllers below.
		GameObject intro = Make("IntroBackground", canvas, false);
		GameObject playUi = Make("PlayUI", canvas, false);
		GameObject counter = Make("Counter", canvas, false);
		GameObject totalCounter = Make("TotalCounter", canvas, false);
		GameObject letters = Make("LetterParent", canvas, false);
		GameObject loading = Make("LoadingUI", canvas, false);
		// One blank sprite serves as Mute's unmute icon.
		Sprite blank = new Sprite { name = "Blank" };

		GameObject power = Make("Power", canvas);
		// The gauge's slider starts full, at 1.
		power.AddComponent<Slider>().value = 1;
		Power gauge = power.AddComponent<Power>();
		gauge.decreaseMultiplyer = 0.05f;
		gauge.decreasseOnMove = player.transform;
		// The controller later gets this same object as OutOfPowerUI, so both scripts act on one
		// panel.
		gauge.RunOutOfPowerUI = Make("OutOfPowerUI", canvas, false);
		gauge.flash = Ui<Image>("Flash", power.transform);
		gauge.normal = Color.white;
		gauge.flashing = Color.red;
		gauge.timeOfFlash = 0.25f;
		gauge.warning = Make("Warning", power.transform, false);
		gauge.movment = playerMain;

		LevelControler level = Make("Level").AddComponent<LevelControler>();
		Controler = level;
		level.Timer = Ui<TextMeshProUGUI>("Timer", canvas);
		level.lengthOfPlay = 20;
		level.PlayUI = playUi;
		// The harvest target grows by 10 per level, from 150 for Level1 up to 190 for Level5.
		level.HealthToWin = 150 + 10 * index;
		level.Potatoes = potatoes;
		level.Gate = gate;
		level.Gate2 = gate2;
		level.Tractor = tractor.transform;
		level.TractorSmoke = Make("TractorSmoke", tractor.transform);
		level.NewsPaper1 = Make("NewsPaper1", intro.transform, false).transform;
		level.NewsPaper2 = Make("NewsPaper2", intro.transform, false).transform;
		level.PlayText = Ui<TextMeshProUGUI>("PlayText", playUi.transform);
		level.Instructions = "Keep the rain on the crop.";
		level.TypeSound = Sound("TypeSound", sounds);
		level.typeSpeed = 0.05f;
		level.StartButton = Clicks(Make("StartButton", playUi.transform, false), level.StartGame);
		level.IntroBackground = intro;
		level.RainSounds = rainSounds;
		level.Counter = counter;
		level.Pivot = Make("Pivot", counter.transform).transform;
		// The ending letter is an inactive Image under LetterParent. Program's status reads this
		// Image's sprite name only while the letter is active in the hierarchy.
		level.LetterEnding = Ui<Image>("Letter", letters.transform, false).gameObject;
		level.Win = new Sprite { name = "Win" };
		level.Lose = new Sprite { name = "Lose" };
		level.Kg = Ui<TextMeshProUGUI>("Kg", counter.transform);
		level.SkipButton = Clicks(Make("SkipButton", intro.transform), level.SkipIntro);
		level.CameraOrientation = look;
		level.creakyGate = Sound("CreakyGate", sounds);
		level.UpSound = Sound("UpSound", sounds);
		level.lost = Sound("Lost", sounds);
		level.tractorSound = Sound("TractorSound", sounds);
		level.wooshSoundIn = Sound("WooshIn", sounds);
		level.wooshSoundOut = Sound("WooshOut", sounds);
		level.wonSound = Sound("WonSound", sounds);
		level.OutOfPowerUI = gauge.RunOutOfPowerUI;
		level.LetterParent = letters;
		level.powerScript = gauge;
		ChangeScene restart = Loads(Make("RestartButton", letters.transform, false), loading);
		level.RestartButton = Clicks(restart.gameObject, () => restart.ChangeSceneFunction("current"));
		ChangeScene next = Loads(Make("NextLevelButton", letters.transform, false), loading);
		level.NextLevelButton = Clicks(next.gameObject, () => next.ChangeSceneFunction("next"));
		// True only in Level1, build index 0.
		level.starting = index == 0;
		level.TotalCounter = totalCounter;
		level.TotalKg = Ui<TextMeshProUGUI>("TotalKg", totalCounter.transform);
		level.TotalPivot = Make("TotalPivot", totalCounter.transform).transform;

		PauseManager pause = Make("Pause").AddComponent<PauseManager>();
		pause.PauseUI = Make("PauseUI", canvas, false);
		pause.bye = Make("Bye", canvas, false);
		pause.RainSound = rainSounds;
		Clicks(Make("Resume", pause.PauseUI.transform), pause.UnPause);
		Clicks(Make("Quit", pause.PauseUI.transform), pause.Quit);
		ChangeScene again = Loads(Make("Restart", pause.PauseUI.transform), loading);
		// Clicks adds the listeners in the order given, so Retry runs before the reload of the
		// current scene.
		Clicks(again.gameObject, level.Retry, () => again.ChangeSceneFunction("current"));

		Mute mute = Ui<Mute>("MuteButton", canvas);
		mute.theAudio = sounds.gameObject;
		mute.mute = new Sprite { name = "Mute" };
		mute.unmute = blank;
		mute.button = mute.gameObject.AddComponent<Image>();
		// The mute button is one canvas object that carries the Mute script, its Image and the
		// Button. theAudio is the Sounds root, so every Sound made above sits under it.
		Clicks(mute.gameObject, mute.Toggles);

		TopDown topDown = Make("TopDown").AddComponent<TopDown>();
		topDown.cam = Make("TopDown Camera").AddComponent<Camera>();
		topDown.display = Ui<RawImage>("Map", canvas);
		// The map camera is a separate root object, and its view is shown through a RawImage on
		// the canvas.
		topDown.height = 256;
	}
}
