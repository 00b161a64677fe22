using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the levels as the player would: reads lines of "&lt;frames&gt; [KeyCode …]" from standard
/// input, runs that many frames holding those keys, or "click &lt;object name&gt;", clicks that
/// button and runs one frame, and prints a status line after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Level.Register();
		SceneManager.LoadScene("Level1");
		Engine.Frame();
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "click")
			{
				if (!Click(string.Join(" ", words, 1, words.Length - 1)))
				{
					Console.WriteLine("cannot use \"" + line + "\": not a shown, interactable button");
					continue;
				}
				Engine.Frame();
				Console.WriteLine(Status());
				continue;
			}
			List<KeyCode> keys = new List<KeyCode>();
			bool readable = int.TryParse(words[0], out int frames) && frames >= 0;
			for (int i = 1; i < words.Length && readable; i++)
			{
				readable = Enum.TryParse(words[i], out KeyCode key) && Enum.IsDefined(key);
				keys.Add(key);
			}
			if (!readable)
			{
				Console.WriteLine("cannot read \"" + line + "\": expected <frames> [KeyCode ...] or click <object name>");
				continue;
			}
			Engine.Hold(keys.ToArray());
			Engine.Frames(frames);
			Engine.Hold();
			Console.WriteLine(Status());
		}
		// A quit already under way (the bye screen shows) is let run out.
		if (GameObject.Find("Bye") == null) Application.Quit();
		while (!Engine.HasQuit) Engine.Frame();
		Console.WriteLine(Status());
	}

	/// <summary>Clicks the named object's button, as the player's pointer would, if it is shown and interactable.</summary>
	public static bool Click(string name)
	{
		GameObject shown = GameObject.Find(name);
		Button button = shown == null ? null : shown.GetComponent<Button>();
		if (button == null || !button.interactable) return false;
		button.onClick.Invoke();
		return true;
	}

	/// <summary>Scene, time, timer text, power, kg text, letter shown, PlayerPrefs "Total", paused.</summary>
	public static string Status()
	{
		LevelControler level = Level.Controler;
		GameObject power = GameObject.Find("Power");
		Image letter = level.LetterEnding.activeInHierarchy ? level.LetterEnding.GetComponent<Image>() : null;
		return string.Format(CultureInfo.InvariantCulture, "{0} t={1:0.00} timer=\"{2}\" power={3:0.00} kg=\"{4}\" letter={5} total={6} paused={7}",
			SceneManager.GetActiveScene().name, Time.time, level.Timer.text, power == null ? 0 : power.GetComponent<Slider>().value,
			level.Kg.text, letter == null ? "none" : letter.sprite.name, PlayerPrefs.GetInt("Total"), GameObject.Find("PauseUI") != null ? "yes" : "no");
	}
}
