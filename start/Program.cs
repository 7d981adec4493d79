// The host: plays Unity's part for the game's scripts. It builds the scene "Game", runs frames on
// the simulated clock and reads the player's input, one command a line, from a script file or
// standard input. What the game logs is printed as it comes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	const float Frame = 1f / 60f;

	static Vector2 touch = new Vector2 (Screen.width / 2f, Screen.height / 2f);
	static bool held;

	public static int Main (string[] args) {
		TextReader input = args.Length > 0 ? new StreamReader (args[0]) : Console.In;
		Scene.Register ();
		Host.LoadScene ("Game");
		string line;
		while (!Host.quitRequested && (line = input.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#"))
				continue;
			Host.output.WriteLine ("> " + line);
			Run (line);
		}
		Host.Leave ();
		return 0;
	}

	static void Run (string line) {
		int space = line.IndexOf (' ');
		string command = space < 0 ? line : line.Substring (0, space);
		string argument = space < 0 ? "" : line.Substring (space + 1).Trim ();
		switch (command) {
		case "wait":
			Host.Run (float.Parse (argument, CultureInfo.InvariantCulture), Frame);
			break;
		case "hold":
			Touch (true);
			break;
		case "release":
			Touch (false);
			break;
		case "tap":
			Touch (true);
			Touch (false);
			break;
		case "drag":
			Drag (float.Parse (argument, CultureInfo.InvariantCulture));
			break;
		case "click":
			Click (argument);
			break;
		case "key":
			Key ((KeyCode)Enum.Parse (typeof (KeyCode), argument, true));
			break;
		case "slide":
			Slide (argument);
			break;
		case "console":
			Rennotra.Console.isEnabled = true;
			// As from the console's input event: what the line throws is logged and the game goes on.
			try {
				Rennotra.Console.instance.Submit (argument);
			} catch (Exception e) {
				Debug.LogException (e);
			}
			Rennotra.Console.isEnabled = false;
			Host.Step (Frame);
			break;
		case "show":
			Show ();
			break;
		case "quit":
			Application.Quit ();
			break;
		default:
			Host.output.WriteLine ("unknown command: " + line);
			break;
		}
	}

	static void Touch (bool down) {
		held = down;
		Host.SetTouch (held, touch);
		Host.Step (Frame);
	}

	// Moves the finger dx pixels sideways over 0.2 s, pressing it first if it is up and lifting it
	// after (the next touch then comes down where this one did).
	static void Drag (float dx) {
		bool wasHeld = held;
		if (!wasHeld)
			Touch (true);
		for (int i = 0; i < 12; i++) {
			touch.x += dx / 12f;
			Host.SetTouch (true, touch);
			Host.Step (Frame);
		}
		if (!wasHeld) {
			Touch (false);
			touch.x -= dx;
		}
	}

	static void Key (KeyCode key) {
		Host.SetKey (key, true);
		Host.Step (Frame);
		Host.SetKey (key, false);
		Host.Step (Frame);
	}

	// Clicks the first active object of that name that takes the click; "NAME N", the N-th active one
	// (1 the first), counted as show lists the buttons.
	static void Click (string argument) {
		int space = argument.LastIndexOf (' '), n = 1;
		bool numbered = space > 0 && int.TryParse (argument.Substring (space + 1), out n);
		string name = numbered ? argument.Substring (0, space) : argument;
		IEnumerable<Transform> named = UnityEngine.Object.FindObjectsOfType<Transform> ().Where (t => t.name == name);
		if (numbered)
			named = named.Where (t => t.GetComponent<Button> () == null || t.GetComponent<Button> ().interactable).Skip (n - 1).Take (1);
		bool clicked = named.Any (t => Host.Click (t.gameObject));
		Host.output.WriteLine (clicked ? "clicked " + argument : "nothing to click: " + argument);
		Host.Step (Frame);
	}

	// Moves the active slider of that name to the value, as a finger dragging it would.
	static void Slide (string argument) {
		int space = argument.LastIndexOf (' ');
		string name = argument.Substring (0, space);
		Slider slider = UnityEngine.Object.FindObjectsOfType<Slider> ().FirstOrDefault (s => s.name == name && s.interactable);
		if (slider != null)
			slider.value = float.Parse (argument.Substring (space + 1), CultureInfo.InvariantCulture);
		Host.output.WriteLine (slider != null ? "slid " + name + " to " + slider.value.ToString (CultureInfo.InvariantCulture) : "nothing to slide: " + name);
		Host.Step (Frame);
	}

	// The open screens with the texts and buttons they show, then the player's numbers.
	static void Show () {
		var groups = new Dictionary<string, List<string>> ();
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text> ())
			if (!string.IsNullOrEmpty (t.text))
				Group (groups, t).Add ("\"" + t.text + "\"");
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button> ())
			if (b.interactable)
				Group (groups, b).Add ("[" + b.name + "]");
		var open = UnityEngine.Object.FindObjectsOfType<MenuScreen> ().Select (s => s.name).ToList ();
		Host.output.WriteLine ("screens: " + string.Join (", ", open));
		foreach (var group in groups)
			Host.output.WriteLine ("  " + group.Key + ": " + string.Join (" ", group.Value));
		ShipSkin boat = The.playerControl != null ? The.playerControl.GetComponentInChildren<ShipSkin> () : null;
		Host.output.WriteLine (string.Format (CultureInfo.InvariantCulture, "state: {0}  level: {1}  coins: {2}  run coins: {3}  gems: {4}  boat: {5}",
			The.gameLogic != null ? The.gameLogic.gameState.ToString () : "-", Var.startingLevel, Var.totalScore, Var.score, Var.secondCurrency,
			boat != null ? boat.name : "-"));
		Host.output.WriteLine (string.Format (CultureInfo.InvariantCulture, "options: sound {0}  vibration {1}  sensitivity {2}",
			Audio.enabled ? "on" : "off", Vibration.isEnabled ? "on" : "off", Var.controlSensitivity));
	}

	// Texts and buttons are listed under the screen they are on, the rest under "hud".
	static List<string> Group (Dictionary<string, List<string>> groups, Component c) {
		MenuScreen screen = c.GetComponentInParent<MenuScreen> ();
		string key = screen != null ? screen.name : "hud";
		if (!groups.TryGetValue (key, out List<string> list))
			groups[key] = list = new List<string> ();
		return list;
	}
}
