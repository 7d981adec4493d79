// Runs the start (the game as a player launches it) with a script of input commands, in a save
// folder of the test's own, and returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

static class Launch {
	public static string NewSaveFolder () {
		string dir = Path.Combine (Path.GetTempPath (), "boat-race-test-" + Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (dir);
		return dir;
	}

	public static string Run (string saveFolder, params string[] script) {
		return Run (saveFolder, false, script);
	}

	// A development build's launch: the only one that opens the debug menu.
	public static string Development (string saveFolder, params string[] script) {
		return Run (saveFolder, true, script);
	}

	static string Run (string saveFolder, bool development, string[] script) {
		string scriptFile = Path.Combine (saveFolder, "script.txt");
		File.WriteAllLines (scriptFile, script);
		var info = new ProcessStartInfo ("dotnet") {
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		info.ArgumentList.Add (Path.Combine (AppContext.BaseDirectory, "Start.dll"));
		info.ArgumentList.Add (scriptFile);
		info.Environment["UNITY_PERSISTENT_DATA_PATH"] = saveFolder;
		info.Environment["UNITY_RANDOM_SEED"] = "7";
		if (development)
			info.Environment["UNITY_DEVELOPMENT_BUILD"] = "1";
		using (Process p = Process.Start (info)) {
			var error = p.StandardError.ReadToEndAsync ();
			string output = p.StandardOutput.ReadToEnd ();
			if (!p.WaitForExit (300000))
				p.Kill ();
			return output + error.Result;
		}
	}

	// A save of a player who has finished the practice race and collected its coins, so the game
	// opens on the menus: one for the whole test run, copied for each test.
	static readonly Lazy<string> practised = new Lazy<string> (() => {
		string dir = NewSaveFolder ();
		Run (dir, "wait 3", "hold", "wait 17", "release", "wait 1", "hold", "wait 25", "release", "click CollectPoints", "wait 5");
		return dir;
	});

	public static string Practised () {
		return Copy (practised.Value);
	}

	public static string Copy (string from) {
		string dir = NewSaveFolder ();
		foreach (string file in Directory.GetFiles (from))
			File.Copy (file, Path.Combine (dir, Path.GetFileName (file)));
		return dir;
	}

	// What each "show" printed, in order.
	public static string[] Shows (string output) {
		return output.Split ("> show\n").Skip (1).Select (s => s.IndexOf ("\n> ") < 0 ? s : s.Substring (0, s.IndexOf ("\n> ") + 1)).ToArray ();
	}
}
