// The start of the game, playing the engine's part: loads the first scene, then reads one command a
// line from standard input as the player's input, runs frames, and prints a state line for the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	
	public static void Main (string[] args) {
		bool quit = false;
		// Application.Quit raises quitting, so a script that quits ends the loop after its current
		// command; the end of input ends it as well.
		Application.quitting += () => quit = true;
		// With a "keyboard" argument, levels drive with CarInput; without it, CarInputMobile is
		// the enabled input.
		Scenes.Setup(args.Contains("keyboard"));
		// Setup has to run first: LoadLevel calls Engine.build and loadedLevel searches
		// Engine.scenes, and Setup assigns both.
		Application.LoadLevel("0Main");
		string line;
		while (!quit && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			// As Unity does, an error in a script is reported and the game goes on.
			try {
				Run(line);
			}
			catch (Exception e) {
				// Scripts run through reflection, which wraps their exceptions, so the inner
				// exception's message is the one the script threw.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}
	
	public static void Run (string line) {
		// A blank line gives no words, so FirstOrDefault returns null and the line falls through
		// to "unknown".
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault()) {
			case "click":	// What a UI button's OnClick does
				// Find sees only active objects, so clicking a hidden or absent object throws and
				// is reported as an error. An optional fourth word is passed as a string and
				// converted to the method's parameter type, so "click Menu GoLevel 5" passes the
				// int 5.
				GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
				break;
			case "key":
				// The parse ignores case, so "escape" gives KeyCode.Escape. The key stays down for
				// one frame only, because Frame clears the keys.
				Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
				break;
			case "axis":
				Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "enter":
			case "exit":
				// Simulates a trigger contact on the level's Destination. "Player" passes a wheel
				// collider; any other tag passes a new object carrying that tag.
				GameObject.Find("Destination").SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Scenes.Touching(words[1]));
				break;
			case "wait":
				// Frames are a fixed 0.02 seconds, and the wait is rounded to a whole number of
				// frames: "wait 1.1" runs 55 frames and "wait 0.02" runs one.
				for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / 0.02f); i > 0; i--) {
					Engine.Frame(0.02f);
				}
				Console.WriteLine(State());
				break;
			default:
				Console.WriteLine("unknown: " + line);
				break;
		}
	}
	
	static string On (string name) {
		return GameObject.Find(name) != null ? "on" : "off";
	}
	
	static string State () {
		string prefs = string.Format(CultureInfo.InvariantCulture, "AppParkIt {0}, AppParkItLast {1}, volume {2}",
			PlayerPrefs.GetInt("AppParkIt"), PlayerPrefs.GetInt("AppParkItLast"), AudioListener.volume);
		if (Application.loadedLevel == 0) {
			// Lists the level numbers whose menu buttons are interactable. Buttons 1 to 20 must
			// all be found, or this throws.
			string open = string.Join(" ", Enumerable.Range(1, 20).Where(i => GameObject.Find("button" + i).GetComponent<Button>().interactable));
			// Reports "levels" whenever the main panel is not found.
			return string.Format("0Main: panel {0}, open levels {1}, soundX {2}, {3}", On("main") == "on" ? "main" : "levels", open, On("soundX"), prefs);
		}
		CarController car = GameObject.Find("Car").GetComponent<CarController>();
		string[] panels = { "controllers", "parkingText", "commons", "pausedScreen", "completeScreen", "failedScreen" };
		// Invariant formatting keeps the decimal point the same on every machine.
		return string.Format(CultureInfo.InvariantCulture, "{0}: countdown {1}, speed {2:F1} at {3} heading {4:F0}, lights {5}, fars {6}, health {7:F2}, title \"{8}\", panels {9}, timeScale {10}, soundX {11}, {12}",
			Application.loadedLevelName, GameObject.Find("countDownText").GetComponent<Text>().text, car.speed, car.transform.position, car.transform.eulerAngles.y,
			On("lights"), On("fars"), GameObject.Find("health").GetComponent<Image>().fillAmount, GameObject.Find("commonsText").GetComponent<Text>().text,
			string.Join(" ", panels.Where(p => GameObject.Find(p) != null)), Time.timeScale, On("soundX"), prefs);
	}
}
