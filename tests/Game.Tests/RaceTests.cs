// The race through the start: the first launch's practice race, a race to the finish and its
// flips, a crash, the pickups and the game over's collect; and, in-process, the knock-back of an
// obstacle hit.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RaceTests {
	// The first launch: the practice race, then its coins collected; the next launch. [0] and [1]
	// are what they printed, [2] a copy of the save between them.
	static readonly Lazy<string[]> launches = new Lazy<string[]> (() => {
		string dir = Launch.NewSaveFolder ();
		string first = Launch.Run (dir, "wait 0.5", "show", "wait 2.5", "show", "hold", "wait 1", "show", "wait 16", "release", "wait 1",
			"hold", "wait 25", "release", "show", "click CollectPoints", "wait 4", "show");
		string saved = Launch.Copy (dir);
		return new[] { first, Launch.Run (dir, "wait 3", "show"), saved };
	});

	// On that save, a tap starts a race: a double flip on the first wave, then full speed to the finish.
	static readonly Lazy<string> race = new Lazy<string> (() => Launch.Run (Launch.Copy (launches.Value[2]), "wait 3",
		"click CloseChallengeCompletePopup", "wait 1", "tap", "show", "hold", "wait 4.2", "release", "wait 1", "show", "hold", "wait 16",
		"release", "show", "click CloseChallengeCompletePopup", "wait 2", "show"));

	// Loading, then the practice race's hints (PRACTICE RACE, HOLD FOR SPEED), gone at the first
	// touch; held, the boat reaches the finish in time, which the slow speed never would.
	[Fact]
	public void FirstLaunchPlaysThePracticeRaceAndTheNextHasItDone () {
		string[] shows = Launch.Shows (launches.Value[0]);
		Assert.Contains ("hud: \"0\" \"0\" \"0\" \"实践比赛\" \"保持速度\" \"LOADING\"\n", shows[0]);
		Assert.Contains ("hud: \"0\" \"0\" \"0\" \"实践比赛\" \"保持速度\"\nstate: MainMenu", shows[1]);
		Assert.StartsWith ("screens: InGame\n  hud: \"0\" \"0\" \"0\"\nstate: Gameplay", shows[2]);
		Assert.Contains ("GameOver: \"练习完成!\" \"奖励\" \"90\" \"收集\" [CollectPoints] [DoublePoints]\n", shows[3]);
		Assert.Contains ("screens: MissionScreen\n", launches.Value[1]);
		Assert.DoesNotContain ("实践比赛", launches.Value[1]);
	}

	// Up the places from sixth to second: the second place's bonus (60) joins the run's coins. The
	// tip goes by the races lost, counted once each: this is the second, after the practice race.
	[Fact]
	public void ATapStartsARaceThatEndsAtTheFinishWithThePlaceBonus () {
		string[] shows = Launch.Shows (race.Value);
		Assert.Contains ("InGame: \"6th\"\nstate: Gameplay", shows[0]);
		Assert.Contains ("InGame: \"5th\"", shows[1]);
		Assert.Contains ("run coins: 25 ", shows[1]);
		Assert.Contains ("GameOver: \"位置\" \"2nd\" \"更多翻转提供更高的速度提升\" \"奖励\" \"85\"", shows[3]);
		Assert.Contains ("state: GameOver  level: 0  coins: 175  run coins: 85 ", shows[3]);
		Assert.Contains ("Analytics: level_complete level_index=0", race.Value);
	}

	// In that race the wave lifts the boat (a jump), held it flips twice, let go it lands upright:
	// the boost's pulse, the FLIP BOOST x2 popup and 10 coins a flip.
	[Fact]
	public void FlipsLandedUprightGiveTheBoostAndTheFlipCoins () {
		string landing = race.Value.Substring (race.Value.IndexOf ("> release"));
		Assert.StartsWith ("> release\n> wait 1\nVibration: Impact Heavy\n> show\n", landing);
		Assert.Contains ("InGame: \"5th\" \"<size=70>翻转提升 x2</size>\" \"+20\"\nstate: Gameplay  level: 0  coins: 90  run coins: 25 ", landing);
		Assert.Contains ("\"Do 5 jumps\" \"1/5\"", Launch.Shows (race.Value)[2]);
	}

	// Held all the way, the boat still flips as it comes down and sinks upside down: WHOOPS, and
	// the tip for a sinking after flips (RELEASE TO STOP FLIPPING).
	[Fact]
	public void LandingUpsideDownSinksIntoTheCrashGameOver () {
		string output = Launch.Run (Launch.Copy (launches.Value[2]), "wait 3", "click CloseChallengeCompletePopup", "wait 1", "tap", "hold",
			"wait 10", "release", "click CloseChallengeCompletePopup", "wait 2", "show");
		Assert.Contains ("Vibration: Notification Error\n", output);
		Assert.Contains ("Analytics: level_fail level_index=0", output);
		Assert.Contains ("GameOver: \"哎呀！\" \"拖曳控制船在空中\" \"释放停止翻转\" \"奖励\" \"25\"", output);
	}

	// Steered left in the practice race, the boat is pushed off the buoys into the right-hand coins
	// (a coin each at the first earnings level); collected, the race after it ends on the finish's
	// box: the lucky find opens and gives gems, once however often it is tapped, then the missions.
	[Fact]
	public void CoinsAddToTheRunAndTheBoxOpensTheLuckyFind () {
		string[] shows = Launch.Shows (Launch.Run (Launch.NewSaveFolder (), "wait 3", "hold", "wait 2", "drag -10", "wait 0.1", "drag 10", "show",
			"wait 7", "show", "wait 7.5", "release", "wait 1", "hold", "wait 25", "release", "click CollectPoints", "wait 4", "tap", "hold",
			"wait 4.2", "release", "wait 1", "hold", "wait 2", "release", "wait 1.5", "hold", "wait 1.6", "drag -30", "wait 0.2", "drag 30",
			"wait 14.4", "release", "show", "click OpenBox", "click Get", "click OpenBox", "click Get", "wait 4", "show"));
		Assert.Contains ("run coins: 5 ", shows[0]);
		Assert.Contains ("InGame: \"+6\"\nstate: Gameplay  level: 0  coins: 0  run coins: 11 ", shows[1]);
		Assert.Contains ("screens: LuckyFind\n", shows[2]);
		Assert.Contains ("gems: 0 ", shows[2]);
		Assert.StartsWith ("screens: MissionScreen\n", shows[3]);
		Assert.Contains ("gems: 10 ", shows[3]);
	}

	// COLLECT: the coins fly to the wallet (a pulse as each lands, 30 at most), which shows the new
	// total once the scene has reloaded; a restart keeps it.
	[Fact]
	public void CollectFliesTheCoinsToTheWalletAndTheTotalSurvivesARestart () {
		string first = launches.Value[0];
		Assert.Equal (30, first.Substring (first.IndexOf ("> click CollectPoints")).Split ("Vibration: Impact Soft").Length - 1);
		string[] shows = Launch.Shows (first);
		Assert.Contains ("hud: \"0\" \"0\" \"0\"\n", shows[3]);
		Assert.StartsWith ("screens: MainScreen\n  hud: \"90\"", shows[4]);
		Assert.Contains ("state: MainMenu  level: 0  coins: 90  run coins: 0 ", shows[4]);
		Assert.Contains ("coins: 90 ", launches.Value[1]);
	}
}

// In-process, alone (The and Audio are the game's statics): an obstacle hit pushes the boat back
// as a hit of 12 to 25 m/s would, whatever its speed.
[CollectionDefinition ("Knock-back", DisableParallelization = true)]
[Collection ("Knock-back")]
public class KnockBackRules {
	[Fact]
	public void ObstacleKnockBackIsKeptWithin12And25 () {
		Audio.enabled = false;
		Sound sound = new GameObject ().AddComponent<Sound> ();
		sound.impactOtherSounds = sound.touchWaterSounds = new AudioClip[1];
		GameObject buoy = new GameObject ();
		buoy.AddComponent<SphereCollider> ().tag = "Obstacle";
		buoy.transform.SetParent (new GameObject ().transform);
		buoy.transform.position = new Vector3 (100, 0, 0);
		float KnockBack (float speed) {
			GameObject boat = new GameObject ();
			// Far from anything else in the process (a scene another test started in-process).
			boat.transform.position = new Vector3 (1000, 1000, speed * 10);
			Rigidbody rb = boat.AddComponent<Rigidbody> ();
			rb.useGravity = false;
			boat.AddComponent<CapsuleCollider> ();
			Pawn pawn = boat.AddComponent<Pawn> ();
			pawn.enabled = false;
			object hit = Activator.CreateInstance (typeof (Collision), BindingFlags.NonPublic | BindingFlags.Instance, null,
				new object[] { buoy.GetComponent<Collider> (), null, new Vector3 (0, 0, -speed), new ContactPoint[0] }, null);
			typeof (Pawn).GetMethod ("OnCollisionEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (pawn, new[] { hit });
			Host.Step (0.02f);
			return rb.velocity.magnitude / (2.25f * 0.02f);
		}
		Assert.Equal (12f, KnockBack (6), 3);
		Assert.Equal (25f, KnockBack (40), 3);
		Audio.enabled = true;
	}
}
