/// <summary>
/// The player's progress, written to saveData.bin with BinaryFormatter (Var.SaveData, Var.LoadData).
/// It holds what Var.LoadData's old PlayerPrefs branch restores and the rest of the progress that
/// must outlive a restart. The owned boats are saved apart, in ShopSave.dat.
/// A new SaveData holds the values of a fresh game, the same as Var's own: Var.ResetData writes
/// one without CreateSaveData, and the next LoadData applies it.
/// </summary>
[System.Serializable]
public class SaveData
{
	// Boats
	public string selectedShipName = Var.defaultAndroidShip;
	/// <summary>
	/// Both start null, so a fresh game has no temporary or tried boat; ApplyData copies the null
	/// straight back into Var.
	/// </summary>
	public string tempSelectedShip = null;
	public string triedShipName = null;

	// Currencies, upgrades and level
	public double totalScore = 0;
	/// <summary>
	/// Coins (totalScore) are kept as a double and gems as an int. The copies below have no casts,
	/// so Var's fields must accept these types.
	/// </summary>
	public int secondCurrency = 0;
	/// <summary>
	/// speedLevel, boostLevel, earningLevel and offlinePointLevel start at 1 in a fresh game;
	/// startingLevel and timesUpgradedInLevel start at 0.
	/// </summary>
	public int speedLevel = 1;
	public int boostLevel = 1;
	public int earningLevel = 1;
	public int offlinePointLevel = 1;
	public int startingLevel = 0;
	public int timesUpgradedInLevel = 0;

	// Records
	public double bestEndOfRunScore = 0;
	public int bestFlipsInRun = 0;
	public int perfectLandingStreak = 0;
	public double bestDistance = 0;
	public double bestTravelDistance = 0;
	public int bestRacePosition = 1000;
	public double totalDistance = 0;
	public int gameCount = 0;
	public int lostRaceCount = 0;

	// Missions and days
	public int missionsSeen = 0;
	public int missionDate = 500;
	public int lastDay = 0;
	public int daysInARow = 0;
	public int currentYear = 2018;
	public int gemsForAdsToday = 0;
	/// <summary>
	/// LuckyFindScreen.Open caps a box's gems at Var.maxDailySecondCurrency minus this count.
	/// Keeping the count in the save carries that daily cap across a restart.
	/// </summary>
	public int secondCurrencyRecievedDaily = 0;

	// Challenge counters
	public int crownRecievedTimes = 0;
	/// <summary>
	/// Each counter here has a twin in the totals below, such as flipCount and totalFlips, or
	/// rampJumps and rampJumpsTotal. The pairs are saved and restored separately, so clearing one
	/// on Var leaves the other as it was. JumpRamp.Use raises both rampJumps values together, and
	/// both land here on the next save.
	/// </summary>
	public int flipCount = 0;
	public int timesWon = 0;
	public int timesFinished = 0;
	public int timesCrashed = 0;
	public int coinsEarned = 0;
	public int coinsCollectedOnTrack = 0;
	public int coinsFromFlips = 0;
	public int doubleFlips = 0;
	public int tripleFlips = 0;
	public int jumps = 0;
	public int waveJumps = 0;
	public int rampJumps = 0;
	public int overtakes = 0;
	public int timesBumpedOppenent = 0;
	public int luckyFindCount = 0;

	// Totals
	public int crownRecievedTotal = 0;
	public int totalFlips = 0;
	public int timesWonTotal = 0;
	public int timesFinishedTotal = 0;
	public int timesCrashedTotal = 0;
	public int coinsEarnedTotal = 0;
	public int coinsCollectedOnTrackTotal = 0;
	public int coinsFromFlipsTotal = 0;
	public int doubleFlipsTotal = 0;
	public int tripleFlipsTotal = 0;
	public int jumpsTotal = 0;
	public int waveJumpsTotal = 0;
	public int rampJumpsTotal = 0;
	public int overtakesTotal = 0;
	public int timesBumpedOppenentTotal = 0;
	public int luckyFindCountTotal = 0;

	// Flags
	public bool recievedUpdate2 = false;
	public bool tutorialCompleted = false;
	/// <summary>
	/// firstRunEver and adsEnabled are the only flags here that start true; every other flag starts
	/// false.
	/// </summary>
	public bool firstRunEver = true;
	/// <summary>
	/// Purchaser.OnMarketPurchase sets Var.adsEnabled to false for the remove-ads product and then
	/// calls Var.SaveData. That way the purchase reaches this field and outlives a restart.
	/// </summary>
	public bool adsEnabled = true;
	public bool hadSuccessfulLogin = false;
	public bool needsSpecialBoatPopup = false;
	public bool needsRateUsPopup = false;
	public bool rateUsPopUpShown = false;

	// Follows
	public bool rennotraFbFollow = false;
	public bool rennotraInstagramFollow = false;
	public bool rennotraTwitterFollow = false;
	public bool ketchappFbFollow = false;
	public bool ketchappInstagramFollow = false;
	public bool ketchappTwitterFollow = false;

	// Settings
	public float controlSensitivity = 3300;
	public float airControlSensitivity = 1000;

	/// <summary>
	/// Copies each Var value into its field, group by group in declaration order; Var itself is not
	/// changed. A field that is declared but left out here keeps its fresh-game initializer. The
	/// save would then write that default, and the next ApplyData would reset Var's value to it. A
	/// new field therefore needs a line here and a matching line in ApplyData.
	/// </summary>
	public void CreateSaveData ()
	{
		selectedShipName = Var.selectedShipName;
		tempSelectedShip = Var.tempSelectedShip;
		triedShipName = Var.triedShipName;

		totalScore = Var.totalScore;
		secondCurrency = Var.secondCurrency;
		speedLevel = Var.speedLevel;
		boostLevel = Var.boostLevel;
		earningLevel = Var.earningLevel;
		offlinePointLevel = Var.offlinePointLevel;
		startingLevel = Var.startingLevel;
		timesUpgradedInLevel = Var.timesUpgradedInLevel;

		bestEndOfRunScore = Var.bestEndOfRunScore;
		bestFlipsInRun = Var.bestFlipsInRun;
		perfectLandingStreak = Var.perfectLandingStreak;
		bestDistance = Var.bestDistance;
		bestTravelDistance = Var.bestTravelDistance;
		bestRacePosition = Var.bestRacePosition;
		totalDistance = Var.totalDistance;
		gameCount = Var.gameCount;
		lostRaceCount = Var.lostRaceCount;

		missionsSeen = Var.missionsSeen;
		missionDate = Var.missionDate;
		lastDay = Var.lastDay;
		daysInARow = Var.daysInARow;
		currentYear = Var.currentYear;
		gemsForAdsToday = Var.gemsForAdsToday;
		secondCurrencyRecievedDaily = Var.secondCurrencyRecievedDaily;

		crownRecievedTimes = Var.crownRecievedTimes;
		flipCount = Var.flipCount;
		timesWon = Var.timesWon;
		timesFinished = Var.timesFinished;
		timesCrashed = Var.timesCrashed;
		coinsEarned = Var.coinsEarned;
		coinsCollectedOnTrack = Var.coinsCollectedOnTrack;
		coinsFromFlips = Var.coinsFromFlips;
		doubleFlips = Var.doubleFlips;
		tripleFlips = Var.tripleFlips;
		jumps = Var.jumps;
		waveJumps = Var.waveJumps;
		rampJumps = Var.rampJumps;
		overtakes = Var.overtakes;
		timesBumpedOppenent = Var.timesBumpedOppenent;
		luckyFindCount = Var.luckyFindCount;

		crownRecievedTotal = Var.crownRecievedTotal;
		totalFlips = Var.totalFlips;
		timesWonTotal = Var.timesWonTotal;
		timesFinishedTotal = Var.timesFinishedTotal;
		timesCrashedTotal = Var.timesCrashedTotal;
		coinsEarnedTotal = Var.coinsEarnedTotal;
		coinsCollectedOnTrackTotal = Var.coinsCollectedOnTrackTotal;
		coinsFromFlipsTotal = Var.coinsFromFlipsTotal;
		doubleFlipsTotal = Var.doubleFlipsTotal;
		tripleFlipsTotal = Var.tripleFlipsTotal;
		jumpsTotal = Var.jumpsTotal;
		waveJumpsTotal = Var.waveJumpsTotal;
		rampJumpsTotal = Var.rampJumpsTotal;
		overtakesTotal = Var.overtakesTotal;
		timesBumpedOppenentTotal = Var.timesBumpedOppenentTotal;
		luckyFindCountTotal = Var.luckyFindCountTotal;

		recievedUpdate2 = Var.recievedUpdate2;
		tutorialCompleted = Var.tutorialCompleted;
		firstRunEver = Var.firstRunEver;
		adsEnabled = Var.adsEnabled;
		hadSuccessfulLogin = Var.hadSuccessfulLogin;
		needsSpecialBoatPopup = Var.needsSpecialBoatPopup;
		needsRateUsPopup = Var.needsRateUsPopup;
		rateUsPopUpShown = Var.rateUsPopUpShown;

		rennotraFbFollow = Var.rennotraFbFollow;
		rennotraInstagramFollow = Var.rennotraInstagramFollow;
		rennotraTwitterFollow = Var.rennotraTwitterFollow;
		ketchappFbFollow = Var.ketchappFbFollow;
		ketchappInstagramFollow = Var.ketchappInstagramFollow;
		ketchappTwitterFollow = Var.ketchappTwitterFollow;

		controlSensitivity = Var.controlSensitivity;
		airControlSensitivity = Var.airControlSensitivity;
	}

	/// <summary>
	/// The reverse of CreateSaveData: assigns every field to Var, overwriting what Var held with no
	/// merging or checks, so that afterwards Var matches the save. Its lines run in the same order
	/// as CreateSaveData's. Keeping the two lists in step is what lets a save followed by a load
	/// give back the same Var values.
	/// </summary>
	public void ApplyData ()
	{
		Var.selectedShipName = selectedShipName;
		Var.tempSelectedShip = tempSelectedShip;
		Var.triedShipName = triedShipName;

		Var.totalScore = totalScore;
		// LuckyFindScreen.Get and Purchaser add gems to Var.secondCurrency and then call
		// Var.SaveData, so the value restored here already includes them.
		Var.secondCurrency = secondCurrency;
		Var.speedLevel = speedLevel;
		Var.boostLevel = boostLevel;
		Var.earningLevel = earningLevel;
		Var.offlinePointLevel = offlinePointLevel;
		Var.startingLevel = startingLevel;
		Var.timesUpgradedInLevel = timesUpgradedInLevel;

		Var.bestEndOfRunScore = bestEndOfRunScore;
		Var.bestFlipsInRun = bestFlipsInRun;
		Var.perfectLandingStreak = perfectLandingStreak;
		Var.bestDistance = bestDistance;
		Var.bestTravelDistance = bestTravelDistance;
		Var.bestRacePosition = bestRacePosition;
		Var.totalDistance = totalDistance;
		Var.gameCount = gameCount;
		Var.lostRaceCount = lostRaceCount;

		Var.missionsSeen = missionsSeen;
		Var.missionDate = missionDate;
		Var.lastDay = lastDay;
		Var.daysInARow = daysInARow;
		// missionDate, lastDay, daysInARow and currentYear come back exactly as stored, with no
		// check here against the current day.
		Var.currentYear = currentYear;
		Var.gemsForAdsToday = gemsForAdsToday;
		Var.secondCurrencyRecievedDaily = secondCurrencyRecievedDaily;

		Var.crownRecievedTimes = crownRecievedTimes;
		Var.flipCount = flipCount;
		Var.timesWon = timesWon;
		Var.timesFinished = timesFinished;
		Var.timesCrashed = timesCrashed;
		Var.coinsEarned = coinsEarned;
		Var.coinsCollectedOnTrack = coinsCollectedOnTrack;
		Var.coinsFromFlips = coinsFromFlips;
		Var.doubleFlips = doubleFlips;
		Var.tripleFlips = tripleFlips;
		Var.jumps = jumps;
		Var.waveJumps = waveJumps;
		Var.rampJumps = rampJumps;
		Var.overtakes = overtakes;
		Var.timesBumpedOppenent = timesBumpedOppenent;
		Var.luckyFindCount = luckyFindCount;

		Var.crownRecievedTotal = crownRecievedTotal;
		Var.totalFlips = totalFlips;
		Var.timesWonTotal = timesWonTotal;
		Var.timesFinishedTotal = timesFinishedTotal;
		Var.timesCrashedTotal = timesCrashedTotal;
		Var.coinsEarnedTotal = coinsEarnedTotal;
		Var.coinsCollectedOnTrackTotal = coinsCollectedOnTrackTotal;
		Var.coinsFromFlipsTotal = coinsFromFlipsTotal;
		Var.doubleFlipsTotal = doubleFlipsTotal;
		Var.tripleFlipsTotal = tripleFlipsTotal;
		Var.jumpsTotal = jumpsTotal;
		Var.waveJumpsTotal = waveJumpsTotal;
		Var.rampJumpsTotal = rampJumpsTotal;
		Var.overtakesTotal = overtakesTotal;
		Var.timesBumpedOppenentTotal = timesBumpedOppenentTotal;
		Var.luckyFindCountTotal = luckyFindCountTotal;

		Var.recievedUpdate2 = recievedUpdate2;
		Var.tutorialCompleted = tutorialCompleted;
		Var.firstRunEver = firstRunEver;
		Var.adsEnabled = adsEnabled;
		Var.hadSuccessfulLogin = hadSuccessfulLogin;
		Var.needsSpecialBoatPopup = needsSpecialBoatPopup;
		Var.needsRateUsPopup = needsRateUsPopup;
		Var.rateUsPopUpShown = rateUsPopUpShown;

		Var.rennotraFbFollow = rennotraFbFollow;
		Var.rennotraInstagramFollow = rennotraInstagramFollow;
		Var.rennotraTwitterFollow = rennotraTwitterFollow;
		Var.ketchappFbFollow = ketchappFbFollow;
		Var.ketchappInstagramFollow = ketchappInstagramFollow;
		Var.ketchappTwitterFollow = ketchappTwitterFollow;

		Var.controlSensitivity = controlSensitivity;
		Var.airControlSensitivity = airControlSensitivity;
	}
}
