// The world of the scene "Game": the game's logic and content, the player's boat, the track and its levels, the rivals, camera and sound.
using UnityEngine;

static class World {
	public static void Build () {
		LayerMask.layerNames[8] = "Solid";
		Content.Build ();

		GameLogic logic = Kit.Add<GameLogic> ("GameLogic");
		logic.shipSkins = Content.boats;
		logic.easyMissions = Content.easyMissions;
		logic.mediumMissions = Content.mediumMissions;
		logic.hardMissions = Content.hardMissions;
		// Indexed by the flips of a jump, and by the race position less one.
		logic.perfectBoostValues = new[] { 0, 1, 1.5f, 2, 2.5f, 3 };
		logic.placeBonuses = new float[] { 100, 60, 40, 25, 15, 10 };
		logic.waterLayer = LayerMask.GetMask ("Water");
		logic.solidLayers = LayerMask.GetMask ("Water", "Solid");

		BuildSound ();
		BuildCamera ();
		BuildTrack ();

		RacingControl racing = Kit.Add<RacingControl> ("RacingControl");
		racing.racerPrefab = Boat<BotBoat> ("BotBoat", Kit.prefabs);
		FillRest (racing.racerPrefab);

		BuildPlayer ();
		BuildTutorial ();
	}

	static void BuildSound () {
		Sound sound = Kit.Add<Sound> ("Sound");
		sound.touchWaterSounds = Clips ("touchWater", 3);
		sound.impactSounds = Clips ("impact", 3);
		sound.impactOtherSounds = Clips ("impactOther", 3);
		sound.crashSounds = Clips ("crash", 2);
		sound.drownSounds = Clips ("drown", 2);
		// Both are indexed from 1 by the flips made; 0 is no flip.
		sound.flips = Clips ("flip", 4);
		sound.boostStartSounds = Clips ("boostStart", 4);
		sound.upgradeSounds = Clips ("upgrade", 3);
		Kit.Art (sound);
	}

	static AudioClip[] Clips (string name, int count) {
		var clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
			clips[i] = Kit.Clip (name + i);
		return clips;
	}

	// The main camera follows the player; the sky behind it takes the level's colours.
	static void BuildCamera () {
		Camera cam = Kit.Add<Camera> ("Main Camera");
		cam.gameObject.tag = "MainCamera";
		cam.transform.position = new Vector3 (0, 5, -10);
		cam.transform.rotation = Quaternion.Euler (22, -6, -2);
		GameCamera gameCamera = cam.gameObject.AddComponent<GameCamera> ();
		gameCamera.levelUpEffect = Content.levelUp;
		gameCamera.challengeCompleteEffect = Content.challengeComplete;
		gameCamera.finishlineEffect = Content.finishConfetti;
		gameCamera.speedUpCurve = Rennotra.Math.Curves.CreateSmoothCurve ();
		Kit.Fill (gameCamera);

		Background background = Kit.Add<Background> ("Background", cam.transform);
		background.cam = cam;
		background.skyGradient = Kit.Add<SpriteRenderer> ("SkyGradient", background.transform);
	}

	// The track starts a little behind the player, so the player sits on its first tile.
	static void BuildTrack () {
		GenerateTrack track = Kit.Add<GenerateTrack> ("Track");
		track.transform.position = new Vector3 (0, 0, -20);
		track.trackParent = track.transform;
		track.cloudParent = Kit.Obj ("Clouds").transform;
		track.normalLevels = Content.normalLevels;
		track.bonusLevels = Content.bonusLevels;
		track.flatPiece = Content.flat;
		track.simpleJump = Content.wave;
		track.finishlinePiece = Content.finish;
		// Joined to the levels' pieces from the second round of levels on.
		track.bonusPieces1 = new[] { Content.bigWave, Content.obstacles };
		track.bonusPieces2 = new[] { Content.luckyBox };
		track.bonusPieces3 = new TrackScript[0];
		track.bonusPieces4 = new TrackScript[0];
		track.bonusPieces5 = new TrackScript[0];
		track.bonusPieces6 = new TrackScript[0];
		track.explosionPrefab = Content.explosion;
		track.coinPrefab = Content.coin;
		track.objectAppearCurve = Rennotra.Math.Curves.CreateSmoothCurve ();
	}

	// A boat's body: a light capsule along its length that rides the water, with the points and
	// holders the pawn moves, its wake particles and splashes, and its crown (hidden).
	static T Boat<T> (string name, Transform parent) where T : Pawn {
		GameObject go = Kit.Obj (name, parent);
		Rigidbody rb = go.AddComponent<Rigidbody> ();
		// At this mass the pawn's push (Pawn.GetForceSpeed) against its drag settles the boat at
		// about its speed in metres a second.
		rb.mass = 0.08f;
		rb.angularDrag = 2;
		rb.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		CapsuleCollider hull = go.AddComponent<CapsuleCollider> ();
		hull.direction = 2;
		hull.radius = 0.35f;
		hull.height = 1.6f;
		T pawn = go.AddComponent<T> ();
		pawn.contents = Kit.Obj ("Contents", go.transform).transform;
		pawn.graphicsHolder = Kit.Obj ("GraphicsHolder", pawn.contents).transform;
		pawn.frontWaveParticlesPrefab = Content.frontWave;
		pawn.smallSplashPrefab = Content.smallSplash;
		pawn.perfectSplashPrefab = Content.perfectSplash;
		pawn.bigSplashPrefab = Content.bigSplash;
		pawn.unsinkParticlesPrefab = Content.unsinkParticles;
		pawn.waterSource = Loop (Kit.Obj ("WaterSound", go.transform), "water");
		return pawn;
	}

	// Blank parts for the rest, and the crown hidden until the boat leads.
	static void FillRest (Pawn pawn) {
		Kit.Fill (pawn);
		pawn.crown.gameObject.SetActive (false);
	}

	static void BuildPlayer () {
		PlayerControl player = Boat<PlayerControl> ("Player", null);
		player.transform.position = new Vector3 (0, 0.35f, 0);
		// As fast as the middle of the rivals (BotBoat.Start), before any upgrade.
		player.baseFastSpeed = 38;
		// The engine's sound is on the boat itself, the air's on a child.
		Loop (player.gameObject, "engine");
		player.midAirSource = Loop (Kit.Obj ("MidAirSound", player.transform), "midAir");
		FillRest (player);
	}

	// A sound that stays and loops, switched on and off by its owner.
	static GameSound Loop (GameObject go, string clip) {
		GameSound sound = go.AddComponent<GameSound> ();
		sound.source = go.GetComponent<AudioSource> ();
		sound.source.clip = Kit.Clip (clip);
		sound.source.loop = true;
		sound.source.Play ();
		sound.destroyAfterPlayed = false;
		return sound;
	}

	// The practice race's pieces (its hints are on the interface's canvas, Gui.cs).
	static void BuildTutorial () {
		Tutorial tutorial = Kit.Add<Tutorial> ("Tutorial");
		tutorial.tutorialCoinsL = Content.tutorialCoinsL;
		tutorial.tutorialPieceLeft = Content.tutorialLeft;
		tutorial.tutorialCoinsR = Content.tutorialCoinsR;
		tutorial.tutorialPieceRight = Content.tutorialRight;
		tutorial.tutorialJump = Content.wave;
		tutorial.tutorialJump2 = Content.bigWave;
		// GenerateTrack lays no ramps; the practice race's ramp piece is the plain wave.
		tutorial.tutorialRamps = Content.wave;
		tutorial.tutorialObstacle = Content.tutorialObstacle;
	}
}
