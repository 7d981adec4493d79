// Runs the start (the game as a player launches it) with a script of input commands, in a save
// folder of the test's own, and returns what it printed.
using System;
using System.Diagnostics;
using System.IO;

static class Launch {
	public static string NewSaveFolder () {
		string dir = Path.Combine (Path.GetTempPath (), "boat-race-test-" + Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (dir);
		return dir;
	}

	public static string Run (string saveFolder, params string[] script) {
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
		using (Process p = Process.Start (info)) {
			var error = p.StandardError.ReadToEndAsync ();
			string output = p.StandardOutput.ReadToEnd ();
			if (!p.WaitForExit (300000))
				p.Kill ();
			return output + error.Result;
		}
	}
}
