// The menus around the race, through the start: options, the back key, the console, the debug
// menu and cheats, and the saves across a restart.
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Each test launches the game as its own process through Launch, mostly on a fresh copy of the
/// shared practised save, so tests share no game state and can run in parallel.
/// </summary>
public class MenuTests {
	// What was printed from the echo of that command on.
	static string From (string output, string command) {
		// The match is the first echo of that command, so later repeats are kept in the result; if
		// the echo never appears, IndexOf gives -1 and Substring throws, failing the test.
		return output.Substring (output.IndexOf ("> " + command + "\n"));
	}

	[Fact]
	public void OptionsSoundVibrationAndSensitivitySurviveARestart () {
		// One save folder is launched twice: the first run changes the options, and the second
		// checks that they were written to disk.
		string save = Launch.Practised ();
		string output = Launch.Run (save, "wait 3", "click CloseChallengeCompletePopup", "click OpenOptionsButton", "click SoundButton",
			"click VibrateButton", "slide SensitivitySlider 5000", "click CloseOptionsButton", "wait 1", "show");
		Assert.Contains ("screens: MainScreen\n", From (output, "show"));
		// Once vibration is turned off, no vibration line may appear from that click to the end of
		// the run.
		Assert.DoesNotContain ("Vibration:", From (output, "click VibrateButton"));
		// A fresh launch on the same save shows sound, vibration and the slid sensitivity of 5000
		// exactly as they were left.
		Assert.Contains ("options: sound off  vibration off  sensitivity 5000", Launch.Run (save, "wait 3", "show"));
	}

	// Over the store's error popup and the shop's power-up popup, the back key closes the popup, then the screen.
	[Fact]
	public void BackKeyClosesScreensThenAsksToQuit () {
		// Every "show" here yields one entry of the expected list below. After the store's
		// BuyButton, the 3-second wait lets the error popup open, so the first Escape closes the
		// popup and the second closes the store.
		string output = Launch.Run (Launch.Practised (), "wait 3", "click CloseChallengeCompletePopup",
			"click OpenShopButton", "wait 1", "show", "key Escape", "wait 1", "show",
			"click OpenStoreButton", "wait 1", "show", "key Escape", "wait 1", "show",
			"click OpenMissionButton", "wait 1", "show", "key Escape", "wait 1", "show",
			"click OpenStoreButton", "wait 1", "click BuyButton", "wait 3", "key Escape", "wait 1", "key Escape", "wait 1", "show",
			"click OpenShopButton", "wait 1", "click UnsinkablePopupButton", "click CloseUnsinkablePopup", "key Escape", "wait 1", "show",
			"click OpenOptionsButton", "wait 1", "key Escape", "wait 1", "show",
			"key Escape", "wait 1", "show", "click CancelQuit", "wait 1", "show", "key Escape", "click CloseGame", "show");
		// Substring(9) drops the nine-character "screens: " prefix, leaving the comma-separated
		// list of open screens.
		string[] screens = output.Split ('\n').Where (l => l.StartsWith ("screens: ")).Select (l => l.Substring (9)).ToArray ();
		// Eleven entries for eleven shows. Escape brings each screen back to MainScreen; on
		// MainScreen itself it opens ExitPopup, which CancelQuit closes again.
		Assert.Equal (new[] { "Shop", "MainScreen", "Store", "MainScreen", "MissionScreen", "MainScreen",
			"MainScreen", "MainScreen", "MainScreen", "MainScreen, ExitPopup", "MainScreen" }, screens);
		Assert.DoesNotContain ("Exception", output);
		// CloseGame ends the process, so nothing may be printed after its echo, not even the
		// trailing "show".
		Assert.EndsWith ("> click CloseGame\n", output);
	}

	[Fact]
	public void ConsoleCommandsGiveTheirResults () {
		// The console is reached through options and the debug menu, which only a development
		// launch opens.
		string output = Launch.Development (Launch.Practised (), "wait 3", "click CloseChallengeCompletePopup", "click OpenOptionsButton", "click SetupDebugMenu",
			"click ToggleDebugConsole", "console fps", "console max fps 30", "console time scale 0.5", "console list maps", "console hello", "show",
			"console toggle fps", "console cls", "console title", "console clr", "show", "console map Game", "wait 1", "console reset", "wait 1",
			"console restart", "wait 1", "console max fps abc", "console exit", "show");
		// The debug console panel shows the history: all of it, then nothing after cls, title and clr.
		string[] huds = output.Split ('\n').Where (l => l.StartsWith ("  hud: ")).ToArray ();
		// huds[0] is the panel before cls, title and clr, holding the whole history; huds[1] comes
		// after them.
		Assert.Contains ("\"60 FPS\" \"+------------------------------+\"", huds[0]);
		Assert.Contains ("\"> hello\" \"Unknown command: <color=#FFCC00>hello</color>\"", huds[0]);
		Assert.DoesNotContain ("FPS", huds[1]);
		Assert.DoesNotContain ("R E N N O T R A", huds[1]);
		Assert.DoesNotContain ("> hello", huds[1]);
		Assert.Contains ("> max fps 30\nMax FPS set to 30\n", output);
		Assert.Contains ("> time scale 0.5\nTime scale set to <color=#FFCC00>0.5</color>\n", output);
		Assert.Contains ("> list maps\nGame\nAll scenes listed\n", output);
		Assert.Contains ("> toggle fps\nFPS counter <color=#FF6666>disabled</color>\n", output);
		Assert.Contains ("> title\n+------------------------------+\n|   R E N N O T R A", output);
		// Splitting on the marker gives one extra piece per occurrence, so Single means "hello"
		// was the only unknown command.
		Assert.Single (output.Split ("\nUnknown command").Skip (1));
		// Changing the map reloads the scene, so the promo line only appears during the following
		// wait.
		Assert.Contains ("> map Game\n> wait 1\nKetchapp: would show the launch promo (False)\n", output);
		Assert.Contains ("> reset\nMap <color=#FFCC00>Game</color> restarted\n> wait 1\nKetchapp", output);
		Assert.Contains ("> restart\nMap <color=#FFCC00>Game</color> restarted\n> wait 1\nKetchapp", output);
		// A bad argument's exception is logged and the game goes on.
		Assert.Contains ("> max fps abc\nException: System.FormatException", output);
		// Since exit quits, the final "show" never prints.
		Assert.EndsWith ("> exit\nQuitting the game...\n", output);
	}

	// Cheats on, a race (every landing perfect: no bad-landing pulse; double coins without an ad),
	// then the tuning sliders, coins, gems, all boats, a level skipped, and progress reset.
	[Fact]
	public void DebugMenuTunesCheatsAndResetsProgress () {
		// The cheats are switched on before the race; the 40-second hold then carries the boat to
		// the finish.
		string output = Launch.Development (Launch.Practised (), "wait 3", "click CloseChallengeCompletePopup", "click OpenOptionsButton", "click SetupDebugMenu",
			"click TogglePerfectCheat", "click ToggleGodmodeCheat", "click ToggleAds", "click CloseDebugMenu", "click CloseOptionsButton", "wait 1",
			"hold", "wait 40", "release", "click CloseChallengeCompletePopup", "wait 2", "click DoublePoints", "wait 5",
			"click OpenOptionsButton", "click SetupDebugMenu", "show",
			"slide DebugSensitivitySlider 4000", "slide DebugMaxAngleSlider 45", "slide DebugAirSensitivitySlider 2000", "slide DebugDragSlider 2",
			"slide DebugSpeedMultiplierSlider 7", "slide DebugMinSpeedSlider 4", "slide DebugAccelerationSlider 1000", "slide DebugBoostSlider 6",
			"slide DebugTutorialSlowdownSlider -1", "slide DebugJumpMultiplierSlider 2",
			"click AddCoinsCheat", "click AddSecondCurrencyCheat", "click AddAllShips", "show",
			"click DebugSkipLevel", "wait 1", "click OpenShopButton", "wait 1", "show",
			"click CloseShopButton", "click OpenOptionsButton", "click SetupDebugMenu", "click ResetProgress", "wait 3", "show");
		string race = From (output, "hold");
		// The bad-landing pulse is only looked for between hold and release, which is the race
		// itself.
		Assert.DoesNotContain ("Vibration: Impact Medium", race.Substring (0, race.IndexOf ("> release")));
		Assert.Contains ("> click DoublePoints\nAnalytics: doubleUp_complete", output);
		string[] huds = output.Split ('\n').Where (l => l.StartsWith ("  hud: ")).ToArray ();
		// The first debug-menu show has the default tuning; the second has the slid values plus
		// the added currencies, with 6140 coins shown as 6.14K and 1000 gems as 1K.
		Assert.Contains ("\"140\" \"0\" \"0\" \"灵敏度: 3300\" \"空气灵敏感: 1000\" \"拖动: 1.52\" \"速度倍增器: 6.00\"", huds[0]);
		Assert.Contains ("\"6.14<size=50>K</size>\" \"1<size=50>K</size>\" \"0\" \"灵敏度: 4000\" \"最大转角: 45\" \"空气灵敏感: 2000\" \"拖动: 2.00\" "
			+ "\"速度倍增器: 7.00\" \"最低速度: 4.00\" \"加速: 1000.00\" \"提升: 6.00\" \"教程速度变慢: -1.00\" \"斜坡跳升: 2.00\"", huds[1]);
		// AddAllShips makes the shop count every boat, 7 of 7.
		Assert.Contains ("\"船收集\" \"7/7\"", From (output, "click DebugSkipLevel"));
		// DebugSkipLevel raised the level from 0 to 1.
		Assert.Contains ("state: MainMenu  level: 1  coins: 6140  run coins: 0  gems: 1000", From (output, "click DebugSkipLevel"));
		// After the reset no screen is open, and the HUD shows the practice race's hints again.
		Assert.Contains ("screens: \n  hud: \"0\" \"0\" \"0\" \"实践比赛\"", From (output, "click ResetProgress"));
		Assert.Contains ("level: 0  coins: 0  run coins: 0  gems: 0", From (output, "click ResetProgress"));
		// A release build: the debug entry opens nothing.
		string release = Launch.Run (Launch.Practised (), "wait 3", "click CloseChallengeCompletePopup", "click OpenOptionsButton",
			"click SetupDebugMenu", "click AddAllShips", "click AddCoinsCheat");
		// In a release launch the debug menu never opens, so its buttons are not found, and the
		// script carries on past each failed click.
		Assert.Contains ("nothing to click: AddAllShips\n> click AddCoinsCheat\nnothing to click: AddCoinsCheat", release);
	}

	[Fact]
	public void ProgressSurvivesARestartAndABrokenMissionSaveIsIgnored () {
		// A single save is used across three launches: progress is made, then checked after a
		// restart, then the mission file is broken.
		string save = Launch.Practised ();
		// Two upgrades and a gem boat bought after the last save are saved as the player leaves.
		Launch.Development (save, "wait 3", "click CloseChallengeCompletePopup", "hold", "wait 40", "release", "click CloseChallengeCompletePopup",
			"click CollectPoints", "wait 5", "click OpenOptionsButton", "click SetupDebugMenu", "click AddCoinsCheat", "click AddSecondCurrencyCheat",
			"click DebugSkipLevel", "wait 1", "click BuyUpgradeEarnings", "click BuyUpgradeFlipBoost", "click OpenShopButton", "wait 1",
			"drag -600", "click PressBuyButton", "wait 1");
		// This launch uses Run, not Development, so every value it shows was loaded from disk.
		string output = Launch.Run (save, "wait 3", "show", "click CloseChallengeCompletePopup", "wait 1", "show", "click OpenShopButton", "wait 1", "show");
		Assert.Contains ("\"Do 5 jumps\" \"1/5\"", output);
		Assert.Contains ("level: 1  coins: 5715", output);
		// 1000 debug gems less the 250-gem boat leaves 750.
		Assert.Contains ("gems: 750", output);
		Assert.Contains ("MainScreen: \"110%\" \"400\" \"翻转提升\" \"110%\" \"400\"", output);
		Assert.Contains ("\"船收集\" \"2/7\"", output);
		// Overwriting the mission save with text that is not a save must make the game fall back
		// to fresh missions (0/5) without throwing.
		File.WriteAllText (Path.Combine (save, "MissionSave.dat"), "not a save");
		output = Launch.Run (save, "wait 3", "show");
		Assert.Contains ("screens: MissionScreen", output);
		Assert.Contains ("\"Do 5 jumps\" \"0/5\"", output);
		Assert.DoesNotContain ("Exception", output);
	}
}
