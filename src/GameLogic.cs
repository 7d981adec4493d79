/*
 * Acts as the central scene controller. On wake it registers itself in The.gameLogic, loads
 * settings and saved data, seeds the bot skin queue, fetches remote settings on a session's first
 * run, and retries social login if one succeeded before. During the countdown and gameplay it
 * re-sorts the pawns each frame by forward position and assigns their race places. Static helpers
 * handle Google Play Games login, leaderboard display and score reporting, sharing login state
 * through Var.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms; // for social api
using GooglePlayGames; // for the google play games api
using Rennotra;

public class GameLogic : MonoBehaviour {

	public List<Pawn> pawns = new List<Pawn>();
	public GameState gameState;
	public GameOverType gameOverType;
	public Pawn.SpecificCrashType initialCrashType;
	public bool allCoinsCollected = true;

	public float[] perfectBoostValues;
	public float[] placeBonuses;

	[Header("Layer Masks")]
	public LayerMask waterLayer;
	public LayerMask solidLayers;

	[Reorderable]
	public ShipSkin[] shipSkins;

	public ShipSkin twitterSkin;
	public ShipSkin instagramSkin;
	public ShipSkin facebookSkin;

	[Reorderable]
	[Header("Missions")]
	public MissionData[] easyMissions;
	[Reorderable]
	public MissionData[] mediumMissions;
	[Reorderable]
	public MissionData[] hardMissions;

	internal List<CoinItem> generatedCoins = new List<CoinItem>();

	void Awake () {
		The.gameLogic = this;

		Prefs.LoadGameSettings ();

		// Fills the queue with four -1 entries, its full starting capacity, before any bot draws
		// from it.
		BotBoat.usedSkins = new Queue<int> (4);
		BotBoat.usedSkins.Enqueue (-1);
		BotBoat.usedSkins.Enqueue (-1);
		BotBoat.usedSkins.Enqueue (-1);
		BotBoat.usedSkins.Enqueue (-1);

		Var.LoadData ();

		if (Var.firstRunInSession) {
			StartCoroutine (Var.GetRemoteSettings (Time.time));			
		}

		// try to login to the leaderboard
		if (Var.hadSuccessfulLogin && !Var.loggedIn) {
			SocialLogIn ();	
		}

		Var.mysteryBoxCollected = false;
		BotBoat.difficultyLevel = 0;
	}

	void Start () {
		if (!Var.tutorialCompleted) {
			allCoinsCollected = false;
		}
		// Only the day of the year is compared, so the same date in a later year does not count as
		// a new day.
		int dayToday = System.DateTime.Now.DayOfYear;
		if (Var.lastDay != dayToday) {
			NewDayDetected ();
		}
		Var.SaveData ();
	}

	void NewDayDetected() {
		// reset for ads watched
		Var.gemsForAdsToday = 0;
	}

	void Update () {
		if (gameState == GameState.Counter || gameState == GameState.Gameplay) {
			// The comparer swaps its arguments, so the list sorts by descending z and the pawn
			// furthest ahead comes first.
			pawns.Sort((Pawn y, Pawn x) => x.transform.position.z.CompareTo(y.transform.position.z));
			for (int i = 0; i < pawns.Count; i++) {
				// The place is the index plus racers not yet spawned plus one. For example,
				// racerCount 6, 4 spawned and index 0 gives place 3.
				pawns[i].SetPosition(i + The.racingControl.racerCount - The.racingControl.racersSpawned + 1);
			}		
		}
	}

	/// <summary>
	/// Shows leader board page after logging in.
	/// </summary>
	public static void ShowLeaderboard () {

		if (!Var.loggedIn) {
			// Passing true makes the login callback call this method again once authentication
			// succeeds.
			SocialLogIn (true);
		} 

		else {

			if (MenuScreen.GetByName ("IntegrationLoading").open) {
				MenuScreen.GetByName ("IntegrationLoading").Close (true);
			}

			(Social.Active as PlayGamesPlatform).ShowLeaderboardUI (Var.leaderboardAndroid);
		}
	}

	public static void OnAddScoreToLeaderborad (long score) {
		
		if (Var.loggedIn) {
			if (Social.localUser.authenticated) {
				string leaderboardID = Var.leaderboardAndroid;

				Social.ReportScore(score, leaderboardID, (bool success) => {
					if(success) {
						Debug.Log("LEADERBOARD: successfully added score");
					} else {
						Debug.Log("LEADERBOARD: coouldnt add score");
					}
				});
			}
		} 
	}

	public static bool SocialLogIn (bool openLeaderBoard = false) {
		Debug.Log ("LEADERBOARD: starting to log in");

		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate ();

		// The callback may run after this method returns, so the returned value can reflect the
		// state before this attempt.
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				if (openLeaderBoard && Var.loggedIn == false) {
					// Setting loggedIn first makes ShowLeaderboard take its display branch instead
					// of starting another login.
					Var.loggedIn = true;
					ShowLeaderboard ();
				}	
				Var.loggedIn = true;
				Var.hadSuccessfulLogin = true;
				Var.SaveData ();
				Debug.Log ("LEADERBOARD: user logged in");
			} else {
				Var.loggedIn = false;
				Debug.Log ("LEADERBOARD: login failed");
			}
		});

		return Var.loggedIn;
	}

	public void OnLogOut () {
		(Social.Active as PlayGamesPlatform).SignOut ();
	}

	public ShipSkin GetSkinByName (string skinName) {
		if (string.IsNullOrEmpty (skinName) == true) {
			return null;
		}
		// Both sides are lowercased, so "Red" matches a skin named "RED". The first match in array
		// order wins.
		string skinNameLower = skinName.ToLower ();
		foreach (ShipSkin skin in shipSkins) {
			if (skin.name.ToLower () == skinNameLower) {
				return skin;
			}
		}
		return null;
	}
}
