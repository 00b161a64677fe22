/*
 * Builds single objects by hand, as a scene would hold them, and checks one script at a time. Box
 * gives a collider on a chosen layer, Rain a particle emitter at a rate per second, BlackToWhite a
 * gradient whose colour at t is grey t, and Triangle a three-vertex mesh of a chosen width. Tests
 * set the script's public fields, run frames, then read back positions, colours, counts and flags,
 * on a 1280×720 screen at 60 frames a second. Two tests load Level2 for scene-built objects.
 */
using System.IO;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The scripts that are not part of the level, on objects set up as a scene would.</summary>
public class ScriptTests : Play
{
	static GameObject Box(string name, Vector3 position, int layer = 0)
	{
		GameObject g = new GameObject(name) { layer = layer };
		g.transform.position = position;
		g.AddComponent<BoxCollider>();
		return g;
	}

	static ParticleSystem Rain(Vector3 position, float rate)
	{
		GameObject g = new GameObject("Rain");
		g.transform.position = position;
		ParticleSystem system = g.AddComponent<ParticleSystem>();
		ParticleSystem.EmissionModule emission = system.emission;
		emission.rateOverTime = rate;
		return system;
	}

	static Gradient BlackToWhite()
	{
		Gradient g = new Gradient();
		// Alpha is 1 throughout, so Evaluate(t) gives (t, t, t, 1): 0.75 gives (0.75, 0.75, 0.75,
		// 1).
		g.SetKeys(new[] { new GradientColorKey(new Color(0, 0, 0), 0), new GradientColorKey(Color.white, 1) }, new[] { new GradientAlphaKey(1, 0) });
		return g;
	}

	/// <summary>
	/// Vertices at x ±width/2 and y ±1, normals along -z, uv (0,0), (1,0), (0,1); Triangle(2) spans
	/// x -1 to 1.
	/// </summary>
	static Mesh Triangle(float width) => new Mesh
	{
		vertices = new[] { new Vector3(-width / 2, -1, 0), new Vector3(width / 2, -1, 0), new Vector3(-width / 2, 1, 0) },
		normals = new[] { new Vector3(0, 0, -1), new Vector3(0, 0, -1), new Vector3(0, 0, -1) },
		uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1) },
		triangles = new[] { 0, 1, 2 }
	};

	[Fact]
	public void PotatoesCapAtOneDieBelowFiveHundredthsAndStayDeadUnderRain()
	{
		GameObject potato = new GameObject("Potato");
		Potatos p = potato.AddComponent<Potatos>();
		p.colour = BlackToWhite();
		p.a = new Renderer[] { potato.AddComponent<MeshRenderer>() };
		p.sensor = Box("Sensor", Vector3.zero).AddComponent<ColliderBroadcast>();
		p.healthDecreasePerSecond = 1;
		p.healthIncreasePerDrop = 0.3f;
		// Health 1.5 is capped to 1; 0.02 less is 0.98 after two frames, and the colour is white,
		// the gradient's top.
		p.health = 1.5f;
		Engine.Frames(2);
		Assert.Equal(0.98f, p.health, 5);
		Assert.Equal(Color.white, p.a[0].material.color);
		// Stepping down by 0.02 from 0.98, 0.04 is the first value under 0.05: the potato dies
		// there and its health stays.
		Until(() => p.dead, 100);
		Assert.Equal(0.04f, p.health);
		// Heavy rain then hits the sensor once, yet a dead potato gains nothing.
		Rain(new Vector3(0, 10, 0), 600);
		Engine.Frames(30);
		Assert.Equal(1, p.sensor.collisions);
		Assert.Equal(0.04f, p.health);
	}

	[Fact]
	public void TheCloudManagerStopsAtMaxClounds()
	{
		Load("Level2");
		CloudManager manager = GameObject.Find("Clouds").GetComponent<CloudManager>();
		// With minClouds above maxClounds, spawning still stops at 5.
		manager.minClouds = 20;
		manager.maxClounds = 5;
		Engine.Frames(60);
		Assert.Equal(5, manager.CloudSpawn.Count);
	}

	[Fact]
	public void ByeScreenShowsOnTheFirstQuitThenThePlayerQuits()
	{
		Bye bye = new GameObject("Quitter").AddComponent<Bye>();
		bye.bye = new GameObject("Bye");
		bye.bye.SetActive(false);
		// With timeOfByeScreen 1 the first Quit only shows the bye screen; the quit comes after a
		// second, between 55 and 65 frames.
		bye.timeOfByeScreen = 1;
		Engine.Frame();
		Application.Quit();
		Assert.False(Engine.HasQuit);
		Assert.True(bye.bye.activeSelf);
		Engine.Frames(55);
		Assert.False(Engine.HasQuit);
		Engine.Frames(10);
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void FullScreenButtonTogglesAtTheDisplayThenTheStartSizeAndOnlyShowsHelpInTheEditor()
	{
		GE_ToggleFullScreenUI toggle = new GameObject("FullScreen").AddComponent<GE_ToggleFullScreenUI>();
		Engine.Frame();
		// The first toggle goes full screen at the display's 1920×1080, the second back to the
		// 1280×720 the screen started at.
		toggle.OnButton_ToggleFullScreen();
		Engine.Frame();
		Assert.Equal((true, 1920, 1080), (Screen.fullScreen, Screen.width, Screen.height));
		toggle.OnButton_ToggleFullScreen();
		Engine.Frame();
		Assert.Equal((false, 1280, 720), (Screen.fullScreen, Screen.width, Screen.height));

		// In the editor the toggle leaves the screen alone, disables the button and shows the
		// child object instead.
		Engine.IsEditor = true;
		Button button = toggle.gameObject.AddComponent<Button>();
		GameObject help = new GameObject("Help");
		help.transform.parent = toggle.transform;
		help.SetActive(false);
		toggle.OnButton_ToggleFullScreen();
		Engine.Frame();
		Assert.False(button.interactable);
		Assert.True(help.activeSelf);
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void UiResponderSetsThePackageTitleAndOpensTheUrl()
	{
		Text title = new GameObject("Text Package Title").AddComponent<Text>();
		GE_UIResponder responder = new GameObject("Responder").AddComponent<GE_UIResponder>();
		// The responder finds the Text by its name and writes m_PackageTitle into it; the button
		// opens the one URL expected.
		responder.m_PackageTitle = "Potatoes";
		Engine.Frame();
		Assert.Equal("Potatoes", title.text);
		responder.OnButton_AssetName();
		Assert.Equal(new[] { "www.unity3d.com" }, Engine.OpenedUrls);
	}

	[Fact]
	public void CanvasElementTakesTheSmallerScreenRatio()
	{
		CanvasScaleElement element = new GameObject("Element").AddComponent<CanvasScaleElement>();
		// The ratios are 1280/1280 = 1 and 720/800 = 0.9; the smaller, 0.9, becomes the scale on x
		// and y.
		element.width = 1280;
		element.height = 800;
		element.xProportion = element.yProportion = 1;
		Engine.Frame();
		Near(new Vector3(0.9f, 0.9f, 0), element.transform.localScale);
	}

	[Fact]
	public void CanvasElementSitsAtItsScreenFraction()
	{
		CanvasScaleElementPer element = new GameObject("Element").AddComponent<CanvasScaleElementPer>();
		// On the screen, 1280 × 0.5 / 2 = 320 across and 720 × 0.25 / 2 = 90 down.
		element.wayAcrossScreen = 0.5f;
		element.wayDownScreen = 0.25f;
		element.smaller = 2;
		Engine.Frame();
		Near(new Vector3(320, 90, 0), element.transform.position);
	}

	[Fact]
	public void ChangeWindTurnsItsHeadingAndBlowsTheCloudsToyFlat()
	{
		CloudsToy toy = new GameObject("Sky").AddComponent<CloudsToy>();
		Transform cloud = new GameObject("Cloud").transform;
		cloud.parent = toy.transform;
		ChangeWind wind = new GameObject("Wind").AddComponent<ChangeWind>();
		wind._cloudsToy = toy;
		wind.calabrate = new GameObject("Heading").transform;
		// The clouds' wind is the heading's forward flattened to the ground and scaled by
		// multiply: length 3, y 0.
		wind.multiply = 3;
		wind.changemax = 1;
		wind.changeMultiply = 2;
		Engine.Frame();
		Vector3 f = wind.calabrate.forward;
		Vector3 blow = toy.MaximunVelocity;
		Near(new Vector3(f.x, 0, f.z).normalized * 3, blow);
		Vector3 heading = wind.calabrate.eulerAngles;
		// A frame later the heading has turned and the cloud child has moved one frame of that
		// wind, blow / 60.
		Engine.Frame();
		Assert.NotEqual(heading, wind.calabrate.eulerAngles);
		Near(blow / 60, cloud.position);
	}

	[Fact]
	public void TheWindTurnsEverySecondThenStops()
	{
		CloudsToy toy = new GameObject("Sky").AddComponent<CloudsToy>();
		IDoThisWhenDaddyGetsGrumpy grumpy = new GameObject("Years").AddComponent<IDoThisWhenDaddyGetsGrumpy>();
		grumpy._ = toy;
		grumpy.__ = new GameObject("Heading").transform;
		grumpy.___ = 4;
		grumpy.____ = 3;
		// After the first frame the wind is flat with length 4.
		Engine.Frame();
		Near(new Vector3(3, 3, 3), grumpy.__.eulerAngles);
		Assert.Equal(0, toy.MaximunVelocity.y);
		Assert.Equal(4, toy.MaximunVelocity.magnitude, 4);
		// Step 50 comes at second 49; the next one a second, 60 frames, later.
		Engine.Frames(60 * 49);
		Vector3 heading = grumpy.__.eulerAngles;
		Engine.Frames(59);
		Assert.Equal(heading, grumpy.__.eulerAngles);
		Engine.Frame();
		Assert.NotEqual(heading, grumpy.__.eulerAngles);
		// 59 steps, then the wind stops a second after the last.
		Engine.Frames(60 * 9 - 1);
		Assert.Equal(4, toy.MaximunVelocity.magnitude, 4);
		Engine.Frame();
		Near(Vector3.zero, toy.MaximunVelocity);
	}

	[Fact]
	public void CloudToyAssistantGivesEachCloudABoxAndRainOnceOverTwenty()
	{
		GameObject rain = new GameObject("Rain");
		rain.AddComponent<ParticleSystem>();
		Engine.Prefab(rain);
		CloudToyAssistant sky = new GameObject("Sky").AddComponent<CloudToyAssistant>();
		sky.Rain = rain;
		sky.rainEnd = Box("Ground", Vector3.zero).GetComponent<BoxCollider>();
		// Through 20 clouds no rain is added; the frame after the 21st arrives, every cloud gets
		// rain at once.
		for (int i = 0; i < 21; i++)
		{
			Engine.Frame();
			Assert.Empty(sky.allRain);
			new GameObject("Cloud").transform.parent = sky.transform;
		}
		Engine.Frame();
		Assert.Equal(21, sky.allRain.Count);
		foreach (Transform cloud in sky.transform)
		{
			// Each cloud gets a 2×2×2 box and rain whose trigger collider is rainEnd.
			Near(new Vector3(2, 2, 2), cloud.GetComponent<BoxCollider>().size);
			Assert.Same(sky.rainEnd, cloud.GetComponentInChildren<ParticleSystem>().trigger.GetCollider(0));
		}
	}

	[Fact]
	public void CloudToyCloudTintsAndRainsOverItsCycle()
	{
		GameObject cloud = new GameObject("Cloud");
		cloud.AddComponent<MeshRenderer>();
		Rain(Vector3.zero, 0).transform.parent = cloud.transform;
		CloudToyCloudScript script = cloud.AddComponent<CloudToyCloudScript>();
		script.cloudColourGrandant = BlackToWhite();
		Engine.Frame();
		Assert.Equal(script.cloudColourGrandant.Evaluate(script.cycle / 7), cloud.GetComponent<Renderer>().material.GetColor("_TintColor"));
		// Rain is a triangle over the cycle lowered by 300, peaking at 100 × 3.75 - 300 = 75 at
		// cycle 3.75.
		Assert.Equal(Mathf.Round(100f * (3.75f - System.Math.Abs(3.75f - script.cycle)) - 300), cloud.GetComponentInChildren<ParticleSystem>().emission.rateOverTime.constant);
		// One frame from 6.9999 the cycle wraps round to near 0 instead of passing 7.
		script.cycle = 6.9999f;
		Engine.Frame();
		Assert.InRange(script.cycle, 0, 0.01f);
	}

	[Fact]
	public void AsparagusGrowsWithRainAnimatesTakesItsColourAndStopsAtZero()
	{
		GameObject plant = Box("Asparagus", Vector3.zero);
		plant.AddComponent<MeshRenderer>();
		Animation animation = plant.AddComponent<Animation>();
		Asparagus asparagus = plant.AddComponent<Asparagus>();
		asparagus.WheatGratient = BlackToWhite();
		asparagus.theAnimator = new AnimationClip();
		// Without decay, 60 drops a second for a second raise health from 0.75 by about 0.001.
		asparagus.healthDecreasePerFrame = 0;
		ParticleSystem.EmissionModule rain = Rain(new Vector3(0, 10, 0), 60).emission;
		Engine.Frames(60);
		Assert.InRange(asparagus.health, 0.7505, 0.7515);
		rain.rateOverTime = 0;
		Engine.Frame();
		// Animation speed is health × 48 + 1: 0.751 gives about 37.05 frames a second.
		Assert.Equal((float)(asparagus.health * 2) * 24 + 1, asparagus.theAnimator.frameRate);
		Assert.Equal(asparagus.WheatGratient.Evaluate((float)asparagus.health), plant.GetComponent<Renderer>().material.color);
		// A decay of 60 a frame empties the health at once: the animation stops and the component
		// is destroyed.
		asparagus.healthDecreasePerFrame = 60;
		Engine.Frame();
		Assert.False(animation.isPlaying);
		Assert.True(asparagus == null);

		// With no Renderer of its own, its children take the colour.
		Asparagus bare = new GameObject("Bare").AddComponent<Asparagus>();
		bare.WheatGratient = BlackToWhite();
		bare.theAnimator = new AnimationClip();
		bare.healthDecreasePerFrame = 0;
		GameObject leaf = new GameObject("Leaf");
		leaf.transform.parent = bare.transform;
		leaf.AddComponent<MeshRenderer>();
		Engine.Frame();
		// Checked at the start health, 0.75, with no rain here.
		Assert.Equal(bare.WheatGratient.Evaluate(0.75f), leaf.GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void BlendSurroundingGrowsToTheNearestColliderOnItsLayersAndTakesItsColour()
	{
		Box("Near", new Vector3(1, 0, 0)).AddComponent<MeshRenderer>();
		GameObject wall = Box("Wall", new Vector3(3, 0, 0), 8);
		wall.AddComponent<MeshRenderer>().material.color = Color.red;
		GameObject blend = new GameObject("Blend");
		blend.SetActive(false);
		blend.AddComponent<MeshRenderer>();
		BlendSurrounding surrounding = blend.AddComponent<BlendSurrounding>();
		// Only layer 8 counts, so the nearer box at x 1 on layer 0 is passed over for the red wall
		// at x 3; the radius ends between 2.5 and 3.
		surrounding.colourLayers = 1 << 8;
		blend.SetActive(true);
		Engine.Frame();
		Assert.InRange(surrounding.rad, 2.5f, 3);
		Assert.Equal(Color.red, blend.GetComponent<Renderer>().material.color);

		// A collider whose Renderer is on a child gives that child's colour.
		GameObject hedge = Box("Hedge", new Vector3(0, 0, 3), 9);
		GameObject leaves = new GameObject("Leaves");
		leaves.transform.parent = hedge.transform;
		leaves.AddComponent<MeshRenderer>().material.color = Color.green;
		// Switching to layer 9 takes the hedge's child colour on the next frame.
		surrounding.colourLayers = 1 << 9;
		Engine.Frame();
		Assert.Equal(Color.green, blend.GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void CloudFluffBuildsTangentsAtAwakeAndStart()
	{
		GameObject cloud = new GameObject("Fluff");
		// Inactive while the mesh is set, so the tangents are built on activation, before any
		// frame.
		cloud.SetActive(false);
		CloudFluff fluff = cloud.AddComponent<CloudFluff>();
		fluff.mThe = Triangle(1);
		cloud.SetActive(true);
		// With u running along +x the first tangent is (1, 0, 0) with w -1.
		Vector4 t = fluff.mThe.tangents[0];
		Assert.Equal((1f, 0f, 0f, -1f), (t.x, t.y, t.z, t.w));
		// Emptied tangents are built again on the first frame, one per vertex.
		fluff.mThe.tangents = new Vector4[0];
		Engine.Frame();
		Assert.Equal(3, fluff.mThe.tangents.Length);
	}

	[Fact]
	public void MeshCombineJoinsTheChildMeshesInTheRootsSpace()
	{
		GameObject root = new GameObject("Root");
		root.transform.position = new Vector3(5, 0, 0);
		root.AddComponent<MeshFilter>();
		MeshCombine combine = root.AddComponent<MeshCombine>();
		for (int i = 1; i <= 2; i++)
		{
			GameObject part = new GameObject("Part");
			part.transform.parent = root.transform;
			part.transform.localPosition = new Vector3(0, 10 * i, 0);
			part.AddComponent<MeshFilter>().sharedMesh = Triangle(2);
		}
		combine.CombineMeshes();
		Mesh mesh = root.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(6, mesh.vertexCount);
		// Vertex 3 is the second part's first vertex, (-1, -1, 0) raised by 20; it is in the
		// root's space, so the root's x of 5 is not added.
		Near(new Vector3(-1, 19, 0), mesh.vertices[3]);
		// The second part's indices are shifted by the three vertices before it.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, mesh.triangles);
		Assert.Equal(new Vector2(0, 1), mesh.uv[5]);
		Near(new Vector3(5, 0, 0), root.transform.position);
	}

	[Fact]
	public void TileComponentTilesRotatesFlipsAndClearsTheWall()
	{
		Transform wall = new GameObject("Wall").transform;
		GameObject tile = new GameObject("Tile");
		// Triangle(4) is 4 wide, so the copies go at x 4 and 8; ResetNum leaves them.
		tile.AddComponent<MeshFilter>().sharedMesh = Triangle(4);
		TileComponent tiler = tile.AddComponent<TileComponent>();
		tiler.parent = wall;
		tiler.Tile();
		tiler.Tile();
		tiler.ResetNum();
		Assert.Equal(2, wall.childCount);
		int i = 1;
		foreach (Transform copy in wall) Near(new Vector3(4 * i++, 0, 0), copy.position);
		// Rotate turns the tile 90 degrees about y and sets it at (2.5, 0, -2.5); Flip then moves
		// it 5 further along -z.
		tiler.Rotate();
		Near(new Vector3(2.5f, 0, -2.5f), tile.transform.position);
		Assert.Equal(90, tile.transform.eulerAngles.y, 3);
		tiler.Flip();
		Near(new Vector3(2.5f, 0, -7.5f), tile.transform.position);
		tiler.DestroyWall();
		Assert.Equal(0, wall.childCount);
	}

	[Fact]
	public void FlyerMovesAlongItsFacingAndStopsAtABox()
	{
		GameObject flyer = new GameObject("Flyer");
		// Yaw 90 faces +x; Up moves 0.1 a frame, 0.6 in six frames, until it stops at x 2, short
		// of the box at x 3.
		flyer.transform.eulerAngles = new Vector3(0, 90, 0);
		flyer.AddComponent<FPSFlyerMouse>();
		Box("Wall", new Vector3(3, 0, 0));
		Engine.Hold(KeyCode.UpArrow);
		Engine.Frames(6);
		Near(new Vector3(0.6f, 0, 0), flyer.transform.position);
		Engine.Frames(60);
		Near(new Vector3(2, 0, 0), flyer.transform.position, 0.01f);
	}

	[Fact]
	public void PhysicsFlyerIsPushedAlongItsFacing()
	{
		GameObject flyer = new GameObject("Flyer");
		flyer.AddComponent<FPSFlyerMousePhysics>();
		// The test adds no Rigidbody, yet one is there once the script is added.
		Rigidbody body = flyer.GetComponent<Rigidbody>();
		body.useGravity = false;
		// Right and down push 0.1 a frame along x and -z; gravity is off, so y stays 0.
		Engine.Hold(KeyCode.RightArrow, KeyCode.DownArrow);
		Engine.Frames(6);
		Near(new Vector3(0.6f, 0, -0.6f), body.velocity);
	}

	[Fact]
	public void WalkerMovesAlongTheCameraStaysOnTheMapAndHitsDrainPower()
	{
		GameObject gauge = new GameObject("Power");
		Power power = gauge.AddComponent<Power>();
		// Power is disabled so only the walker's hits change the slider.
		power.enabled = false;
		power.slider = gauge.AddComponent<Slider>();
		power.slider.value = 1;
		GameObject walker = Box("Walker", new Vector3(200, 0, 200));
		Rigidbody body = walker.AddComponent<Rigidbody>();
		body.isKinematic = true;
		PlayerMainScript walk = walker.AddComponent<PlayerMainScript>();
		walk.cam = new GameObject("Camera").transform;
		// With the camera yawed 90, Right moves along -z: 3 units in 30 frames.
		walk.cam.eulerAngles = new Vector3(0, 90, 0);
		Engine.Hold(KeyCode.RightArrow);
		Engine.Frames(30);
		Near(new Vector3(200, 0, 197), walker.transform.position, 1e-3f);
		// Outside the map the walker is pulled back to x 397, z 0 in one frame, at no power cost.
		walker.transform.position = new Vector3(500, 0, -5);
		Engine.Frame();
		Assert.Equal((397f, 0f), (walker.transform.position.x, walker.transform.position.z));
		Assert.Equal(1, power.slider.value);
		// A rock at the walker's spot costs nothing while the body is kinematic; once it is not,
		// the hit takes 0.1.
		Box("Rock", walker.transform.position);
		Engine.Frame();
		Assert.Equal(1, power.slider.value);
		body.isKinematic = body.useGravity = false;
		Engine.Frame();
		Assert.Equal(0.9f, power.slider.value, 5);
	}

	[Fact]
	public void ParticleHitsAreLogged()
	{
		StringWriter log = new StringWriter();
		Engine.Log = log;
		Box("Target", Vector3.zero).AddComponent<ParticleCollision>();
		Rain(new Vector3(0, 10, 0), 60);
		Engine.Frame();
		// The log should hold the line ou followed by the particle object's name, Rain.
		Assert.Contains("ou" + log.NewLine + "Rain" + log.NewLine, log.ToString());
	}

	[Fact]
	public void BenchmarkSpawnsTextMeshProOrTextMeshLabels()
	{
		Benchmark03 bench = new GameObject("Bench").AddComponent<Benchmark03>();
		bench.NumberOfNPC = 3;
		Engine.Frame();
		int count = 0;
		// Each label is found by the default object name, checked and removed so the next Find
		// gets another.
		for (GameObject label; (label = GameObject.Find("New Game Object")) != null; count++)
		{
			TextMeshPro text = label.GetComponent<TextMeshPro>();
			Assert.Equal(("@", 96f, TextAlignmentOptions.Center), (text.text, text.fontSize, text.alignment));
			Object.DestroyImmediate(label);
		}
		Assert.Equal(3, count);

		Benchmark03 meshes = new GameObject("Bench").AddComponent<Benchmark03>();
		// SpawnType 1 makes a TextMesh instead, whose renderer shares the font's material.
		meshes.SpawnType = 1;
		meshes.NumberOfNPC = 1;
		meshes.TheFont = new Font();
		Engine.Frame();
		TextMesh mesh = GameObject.Find("New Game Object").GetComponent<TextMesh>();
		Assert.Equal("@", mesh.text);
		Assert.Same(meshes.TheFont.material, mesh.GetComponent<Renderer>().sharedMaterial);
	}
}
