/*
 * Holds the game's global state as static fields: upgrade levels, currencies, run and lifetime
 * counters, ad and reward tuning, and social-follow flags. The upgrade formulas turn a level into
 * a price or a gameplay value. Progress is stored with BinaryFormatter in three files under
 * Application.persistentDataPath: the main save, the bought-ships list and the current missions.
 * LoadData reads the main file through SaveData; when that file is missing, it pulls values from
 * PlayerPrefs and writes the file at once. GetRemoteSettings is a coroutine that waits for Unity's
 * RemoteSettings, then overwrites the tuning fields, keeping each current value as the fallback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rennotra;
using Rennotra.Math;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class Var
{

    /// <summary>
    /// Read by UpgradeButton.Start to decide whether affordable upgrades pulse.
    /// </summary>
    public static bool lastRaceWasLost = false;
    /// <summary>
    /// Overwritten from the free_gems_wait_hours key in GetRemoteSettings.
    /// </summary>
    public static float freeGemsWaitTime = 4;
    public static int gamesToFreeUpgrade = 3;
    public static int missionDate = 500;

    public static float coinsPerFlip = 10;
    public static bool adsEnabled = true;
    public static int bestRacePosition = 1000;
    public static int interstitialCount = 0;
    public static float trackWidth = 14f;

    public static double levelCompleteDistance = 0;
    public static float levelDistanceStart = 0;

    /// <summary>
    /// Null until LoadShopData or ResetData assigns it.
    /// </summary>
    public static List<string> boughtShips;

    public static double totalDistance = 0;

    public static double score = 5;                 //current money
    public static int secondCurrency = 0;

    public static double totalScore = 0;            //total points
    /// <summary>
    /// Levels start at 1, which is also the default in the PlayerPrefs fallback of LoadData.
    /// </summary>
    public static int speedLevel = 1;
    /// <summary>
    /// Shared by the FlipBoost and FuelCapacity upgrade buttons; the fallback load reads it from
    /// the key fuelTankLevel.
    /// </summary>
    public static int boostLevel = 1;
    /// <summary>
    /// The fallback load reads this from the key flipPointLevel.
    /// </summary>
    public static int earningLevel = 1;
    public static int offlinePointLevel = 1;

    public static int sinkInARow = 0;

    public static bool firstRunInSession = true;
    public static bool analyticsInit = true;

    public static bool adsInit = false;

    public static bool tutorialCompleted = false;
    public static bool firstRunEver = true;

    public static bool ketchappGdprOptIn = false;
    public static bool needsSpecialBoatPopup = false;
    public static bool needsRateUsPopup = false;
    public static bool rateUsPopUpShown = false;
    public static bool mysteryBoxSpawned = false;
    public static bool mysteryBoxRun = false;
    public static bool mysteryBoxCollected = false;

    public static bool unsinkableActive = false;
    public static double bestDistance = 0;
    public static double bestTravelDistance = 0;
    public static int rampSpawnGap = 7;
    public static int startingLevel = 0;

    public static string defaultiOSShip = "Jetski4";
    public static string defaultAndroidShip = "Jetski4";

    /// <summary>
    /// Starts as defaultiOSShip; LoadData's fallback, LoadShopData and ResetData set it to
    /// defaultAndroidShip.
    /// </summary>
    public static string selectedShipName = defaultiOSShip;
    public static string tempSelectedShip = null;
    public static string triedShipName = null;

    public static int missionsSeen = 0;
    public static int gameCount = 0;
    public static int lostRaceCount = 0;
    public static int perfectLandingStreak = 0;
    public static int bestFlipsInRun = 0;

    public static double bestEndOfRunScore = 0;

    public static bool recievedUpdate2 = false;
    /// <summary>
    /// Appended to Application.persistentDataPath, which is why it keeps its leading slash.
    /// </summary>
    public static string shopSaveString = "/ShopSave.dat";

    public static string missionSaveString = "/MissionSave.dat";

    /// <summary>
    /// Path of the main save, built when the class is first initialized.
    /// </summary>
    public static string savePath = Application.persistentDataPath + "/saveData.bin";

    public static int ketchappSquareWaitTime = 6;
    public static int ketchappSquareWaits = 0;

    public static float tileLength = 28;

    public static float controlSensitivity = 3300, airControlSensitivity = 1000;

    public static float boostTime = 4;
    public static int lastDay = 0;
    public static int daysInARow = 0;
    public static int currentYear = 2018;
    public static int secondCurrencyRecievedDaily = 0;
    public static int crownRecievedTimes = 0;

    public static int flipCount = 0;
    public static int timesWon = 0;
    public static int timesFinished = 0;
    public static int timesCrashed = 0;
    public static int coinsEarned = 0;
    public static int coinsCollectedOnTrack = 0;
    public static int coinsFromFlips = 0;
    public static int doubleFlips = 0;
    public static int tripleFlips = 0;
    public static int jumps = 0;
    public static int waveJumps = 0;
    public static int rampJumps = 0;
    public static int overtakes = 0;
    public static int timesBumpedOppenent = 0;
    public static int luckyFindCount = 0;
    public static int gemsForAdsToday = 0;

    public static int crownRecievedTotal = 0;
    public static int totalFlips = 0;
    public static int timesWonTotal = 0;
    public static int timesFinishedTotal = 0;
    public static int timesCrashedTotal = 0;
    public static int coinsEarnedTotal = 0;
    public static int coinsCollectedOnTrackTotal = 0;
    public static int coinsFromFlipsTotal = 0;
    public static int doubleFlipsTotal = 0;
    public static int tripleFlipsTotal = 0;
    public static int jumpsTotal = 0;
    public static int waveJumpsTotal = 0;
    public static int rampJumpsTotal = 0;
    public static int overtakesTotal = 0;
    public static int timesBumpedOppenentTotal = 0;
    public static int luckyFindCountTotal = 0;

    //Remote settings
    public static int luckyFindExtraGemsChance = 25;
    /// <summary>
    /// Defaults for values that GetRemoteSettings overwrites when the server supplies the matching
    /// key; some fields here, such as mysteryBoxPowerChance, are not read there.
    /// </summary>
    public static int maxSecondReward = 10;
    public static int maxDailySecondCurrency = 100;
    public static int interstitialFrequency = 6;
    public static int interstitialSmallGain = 1;
    public static int interstitialBigRaceBonus = 1;
    public static int interstitialRewardedReduction = 1;
    public static int sinksNeededForDucky = 2;
    public static int maxUpgradeForAdNotifications = 3;
    public static int rateUsLevel = 1;
    public static int mysteryBoxChance = 50;
    public static int mysteryBoxPowerChance = 100;

    /// <summary>
    /// Six interstitial gain tiers, each overwritten by its own remote key in GetRemoteSettings.
    /// </summary>
    public static int interstitialGain0to20 = 3;
    public static int intersitialGain20to40 = 3;
    public static int interstitialGain40to60 = 7;
    public static int interstitialGain60to80 = 7;
    public static int interstitialGain80to100 = 7;
    public static int interstitialGain100 = 5;

    public static int gemsForAd = 20;
    public static int gemsForTime = 5;
    public static int gemsForFollow = 10;
    public static int gemsForAdsDayMax = 5;

    /// <summary>
    /// Fractions, read in GetRemoteSettings with RemoteSettings.GetFloat.
    /// </summary>
    public static float AdRule_adForGemsPercentage = 0.2f;
    public static float AdRule_removeAdsPercentage = 0.13f;
    public static float AdRule_tryBoatPercentage = 0.7f;
    public static float AdRule_gemsForSocialPercentage = 0.2f;
    public static float AdRule_boatsForGemsPercentage = 0.5f;

    public static float minSecondReward = 10;

    //PerGameVars new
    public static int upgradeForAdNotificationCount = 0;
    public static bool upgradeForAdUsed = false;
    /// <summary>
    /// Raised by FlipBoost purchases in UpgradeButton and capped at 5 there.
    /// </summary>
    public static int timesUpgradedInLevel = 0;
    public static int timesRateUsShown = 0;
    public static bool loggedIn = false;
    public static bool hadSuccessfulLogin = false;

    public static string leaderboardAndroid = "LEADERBOARD_ID_ANDROID";
    public static string leaderboardIOS = "LEADERBOARD_ID_IOS";
    /// <summary>
    /// Passed to Math.GetNumberWithSuffix wherever prices and balances are formatted.
    /// </summary>
    public static float suffixSize = 50;


    /// <summary>
    /// Seconds that GetRemoteSettings waits for values before it applies the defaults.
    /// </summary>
    private static float Timeout = 8f;

    /////////////////
    //SOCIAL FOLLOW//
    /////////////////
    public static bool rennotraFbFollow = false;
    public static bool rennotraInstagramFollow = false;
    public static bool rennotraTwitterFollow = false;

    public static bool ketchappFbFollow = false;
    public static bool ketchappInstagramFollow = false;
    public static bool ketchappTwitterFollow = false;

    //url links
    public static string playStoreLink = "https://play.google.com/store/apps/details?id=com.example.boatgame";
    public static string appStoreLink = "https://itunes.apple.com/us/app/boat-game/idAPP_STORE_ID?mt=8";


    /// <summary>
    /// The exponent is 1, so the price grows linearly at 200 per level: level 3 gives Round(600 /
    /// 5) * 5 = 600, and level 0 gives 0.
    /// </summary>
    public static double GetUpgradePrice(int lvl)
    {
        return System.Math.Round(200 * System.Math.Pow(lvl, 1.0f) / 5.0f) * 5.0f;
    }

    /// <summary>
    /// Level 1 gives 0.5 + 1 = 1.5; each further level adds less, because the exponent is below 1.
    /// </summary>
    public static float GetStrength(int lvl)
    {
        return 0.5f + Mathf.Pow(lvl, .6f);
    }

    /// <summary>
    /// Level 1 gives 80 + 5 * 10^0.65, about 80 + 22.3 = 102.3.
    /// </summary>
    public static float GetFuelSize(int lvl)
    {
        return 80 + 5*Mathf.Pow(10 * lvl, .65f);
    }

    /// <summary>
    /// The two branches almost meet at the switch: level 49 gives 10 * 49^0.2, about 21.78, and
    /// level 50 gives 10 * (50^0.15 + 0.38), also about 21.78; after that, growth slows.
    /// </summary>
    public static float GetBoostVal(int lvl)
    {
        if (lvl < 50)
        {
            return 10 * Mathf.Pow(lvl, .2f); //How long the boost will last
        }
        return 10 * (Mathf.Pow(lvl, .15f) + .38f);
    }

    /// <summary>
    /// Level 1 gives 1.0 and each level adds 0.1, so level 5 gives 1.4; UpgradeButton shows this
    /// value times 100 as a percentage.
    /// </summary>
    public static float GetEarningsMultiplier(int lvl)
    {
        return .9f + lvl * .1f;
    }

    /// <summary>
    /// Level 1 gives 0.5 * 1 + 0.5 = 1.0.
    /// </summary>
    public static float GetSpeedMultiplier(int lvl)
    {
        return 0.5f * Mathf.Pow(lvl, .45f) + 0.5f;
    }

    public static float GetOfflineCoinAmount()
    {
        return 0;
    }

    public static void ResetData()
    {
        // The ship list is rebuilt and saved to its own file before PlayerPrefs is wiped. The main
        // file is then overwritten with a new SaveData on which CreateSaveData is not called, so
        // the current statics are not written into it. Of the other statics, only score is reset
        // in memory here.
        boughtShips = new List<string>(new string[] { defaultAndroidShip });
        selectedShipName = defaultAndroidShip;
        SaveShopData();

        PlayerPrefs.DeleteAll();
        using (FileStream file = File.Open(savePath, FileMode.Create))
        {
            BinaryFormatter bf = new BinaryFormatter();
            SaveData saveData = new SaveData();
            bf.Serialize(file, saveData);
        }
        score = 0;
    }

    public static void SaveData()
    {
        // FileMode.Create truncates any existing file, so each call replaces the whole save with
        // what CreateSaveData captures from the statics.
        using (FileStream file = File.Open(savePath, FileMode.Create))
        {
            BinaryFormatter bf = new BinaryFormatter();
            SaveData saveData = new SaveData();
            saveData.CreateSaveData();
            bf.Serialize(file, saveData);
        }
    }

    public static void LoadData()
    {
        if (File.Exists(savePath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(savePath, FileMode.Open))
            {
                SaveData saveData = (SaveData)bf.Deserialize(file);
                // ApplyData pushes the deserialized values into these statics.
                saveData.ApplyData();
            }
        }
        else
        {

            // No save file, so values come from PlayerPrefs and Prefs with the defaults shown.
            // Some keys differ from the field names: totalFlips fills flipCount, fuelTankLevel
            // fills boostLevel and flipPointLevel fills earningLevel.
            selectedShipName = PlayerPrefs.GetString("selectedShipName", defaultAndroidShip);
            recievedUpdate2 = Prefs.GetBool("recievedUpdate2", false);
            bestEndOfRunScore = Prefs.GetDouble("bestEndOfRunScore", 0);
            bestFlipsInRun = PlayerPrefs.GetInt("bestFlipsInRun", 0);

            perfectLandingStreak = PlayerPrefs.GetInt("perfectLandingStreak", 0);
            gameCount = PlayerPrefs.GetInt("gameCount", 0);
            missionsSeen = PlayerPrefs.GetInt("missionsSeen", 0);
            flipCount = PlayerPrefs.GetInt("totalFlips", 0);
            startingLevel = PlayerPrefs.GetInt("startingLevel", 0);

            totalScore = Prefs.GetDouble("totalScore", 0);
            secondCurrency = PlayerPrefs.GetInt("secondCurrency", 0);
            totalDistance = Prefs.GetDouble("totalDistance", 0);
            speedLevel = PlayerPrefs.GetInt("speedLevel", 1);
            boostLevel = PlayerPrefs.GetInt("fuelTankLevel", 1);
            earningLevel = PlayerPrefs.GetInt("flipPointLevel", 1);
            offlinePointLevel = PlayerPrefs.GetInt("offlinePointLevel", 1);

            bestDistance = Prefs.GetDouble("bestDistance", 0);
            bestTravelDistance = Prefs.GetDouble("bestTravelDistance", 0);
            tutorialCompleted = Prefs.GetBool("tutorialCompleted", false);
            // Writes the file at once, so later launches take the file branch.
            SaveData();
        }

    }

    public static bool KetchappFollowAvailable()
    {
        // True while any of the three follow flags is still false.
        return (!ketchappFbFollow || !ketchappInstagramFollow || !ketchappTwitterFollow);
    }

    public static bool RennotraFollowAvailable()
    {
        // True while any of these three follow flags is still false.
        return (!rennotraFbFollow || !rennotraInstagramFollow || !rennotraTwitterFollow);
    }

    public static void SaveSocialFollow(string webLink)
    {
        SaveData();
    }

    public static IEnumerator GetRemoteSettings(float startTime)
    {
        bool _firstEver = Var.firstRunEver;
        // Yields one frame at a time until RemoteSettings holds at least one key or Timeout
        // seconds have passed since startTime, so the caller may pass a time taken earlier.
        while (RemoteSettings.GetCount() == 0 && (Time.time - startTime < Timeout))
            yield return null;

        // Each read passes the current field as its default, so a key the server lacks leaves the
        // field unchanged; after a timeout with no keys, every field keeps its value.
        Var.maxSecondReward = RemoteSettings.GetInt("lucky_find_max_gems", maxSecondReward);
        Var.maxDailySecondCurrency = RemoteSettings.GetInt("lucky_find_daily_gems", maxDailySecondCurrency);
        Var.sinksNeededForDucky = RemoteSettings.GetInt("ducky_fail_count", sinksNeededForDucky);
        Var.maxUpgradeForAdNotifications = RemoteSettings.GetInt("free_upgrade_wait_time", maxUpgradeForAdNotifications);
        Var.rateUsLevel = RemoteSettings.GetInt("rate_us_level", rateUsLevel);
        Var.luckyFindExtraGemsChance = RemoteSettings.GetInt("lucky_find_extra_gems_chance", luckyFindExtraGemsChance);

        // This one updates a field on SecretMenu rather than on this class.
        SecretMenu.settingsVersion = RemoteSettings.GetInt("settings_version", SecretMenu.settingsVersion);
        Var.mysteryBoxChance = RemoteSettings.GetInt("mystery_box_chance", mysteryBoxChance);

        //Manual
        Var.gemsForAd = RemoteSettings.GetInt("gems_for_ad", gemsForAd);
        Var.gemsForTime = RemoteSettings.GetInt("gems_for_time", gemsForTime);
        Var.gemsForFollow = RemoteSettings.GetInt("gems_for_follow", gemsForFollow);
        Var.gemsForAdsDayMax = RemoteSettings.GetInt("gems_for_ads_day_total", gemsForAdsDayMax);

        Var.interstitialGain0to20 = RemoteSettings.GetInt("interstitial_gain_0-20", interstitialGain0to20);
        Var.intersitialGain20to40 = RemoteSettings.GetInt("interstitial_gain_20-40", intersitialGain20to40);
        Var.interstitialGain40to60 = RemoteSettings.GetInt("interstitial_gain_40-60", interstitialGain40to60);
        Var.interstitialGain60to80 = RemoteSettings.GetInt("interstitial_gain_60-80", interstitialGain60to80);
        Var.interstitialGain80to100 = RemoteSettings.GetInt("interstitial_gain_80-100", interstitialGain80to100);
        Var.interstitialGain100 = RemoteSettings.GetInt("interstitial_gain_100", interstitialGain100);
        Var.interstitialFrequency = RemoteSettings.GetInt("interstitial_total", interstitialFrequency);
        Var.interstitialRewardedReduction = RemoteSettings.GetInt("interstitial_rewarded_subtraction", interstitialRewardedReduction);

        Var.AdRule_adForGemsPercentage = RemoteSettings.GetFloat("gameover_offer_a_chance", AdRule_adForGemsPercentage);
        Var.AdRule_removeAdsPercentage = RemoteSettings.GetFloat("gameover_offer_b_chance", AdRule_removeAdsPercentage);
        Var.AdRule_tryBoatPercentage = RemoteSettings.GetFloat("gameover_offer_c_chance", AdRule_tryBoatPercentage);
        Var.AdRule_gemsForSocialPercentage = RemoteSettings.GetFloat("gameover_offer_d_chance", AdRule_gemsForSocialPercentage);
        Var.AdRule_boatsForGemsPercentage = RemoteSettings.GetFloat("gameover_offer_e_chance", AdRule_boatsForGemsPercentage);

        Var.freeGemsWaitTime = RemoteSettings.GetFloat("free_gems_wait_hours", freeGemsWaitTime);

        Var.interstitialSmallGain = RemoteSettings.GetInt("interstitial_short_run_android", interstitialSmallGain);
        Var.interstitialBigRaceBonus = RemoteSettings.GetInt("interstitial_long_run_bonus_android", interstitialBigRaceBonus);
    }

    ///////////
    //Load Ship
    ///////////
    public static void LoadShopData()
    {
        // When the file exists, only boughtShips is replaced; selectedShipName keeps its current
        // value.
        if (File.Exists(Application.persistentDataPath + shopSaveString))
        {
            BinaryFormatter bf = new BinaryFormatter();
            ShopData save;
            using (FileStream file = File.Open(Application.persistentDataPath + shopSaveString, FileMode.Open))
            {
                save = (ShopData)bf.Deserialize(file);
            }

            boughtShips = save.boughtShips;
        }
        else
        {
            // Without a shop file, the default ship becomes both the only owned ship and the
            // selected one.
            boughtShips = new List<string>(new string[] { defaultAndroidShip });
            selectedShipName = defaultAndroidShip;
        }
    }

    public static void SaveShopData()
    {

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates any previous shop file.
        FileStream file = File.Create(Application.persistentDataPath + shopSaveString);
        ShopData save = new ShopData();

        save.boughtShips = boughtShips;

        bf.Serialize(file, save);
        file.Close();
    }

    /// <summary>
    /// Returns null both when the file is missing and when deserializing throws; the stream is
    /// closed on either path.
    /// </summary>
    public static CurrentMissions LoadMissionData()
    {
        if (File.Exists(Application.persistentDataPath + missionSaveString))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + missionSaveString, FileMode.Open);
            CurrentMissions save;
            try
            {
                save = (CurrentMissions)bf.Deserialize(file);
            }
            catch
            {
                file.Close();
                return null;
            }
            file.Close();
            return save;
        }
        return null;
    }

    public static void SaveMissionData()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + missionSaveString);

        // Always writes exactly three missions, so The.missionScreen.missions must hold at least
        // three entries.
        MissionSaveData[] missionSaves = new MissionSaveData[3];

        for(int x = 0; x < 3; x++)
        {
            missionSaves[x] = new MissionSaveData(

                The.missionScreen.missions[x].challenge,
                The.missionScreen.missions[x].challangeCompleteValue,
                The.missionScreen.missions[x].complete,
                The.missionScreen.missions[x].reward
                );
        }

        CurrentMissions save = new CurrentMissions(missionSaves);

        bf.Serialize(file, save);
        file.Close();
    }
}
