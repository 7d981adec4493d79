// Progress across races and days, through the start: daily missions, boat challenges, the daily
// streak and the leaderboard; and, in-process, the streak's day rules.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class ProgressTests {
	// That player signs in, then wins a race (a double flip on the first wave, in the lane right of
	// the buoys), collects the coins and equips the boat the win unlocked.
	static readonly Lazy<string[]> won = new Lazy<string[]> (() => {
		string save = Launch.Practised ();
		return new[] {
			Launch.Run (save, "wait 3", "click CloseChallengeCompletePopup", "click OpenOptionsButton", "click GoogleLogin"),
			Launch.Run (save, "wait 3", "click CloseChallengeCompletePopup", "wait 1", "hold", "wait 1", "drag 25", "wait 1.2", "drag -25",
				"wait 2.15", "release", "wait 0.6", "hold", "wait 40", "release", "click CloseChallengeCompletePopup", "wait 2",
				"click CollectPoints", "wait 4", "show", "click CloseBoatPopupEquip", "wait 3", "show", "click GoogleLeaderboards")
		};
	});

	// The save as it was left yesterday: the clock can't be turned, the save can.
	static void Yesterday (string save, Action<SaveData, DateTime> edit) {
		string path = Path.Combine (save, "saveData.bin");
		var formatter = new BinaryFormatter ();
		SaveData data;
		using (FileStream file = File.OpenRead (path))
			data = (SaveData)formatter.Deserialize (file);
		edit (data, DateTime.Now.AddDays (-1));
		using (FileStream file = File.Create (path))
			formatter.Serialize (file, data);
	}

	[Fact]
	public void NewDayBringsMissionsThatRacesMoveAndPayAndThatSurviveARestart () {
		string save = Launch.Practised ();
		Yesterday (save, (data, day) => data.missionDate = day.DayOfYear);
		string[] shows = Launch.Shows (Launch.Run (save, "wait 3", "show", "click CloseChallengeCompletePopup", "wait 1", "hold", "wait 12", "release",
			"wait 5", "show", "click CloseChallengeCompletePopup", "wait 2", "click CollectPoints", "wait 4", "hold", "wait 12", "release",
			"wait 5", "show", "click CloseChallengeCompletePopup", "wait 1"));
		Assert.Contains ("screens: MissionScreen\n", shows[0]);
		Assert.Contains ("\"Do 3 flips\" \"0/3\" \"10\" \"Do 3 double flips\" \"0/3\" \"20\" \"Do 2 triple flips\" \"0/2\" \"40\"", shows[0]);
		Assert.Contains ("\"Do 3 flips\" \"2/3\"", shows[1]);
		Assert.Contains ("gems: 0 ", shows[1]);
		Assert.Contains ("\"Do 3 flips\" \"3/3\"", shows[2]);
		Assert.Contains ("gems: 10 ", shows[2]);
		string restarted = Launch.Run (save, "wait 3", "show");
		Assert.Contains ("\"Do 3 flips\" \"3/3\" \"10\" \"Do 3 double flips\" \"0/3\"", restarted);
		Assert.Contains ("gems: 10 ", restarted);
	}

	[Fact]
	public void WonRaceUnlocksTheRacerWhichEquippingSelects () {
		string[] shows = Launch.Shows (won.Value[1]);
		Assert.Contains ("ChallengeCompletePopup: \"Racer\" \"Built for winners\" [CloseBoatPopup] [CloseBoatPopupEquip]", shows[0]);
		Assert.Contains ("boat: Jetski4", shows[0]);
		Assert.StartsWith ("screens: MainScreen\n", shows[1]);
		Assert.Contains ("boat: Racer", shows[1]);
	}

	[Fact]
	public void SignedInWinReportsTheLevelAndTheButtonShowsTheBoard () {
		Assert.Contains ("LEADERBOARD: user logged in", won.Value[0]);
		string race = won.Value[1];
		Assert.Contains ("Play Games: score 1 reported to LEADERBOARD_ID_ANDROID\nLEADERBOARD: successfully added score\nRace won!", race);
		Assert.Contains ("> click GoogleLeaderboards\nLeaderboard LEADERBOARD_ID_ANDROID:\n  1. Player  1\n", race);
	}

	[Fact]
	public void PlayingTheDayAfterGrowsTheStreakAndUnlocksTheTugboat () {
		string save = Launch.Practised ();
		Yesterday (save, (data, day) => { data.lastDay = day.DayOfYear; data.currentYear = day.Year; data.daysInARow = 2; });
		string output = Launch.Run (save, "wait 3", "show");
		Assert.Contains ("Days in a row: 3\n", output);
		Assert.Contains ("ChallengeCompletePopup: \"Tugboat\" \"Slow and steady\"", output);
	}
}

// In-process, alone (Var and The are the game's statics): the streak counts from the day after the
// last day played only.
[CollectionDefinition ("Streak", DisableParallelization = true)]
[Collection ("Streak")]
public class StreakRules {
	[Fact]
	public void StreakGrowsTheDayAfterOnlyAndStartsAgainAfterAGap () {
		Var.savePath = Path.Combine (Launch.NewSaveFolder (), "saveData.bin");
		Var.tutorialCompleted = false;
		new GameObject ().AddComponent<Challenges> ();
		OfflineBonus bonus = new GameObject ().AddComponent<OfflineBonus> ();
		int Streak (DateTime last) {
			Var.lastDay = last.DayOfYear;
			Var.currentYear = last.Year;
			Var.daysInARow = 4;
			bonus.SetDaysInARow ();
			return Var.daysInARow;
		}
		Assert.Equal (5, Streak (DateTime.Now.AddDays (-1)));
		Assert.Equal (4, Streak (DateTime.Now));
		Assert.Equal (1, Streak (DateTime.Now.AddDays (-2)));
	}
}
