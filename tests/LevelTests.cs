/*
 * Drives the game's level scenes through the Play helpers. Each test loads a scene, runs frames,
 * presses keys or clicks named buttons, then checks what the level objects, PlayerPrefs and the
 * active scene show. Harvest and FixedHarvest give a crop weight known to the kilogram, so the win
 * and lose rules can be checked exactly. Timing checks count 60 frames to a second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The level (LevelControler) through the example's level scenes.</summary>
public class LevelTests : Play
{
	/// <summary>
	/// Sums every potato's health under Potatoes and turns it into whole kilograms, 100 per unit,
	/// floored: healths 0.755 and 0.5 give 125.5, so 125.
	/// </summary>
	static int Harvest(LevelControler level)
	{
		float health = 0;
		foreach (Potatos p in level.Potatoes.GetComponentsInChildren<Potatos>()) health += p.health;
		return (int)Mathf.Floor(health * 100);
	}

	// No clouds, no decay: 24 potatoes at 0.75 weigh exactly 1800 kg, and the round lasts a second.
	static LevelControler FixedHarvest(string scene, float healthToWin)
	{
		LevelControler level = Load(scene);
		// With the clouds gone no rain reaches the crop, so each health stays at its start value.
		Object.DestroyImmediate(GameObject.Find("Clouds"));
		foreach (Potatos p in level.Potatoes.GetComponentsInChildren<Potatos>()) p.healthDecreasePerSecond = 0;
		level.lengthOfPlay = 1;
		level.HealthToWin = healthToWin;
		return level;
	}

	[Fact]
	public void IntroRoundHarvestAndWinStartTheTotalThenNextLoadsLevel2()
	{
		// Total starts at 500 so the later check can tell that Level1 sets it to its own harvest
		// instead of adding to it.
		PlayerPrefs.SetInt("Total", 500);
		LevelControler level = Load("Level1");
		// Ten frames into the intro time is still stopped and the newspaper is up; the first
		// Return swaps it for the instructions, the second starts play at normal speed.
		Engine.Frames(10);
		Assert.Equal(0, Time.timeScale);
		Assert.True(level.NewsPaper1.gameObject.activeSelf);
		Press(KeyCode.Return);
		Assert.False(level.NewsPaper1.gameObject.activeSelf);
		Assert.Equal(level.Instructions, level.PlayText.text);
		Press(KeyCode.Return);
		Assert.Equal(1, Time.timeScale);
		Assert.False(level.PlayUI.activeInHierarchy);
		Engine.Frame();
		Assert.Equal("You have 9 days left of the rainy season", level.Timer.text);
		// The countdown goes from 9 days at the start to 1 day once 17 seconds of level time have
		// passed.
		Until(() => Time.timeSinceLevelLoad > 17);
		Assert.Equal("You have 1 day left of the rainy season", level.Timer.text);

		// With nothing to beat, any harvest wins; the ending also removes the power script and
		// hides every potato's second renderer.
		level.HealthToWin = 0;
		Until(() => level.LetterEnding.activeSelf);
		Assert.True(level.powerScript == null);
		Assert.All(level.Potatoes.GetComponentsInChildren<Potatos>(), p => Assert.False(p.a[1].gameObject.activeSelf));
		int kg = Harvest(level);
		Assert.Equal(kg + " kg", level.Kg.text);
		Assert.Same(level.Win, level.LetterEnding.GetComponent<Image>().sprite);
		// Total equals this level's kilograms alone, not 500 plus them.
		Assert.Equal(kg, PlayerPrefs.GetInt("Total"));
		Press(KeyCode.Return);
		Assert.Equal("Level2", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AHarvestOnlyEqualToHealthToWinLosesKeepsTheTotalAndEnterRestarts()
	{
		PlayerPrefs.SetInt("Total", 500);
		// Exactly 1800 kg against 1800 to win is a loss, so winning needs strictly more.
		LevelControler level = FixedHarvest("Level2", 1800);
		Until(() => level.LetterEnding.activeSelf);
		Assert.Equal("1800 kg", level.Kg.text);
		Assert.Same(level.Lose, level.LetterEnding.GetComponent<Image>().sprite);
		Assert.False(level.NextLevelButton.activeSelf);
		Assert.Equal(500, PlayerPrefs.GetInt("Total"));
		// Return after a loss reloads the same scene; NotSame shows a fresh controller was made.
		Press(KeyCode.Return);
		Assert.Equal("Level2", SceneManager.GetActiveScene().name);
		Assert.NotSame(level, Level.Controler);
	}

	[Fact]
	public void Level5AddsToTheTotalCountsItUpAndThePauseRestartTakesTheWinBack()
	{
		PlayerPrefs.SetInt("Total", 500);
		// 1800 kg against 1799 wins, so Total goes from 500 to 2300.
		LevelControler level = FixedHarvest("Level5", 1799);
		// Waits for the count-up to finish: total text set, counter hidden and the letter back up.
		Until(() => level.TotalKg.text != null && !level.TotalCounter.activeSelf && level.LetterParent.activeSelf);
		Assert.Equal(2300, PlayerPrefs.GetInt("Total"));
		Assert.Equal("2300 kg", level.TotalKg.text);
		// Restart from the pause menu puts Total back to 500, undoing the win; the reload happens
		// on the next frame.
		Press(KeyCode.Escape);
		Assert.True(Program.Click("Restart"));
		Assert.Equal(500, PlayerPrefs.GetInt("Total"));
		Engine.Frame();
		Assert.Equal("Level5", SceneManager.GetActiveScene().name);
		Assert.NotSame(level, Level.Controler);
	}

	[Fact]
	public void PowerDrainsWithDistanceBlinksLowAndRunsOut()
	{
		LevelControler level = Load("Level2");
		Engine.Frames(10);
		Power power = level.powerScript;
		Slider slider = GameObject.Find("Power").GetComponent<Slider>();
		// Moving the drain point 10 units costs 10 × 0.05 × 0.04 = 0.02 of the slider, leaving
		// 0.98.
		power.decreasseOnMove.position += new Vector3(10, 0, 0);
		Engine.Frames(2);
		Assert.Equal(1 - 10 * 0.05f * 0.04f, slider.value, 4);
		slider.value = 0.05f;
		Engine.Frames(2);
		Assert.True(power.warning.activeSelf);
		// At 0 the test waits for time to run at 5; by then the run-out screen is up, movement is
		// off and the low-power warning hidden.
		slider.value = 0;
		Until(() => Time.timeScale == 5, 100);
		Assert.True(power.RunOutOfPowerUI.activeSelf);
		Assert.False(power.movment.enabled);
		Assert.False(power.warning.activeSelf);
	}

	[Fact]
	public void PlayerTurnsDrivesStaysInTheMapAndACrashDrainsPower()
	{
		LevelControler level = Load("Level2");
		Engine.Frames(10);
		PlayerMain player = level.powerScript.movment;
		Slider slider = GameObject.Find("Power").GetComponent<Slider>();
		Vector3 start = player.transform.position;
		// Space with the right arrow turns the tractor, yaw between 1 and 90 after 10 frames,
		// without moving it.
		Engine.Hold(KeyCode.Space, KeyCode.RightArrow);
		Engine.Frames(10);
		Assert.InRange(player.transform.eulerAngles.y, 1, 90);
		Near(start, player.transform.position);

		// Driving past z 120 crashes: within 20 frames the slider drops by more than 0.09, and
		// after release the tractor rests at height 25 between z 120 and 121.1.
		Engine.Hold(KeyCode.UpArrow);
		Until(() => player.transform.position.z > 120, 100);
		float before = slider.value;
		Until(() => slider.value < before - 0.09f, 20);
		Engine.Hold();
		Engine.Frames(5);
		Assert.Equal(25, player.transform.position.y);
		Assert.InRange(player.transform.position.z, 120, 121.1f);

		// A position outside the map is pulled back in one frame: (10, 25, 400) becomes (50, 25,
		// 350).
		player.transform.position = new Vector3(10, 25, 400);
		Engine.Frame();
		Near(new Vector3(50, 25, 350), player.transform.position);
	}

	[Fact]
	public void UmbrellasFollowThePlayerOnceItIsStill()
	{
		LevelControler level = Load("Level2");
		PlayerMain player = level.powerScript.movment;
		Engine.Frames(3);
		Assert.False(player.umbrellas.enabled);
		// After the umbrellas are moved by (1, 0, 2) and ten frames pass they are enabled, then
		// keep their offset from the player, here (1, 3, 2).
		player.umbrellas.transform.position += new Vector3(1, 0, 2);
		Engine.Frames(10);
		Assert.True(player.umbrellas.enabled);
		player.transform.position += new Vector3(20, 0, 10);
		Engine.Frame();
		Near(player.transform.position + new Vector3(1, 3, 2), player.umbrellas.transform.position);
	}

	[Fact]
	public void PotatoesGainFromRainDecayWithoutAndTheProngHarvestsThem()
	{
		LevelControler level = Load("Level2");
		Object.DestroyImmediate(GameObject.Find("Clouds"));
		Potatos[] crop = level.Potatoes.GetComponentsInChildren<Potatos>();
		GameObject rain = new GameObject("Rain");
		rain.transform.position = crop[0].transform.position + new Vector3(0, 20, 0);
		ParticleSystem.EmissionModule emission = rain.AddComponent<ParticleSystem>().emission;
		emission.rateOverTime = 120;
		// After 60 frames the watered potato has risen to 0.8–0.83 while its unwatered neighbour
		// fell from 0.75 to 0.72.
		Engine.Frames(60);
		Assert.InRange(crop[0].health, 0.8f, 0.83f);
		Assert.Equal(0.72f, crop[1].health, 4);
		// The colour is checked against the gradient at a health 0.03 × 0.02 = 0.0006 above the
		// current one.
		Assert.Equal(crop[1].colour.Evaluate(crop[1].health + 0.03f * 0.02f).g, crop[1].a[1].material.color.g, 4);

		// Driving along z at 40 for 3 seconds passes over the crop: every second renderer is
		// hidden but each sensor stays active.
		level.Tractor.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 40);
		Engine.Frames(180);
		Assert.All(crop, p => Assert.False(p.a[1].gameObject.activeSelf));
		Assert.All(crop, p => Assert.True(p.sensor.gameObject.activeInHierarchy));
		// With the rain gone, a harvested potato only decays.
		Object.DestroyImmediate(rain);
		Engine.Frames(6);
		// Six frames are a tenth of a second; at the 0.03 a second seen above that costs about
		// 0.003, hence the 0.002–0.004 window.
		float health = crop[0].health;
		Engine.Frames(6);
		Assert.InRange(crop[0].health, health - 0.004f, health - 0.002f);
	}

	[Fact]
	public void CloudsSpawnRainTakeTheGradientKeepTheirHeightAndLeaveAtCycle7()
	{
		Load("Level2");
		CloudManager manager = GameObject.Find("Clouds").GetComponent<CloudManager>();
		Engine.Frames(120);
		Assert.InRange(manager.CloudSpawn.Count, manager.minClouds, manager.maxClounds);
		GameObject cloud = manager.CloudSpawn[0];
		CloudMovementest move = cloud.GetComponent<CloudMovementest>();
		Assert.InRange(move.height, 20, 29);
		// Dropped above its height, the cloud is set to height + 6 within one frame and keeps
		// moving.
		cloud.transform.position = new Vector3(170, 40, 160);
		Engine.Frame();
		Assert.Equal(move.height + 6, cloud.transform.position.y, 3);
		Assert.NotEqual(Vector3.zero, cloud.GetComponent<Rigidbody>().velocity);
		Assert.Equal(manager.cloudColourGrandant.Evaluate(move.cycle / 7), cloud.GetComponent<Renderer>().material.color);
		// Rain rate is a triangle over the cycle: round(133.333 × 3.75) = 500 at cycle 3.75, 67 at
		// cycle 7.
		Assert.Equal(Mathf.Round(133.333f * (15f / 4 - System.Math.Abs(15f / 4 - move.cycle))), cloud.GetComponentInChildren<ParticleSystem>().emission.rateOverTime.constant);

		// One frame from 6.999 the cycle passes 7: the cloud is destroyed and dropped from
		// CloudSpawn.
		move.cycle = 6.999f;
		Engine.Frame();
		Assert.True(cloud == null);
		Assert.DoesNotContain(cloud, manager.CloudSpawn);
	}

	[Fact]
	public void WindZonesFaceARandomYawAndGustForFourFrames()
	{
		Load("Level2");
		MyWindZone wind = GameObject.Find("Wind").GetComponent<MyWindZone>();
		Engine.Frame();
		// After the first frame the wind has only a yaw and blows along its forward vector.
		Near(new Vector3(0, wind.transform.eulerAngles.y, 0), wind.transform.eulerAngles);
		Near(wind.transform.forward, wind.direction);
		// A gustChance of 5 brings a gust within 200 frames; it has strength 1.5, still does three
		// frames later and is gone on the next.
		wind.gustChance = 5;
		Until(() => wind.direction.magnitude > 1.4f, 200);
		wind.gustChance = 1e9f;
		Engine.Frames(3);
		Assert.Equal(1.5f, wind.direction.magnitude, 3);
		Engine.Frame();
		Near(wind.transform.forward, wind.direction);
	}

	[Fact]
	public void PauseTogglesRestoresTheEarlierTimeScaleAndQuitsAfterTheByeScreen()
	{
		Load("Level2");
		Engine.Frames(5);
		PauseManager pause = GameObject.Find("Pause").GetComponent<PauseManager>();
		// Pausing from 0.5 stops time and hides the rain sound; unpausing must give back 0.5, not
		// 1.
		Time.timeScale = 0.5f;
		Press(KeyCode.Escape);
		Assert.True(pause.PauseUI.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.False(pause.RainSound.activeSelf);
		Press(KeyCode.Escape);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(pause.RainSound.activeSelf);
		Engine.Focus(false);
		Assert.True(pause.PauseUI.activeSelf);
		// A second focus loss leaves the game paused rather than toggling it.
		Engine.Focus(false);
		Assert.True(pause.PauseUI.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Program.Click("Resume"));
		Assert.False(pause.PauseUI.activeSelf);
		Assert.Equal(0.5f, Time.timeScale);
		// Click gives false for Resume once the menu is closed, and for a name no button has.
		Assert.False(Program.Click("Resume"));
		Assert.False(Program.Click("Nothing"));

		Press(KeyCode.Escape);
		// Quit first shows the bye screen; the player quits only later, within 100 frames.
		Assert.True(Program.Click("Quit"));
		Assert.False(Engine.HasQuit);
		Assert.True(pause.bye.activeSelf);
		Until(() => Engine.HasQuit, 100);
	}

	[Fact]
	public void EndingCameraFallsToItsHeightAndTurnsToTheTractor()
	{
		LevelControler level = Load("Level2");
		LookTowards look = level.CameraOrientation;
		look.enabled = true;
		// 180 frames bring the camera just under height 30 facing the tractor; a dot product above
		// 0.99 is within about 8 degrees.
		Engine.Frames(180);
		Assert.InRange(look.transform.position.y, 29.5f, 30);
		Vector3 toTractor = (level.Tractor.position - look.transform.position).normalized;
		Assert.True(Vector3.Dot(look.transform.forward, toTractor) > 0.99f);
	}

	[Fact]
	public void MuteSwitchesTheSoundsAndTheNextSceneRestoresIt()
	{
		Load("Level2");
		// Mute hides the audio and swaps the sprite; loading Level3 keeps both, so the state
		// outlives the scene.
		Assert.True(Program.Click("MuteButton"));
		Mute mute = GameObject.Find("MuteButton").GetComponent<Mute>();
		Assert.False(mute.theAudio.activeSelf);
		Assert.Same(mute.mute, mute.button.sprite);
		SceneManager.LoadScene("Level3");
		Engine.Frame();
		mute = GameObject.Find("MuteButton").GetComponent<Mute>();
		Assert.False(mute.theAudio.activeSelf);
		Assert.Same(mute.mute, mute.button.sprite);
	}

	[Fact]
	public void ChangeSceneReloadsLoadsTheNextWithoutLoadingUiOrANamedOneWithIt()
	{
		LevelControler level = Load("Level2");
		ChangeScene change = level.NextLevelButton.GetComponent<ChangeScene>();
		// next loads the following build index without the loading screen, index 2 being Level3;
		// current shows it and reloads Level3; a name loads that scene.
		change.ChangeSceneFunction("next");
		Assert.False(change.LoadingUI.activeSelf);
		Engine.Frame();
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		change = Level.Controler.RestartButton.GetComponent<ChangeScene>();
		change.ChangeSceneFunction("current");
		Assert.True(change.LoadingUI.activeSelf);
		Engine.Frame();
		Assert.Equal("Level3", SceneManager.GetActiveScene().name);
		Level.Controler.RestartButton.GetComponent<ChangeScene>().ChangeSceneFunction("Level5");
		Engine.Frame();
		Assert.Equal("Level5", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SunLightFollowsTheGameHour()
	{
		Load("Level2");
		Engine.Frames(30);
		// Each second is 200 game seconds; the hour of day over 3 plus 0.8 is the intensity, so at
		// Time.time 54 the hour is 3 and the intensity 1.8.
		Assert.Equal(Time.time * 200 / 3600 % 24 / 3 + 0.8f, GameObject.Find("Sun").GetComponent<Light>().intensity, 4);
	}

	[Fact]
	public void FpsCounterDrawsTheFrameRate()
	{
		Load("Level2");
		Engine.Frame();
		Assert.Equal(new[] { "60 fps" }, Engine.Labels);
	}

	[Fact]
	public void TopDownMapGetsAScreenWideRenderTexture()
	{
		Load("Level2");
		Engine.Frame();
		TopDown topDown = GameObject.Find("TopDown").GetComponent<TopDown>();
		// The map's texture is screen-wide, 256 high and the camera's target; a frame later it is
		// destroyed while the camera still has a target.
		RenderTexture texture = (RenderTexture)topDown.display.texture;
		Assert.Same(texture, topDown.cam.targetTexture);
		Assert.Equal((Screen.width, 256), (texture.width, texture.height));
		Engine.Frame();
		Assert.True(texture == null);
		Assert.True(topDown.cam.targetTexture != null);
	}
}
