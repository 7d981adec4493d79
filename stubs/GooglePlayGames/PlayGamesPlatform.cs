// Stand-in for the Google Play Games plugin: signs in a local player, keeps each board's best reported score and prints a board when shown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		// The plugin's own log lines (sign-in, scores) are printed only while this is on.
		public static bool DebugLogEnabled;

		static PlayGamesPlatform instance;

		readonly LocalUser user = new LocalUser ();
		readonly Dictionary<string, long> bestScores = new Dictionary<string, long> ();

		public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform ();

		// Makes Play Games the platform behind UnityEngine.Social.
		public static PlayGamesPlatform Activate () {
			Social.Active = Instance;
			return Instance;
		}

		static void Log (string line) {
			if (DebugLogEnabled)
				Debug.Log ("Play Games: " + line);
		}

		public ILocalUser localUser => user;

		public void ReportScore (long score, string board, Action<bool> callback) {
			if (!user.authenticated) {
				Log ("score " + score + " not reported, nobody is signed in");
				callback (false);
				return;
			}
			if (!bestScores.TryGetValue (board, out long best) || score > best)
				bestScores[board] = score;
			Log ("score " + score + " reported to " + board);
			callback (true);
		}

		public void ShowLeaderboardUI (string board) {
			Debug.Log ("Leaderboard " + board + ":");
			if (bestScores.TryGetValue (board, out long best))
				Debug.Log ("  1. " + user.userName + "  " + best);
			else
				Debug.Log ("  (no scores yet)");
		}

		public void SignOut () {
			user.authenticated = false;
			Log ("signed out");
		}

		// The player of this device; signing in always succeeds.
		class LocalUser : ILocalUser {
			internal readonly string userName = "Player";

			public bool authenticated { get; internal set; }

			public void Authenticate (Action<bool> callback) {
				authenticated = true;
				Log ("signed in as " + userName);
				callback (true);
			}
		}
	}
}
