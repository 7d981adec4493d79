// The game's content in its plainest working form: the boats, the effects, the track pieces, the
// levels and the missions, as prefabs and assets under Kit.prefabs. Art is blank; the water and wave
// surfaces are real meshes, since the boats ride on them.
using System.Collections.Generic;
using UnityEngine;

static class Content {
	// Every boat, the default "Jetski4" first (GameLogic.shipSkins, the shop's order).
	public static ShipSkin[] boats;
	// Boats the interface offers by name: the one that does not sink (the special boat popup's),
	// the one bought with real money, and a plain one bought with gems.
	public static ShipSkin ducky, yacht, speedboat;
	public const string yachtProduct = "boat_golden_yacht";

	public static levelData[] normalLevels, bonusLevels;
	public static MissionData[] easyMissions, mediumMissions, hardMissions;

	// Track pieces: each starts where the last ended and is one tile long.
	public static TrackScript flat, wave, bigWave, obstacles, coins, luckyBox, finish;
	public static TrackScript tutorialCoinsL, tutorialCoinsR, tutorialLeft, tutorialRight, tutorialObstacle;
	public static CoinItem coin;
	// The models that Obstacle and MysteryBox put under themselves.
	static GameObject buoy, luckyFind;

	public static GameEffect explosion, smallSplash, perfectSplash, bigSplash, unsinkParticles;
	public static GameEffect levelUp, challengeComplete, finishConfetti;
	public static FrontWaveEffect frontWave;

	const float Tile = 28;
	// The water reaches under the track's sides, which stand at half the track's width.
	const float WaterHalfWidth = 9;

	public static void Build () {
		BuildEffects ();
		BuildBoats ();
		BuildPieces ();
		BuildLevels ();
		BuildMissions ();
	}

	static void BuildEffects () {
		explosion = Effect<GameEffect> ("Explosion");
		smallSplash = Effect<GameEffect> ("SmallSplash");
		perfectSplash = Effect<GameEffect> ("PerfectSplash");
		bigSplash = Effect<GameEffect> ("BigSplash");
		unsinkParticles = Effect<GameEffect> ("UnsinkParticles");
		levelUp = Effect<GameEffect> ("LevelUpConfetti");
		challengeComplete = Effect<GameEffect> ("ChallengeConfetti");
		finishConfetti = Effect<GameEffect> ("FinishConfetti");

		// The bow wave lives as long as the boat touches water; the boat destroys it.
		frontWave = Effect<FrontWaveEffect> ("FrontWave");
		frontWave.destroy = GameEffect.DestroyType.Manually;
		frontWave.leftParticles = frontWave.particleSystems[0];
		frontWave.rightParticles = Kit.Add<ParticleSystem> ("Right", frontWave.transform);
		frontWave.middleParticles = Kit.Add<ParticleSystem> ("Middle", frontWave.transform);
		frontWave.particleSystems = new[] { frontWave.leftParticles, frontWave.rightParticles, frontWave.middleParticles };
	}

	// An effect that plays its particles and goes after its lifetime.
	static T Effect<T> (string name) where T : GameEffect {
		T effect = Kit.Prefab<T> (name);
		effect.particleSystems = new[] { Kit.Add<ParticleSystem> ("Particles", effect.transform) };
		effect.renderers = new Renderer[0];
		return effect;
	}

	static void BuildBoats () {
		ShipSkin jetski = Boat ("Jetski4", "Jet Ski", "Small and quick", 0);
		speedboat = Boat ("Speedboat", "Speedboat", "A fast hull", 100);
		ShipSkin catamaran = Boat ("Catamaran", "Catamaran", "Two hulls that flip quickly", 250);
		catamaran.powers.Add (new BoatPower { type = BoatPower.Type.SpinSpeed, value = 1.5f });
		ducky = Boat ("Ducky", "Ducky", "It floats whatever happens", 400);
		ducky.powers.Add (new BoatPower { type = BoatPower.Type.Unsinkable });
		yacht = Boat ("GoldenYacht", "Golden Yacht", "Gold draws gold", 0);
		yacht.buyForRealCurrency = true;
		yacht.androidPurchaseString = yacht.iosPurchaseString = yachtProduct;
		yacht.powers.Add (new BoatPower { type = BoatPower.Type.Coins, value = 2 });
		yacht.powers.Add (new BoatPower { type = BoatPower.Type.CoinMagnet, value = 8 });
		ShipSkin racer = Boat ("Racer", "Racer", "Built for winners", 500);
		racer.challengeType = ChallengeType.Wins;
		racer.challengeValue = 1;
		ShipSkin tugboat = Boat ("Tugboat", "Tugboat", "Slow and steady", 600);
		tugboat.challengeType = ChallengeType.PlayDaysInARow;
		tugboat.challengeValue = 3;
		boats = new[] { jetski, speedboat, catamaran, ducky, yacht, racer, tugboat };
	}

	// A boat's look: its hull in high and low detail, the bow and stern points where the wake
	// starts, and the colliders it tumbles on after a crash.
	static ShipSkin Boat (string name, string title, string description, int price) {
		ShipSkin skin = Kit.Prefab<ShipSkin> (name);
		skin.price = price;
		skin.shipTitle = title;
		skin.shipDescription = description;
		skin.animator = skin.gameObject.AddComponent<Animator> ();
		skin.front = Point ("Front", skin.transform, new Vector3 (0, 0, 0.7f));
		skin.back = Point ("Back", skin.transform, new Vector3 (0, 0, -0.7f));
		skin.frontLeft = Point ("FrontLeft", skin.transform, new Vector3 (-0.3f, 0, 0.5f));
		skin.frontRight = Point ("FrontRight", skin.transform, new Vector3 (0.3f, 0, 0.5f));
		skin.graphicsCenter = Point ("Center", skin.transform, Vector3.zero);
		skin.highDetailGraphics = Model ("High", skin.transform, name).transform;
		skin.lowDetailGraphics = Model ("Low", skin.transform, name).transform;
		skin.lowDetailGraphics.gameObject.SetActive (false);
		skin.fans = new Transform[0];
		skin.localParticles = new ParticleSystem[0];
		skin.activeTexture = new Texture (name);
		skin.disabledTexture = new Texture (name + " Locked");
		skin.colliderHolder = Kit.Obj ("Colliders", skin.transform);
		Kit.Add<BoxCollider> ("Hull", skin.colliderHolder.transform).size = new Vector3 (0.8f, 0.5f, 1.8f);
		skin.colliderHolder.SetActive (false);
		return skin;
	}

	static Transform Point (string name, Transform parent, Vector3 at) {
		Transform t = Kit.Obj (name, parent).transform;
		t.localPosition = at;
		return t;
	}

	// A blank model: a mesh drawn with a material of its own name.
	static GameObject Model (string name, Transform parent, string material) {
		GameObject go = Kit.Obj (name, parent);
		go.AddComponent<MeshFilter> ().sharedMesh = new Mesh { name = name };
		go.AddComponent<MeshRenderer> ().sharedMaterial = Kit.Material (material);
		return go;
	}

	static void BuildPieces () {
		coin = Coin (Kit.prefabs, Vector3.zero);
		buoy = Model ("Big Buoy 1", Kit.prefabs, "Buoy");
		buoy.tag = "Obstacle";
		buoy.layer = LayerMask.NameToLayer ("Solid");
		CapsuleCollider body = buoy.AddComponent<CapsuleCollider> ();
		body.center = new Vector3 (0, 1, 0);
		body.radius = 1;
		body.height = 3;
		luckyFind = Model ("LuckyFind", Kit.prefabs, "LuckyFind");

		flat = Piece ("WaterPiece_Flat", TrackScript.pieceType.Jump);
		wave = Wave ("WaterPiece_Wave", 3, 4);
		bigWave = Wave ("WaterPiece_BigWave", 4, 5);
		obstacles = Piece ("WaterPiece_Buoys", TrackScript.pieceType.Obstacle, 1);
		Buoy (obstacles, -4, 10);
		Buoy (obstacles, 3, 10);
		Buoy (obstacles, 0, 20);
		coins = CoinLine ("WaterPiece_Coins", 0);
		luckyBox = Piece ("WaterPiece_LuckyFind", TrackScript.pieceType.Jump, 1);
		luckyBox.mysteryBoxes = new[] { Box (luckyBox, -4, 14), Box (luckyBox, 0, 14), Box (luckyBox, 4, 14) };

		// The name is what TrackScript looks for: the finish always has room for the lucky find.
		finish = Piece ("WaterPiece_Finishline", TrackScript.pieceType.Finishline);
		finish.mysteryBoxes = new[] { Box (finish, 0, 6) };
		FinishLine line = Kit.Add<FinishLine> ("FinishLine", finish.transform);
		line.transform.localPosition = new Vector3 (0, 0, Tile / 2);
		Kit.Fill (line);

		// The practice race: coins and buoys first on one side, then on the other (Tutorial shows
		// the way round them, and a boat that hits them is pushed that way), then a gate.
		tutorialCoinsL = CoinLine ("Tutorial_CoinsLeft", -3);
		tutorialLeft = Piece ("Tutorial_BuoysLeft", TrackScript.pieceType.Obstacle);
		foreach (float x in new[] { -5.5f, -3, -0.5f })
			Buoy (tutorialLeft, x, 14).dir = Obstacle.pushDir.right;
		tutorialCoinsR = CoinLine ("Tutorial_CoinsRight", 3);
		tutorialRight = Piece ("Tutorial_BuoysRight", TrackScript.pieceType.Obstacle);
		foreach (float x in new[] { 0.5f, 3, 5.5f })
			Buoy (tutorialRight, x, 10).dir = Obstacle.pushDir.left;
		tutorialObstacle = Piece ("Tutorial_Gate", TrackScript.pieceType.Obstacle);
		foreach (float x in new[] { -4.5f, -2.5f, 2.5f, 4.5f })
			Buoy (tutorialObstacle, x, 14);
	}

	// A tile of water between the track's sides (tagged "trackSide"): its surface is a collider on
	// the water layer that the boats ride and their wakes touch.
	static TrackScript Piece (string name, TrackScript.pieceType type, int buffersNeeded = 0) {
		return Piece (name, type, buffersNeeded, Strip (name, new float[] { 0, Tile }, new float[] { 0, 0 }));
	}

	static TrackScript Piece (string name, TrackScript.pieceType type, int buffersNeeded, Mesh surface) {
		TrackScript piece = Kit.Prefab<TrackScript> (name);
		GameObject go = piece.gameObject;
		go.layer = LayerMask.NameToLayer ("Water");
		piece.Type = type;
		piece.isWater = true;
		piece.buffersNeeded = buffersNeeded;
		piece.mysteryBoxes = new MysteryBox[0];
		piece.endPoint = Point ("End", piece.transform, new Vector3 (0, 0, Tile));
		go.AddComponent<MeshFilter> ().sharedMesh = surface;
		piece.rend = go.AddComponent<MeshRenderer> ();
		piece.rend.sharedMaterial = Kit.Material ("Water");
		piece.meshCollider = go.AddComponent<MeshCollider> ();
		piece.meshCollider.sharedMesh = surface;
		foreach (float side in new[] { -1f, 1f }) {
			BoxCollider wall = Kit.Add<BoxCollider> (side < 0 ? "SideLeft" : "SideRight", piece.transform);
			wall.gameObject.tag = "trackSide";
			wall.transform.localPosition = new Vector3 (side * (Var.trackWidth / 2 + 0.5f), 1, Tile / 2);
			wall.size = new Vector3 (1, 2, Tile);
		}
		return piece;
	}

	// A wave that rises as the player comes near (TrackScript scales the piece, sides and all, from
	// flat to full height) and curves up into a lip that launches the boat; flat water follows,
	// where the jump lands.
	static TrackScript Wave (string name, float height, int buffersNeeded) {
		var z = new List<float> { 0 };
		var y = new List<float> { 0 };
		for (int i = 0; i <= 8; i++) {
			z.Add (4 + 2 * i);
			y.Add (height * (i / 8f) * (i / 8f));
		}
		z.Add (22);
		y.Add (0);
		z.Add (Tile);
		y.Add (0);
		TrackScript piece = Piece (name, TrackScript.pieceType.Jump, buffersNeeded, Strip (name, z.ToArray (), y.ToArray ()));
		piece.raiseWave = true;
		piece.transform.localScale = new Vector3 (1, 0, 1);
		return piece;
	}

	// A strip of water across the track along z, at the given heights.
	static Mesh Strip (string name, float[] z, float[] y) {
		var vertices = new Vector3[z.Length * 2];
		var triangles = new int[(z.Length - 1) * 6];
		for (int i = 0; i < z.Length; i++) {
			vertices[i * 2] = new Vector3 (-WaterHalfWidth, y[i], z[i]);
			vertices[i * 2 + 1] = new Vector3 (WaterHalfWidth, y[i], z[i]);
		}
		for (int i = 0; i + 1 < z.Length; i++) {
			int v = i * 2, t = i * 6;
			triangles[t] = v;
			triangles[t + 1] = v + 2;
			triangles[t + 2] = v + 1;
			triangles[t + 3] = v + 1;
			triangles[t + 4] = v + 2;
			triangles[t + 5] = v + 3;
		}
		return new Mesh { name = name, vertices = vertices, triangles = triangles };
	}

	static TrackScript CoinLine (string name, float x) {
		TrackScript piece = Piece (name, TrackScript.pieceType.Jump, 1);
		for (float z = 4; z < Tile; z += 4)
			Coin (piece.transform, new Vector3 (x, 0.6f, z));
		return piece;
	}

	static CoinItem Coin (Transform parent, Vector3 at) {
		CoinItem item = Kit.Add<CoinItem> ("Coin", parent);
		item.transform.localPosition = at;
		SphereCollider trigger = item.gameObject.AddComponent<SphereCollider> ();
		trigger.isTrigger = true;
		trigger.radius = 0.6f;
		Model ("Model", item.transform, "Coin");
		return item;
	}

	// A buoy the boats bounce off: its collider, tagged "Obstacle", is on the model (buoy) that
	// Obstacle puts under itself.
	static Obstacle Buoy (TrackScript piece, float x, float z) {
		Obstacle obstacle = Kit.Add<Obstacle> ("Obstacle", piece.transform);
		obstacle.transform.localPosition = new Vector3 (x, 0, z);
		obstacle.obstacleObject = buoy;
		return obstacle;
	}

	static MysteryBox Box (TrackScript piece, float x, float z) {
		MysteryBox box = Kit.Add<MysteryBox> ("MysteryBox", piece.transform);
		box.transform.localPosition = new Vector3 (x, 1, z);
		SphereCollider trigger = box.gameObject.AddComponent<SphereCollider> ();
		trigger.isTrigger = true;
		trigger.radius = 0.8f;
		box.boxObject = luckyFind;
		return box;
	}

	static void BuildLevels () {
		// The shore along the track, a few tiles at a time, and the clouds above it.
		TrackScript shore = Kit.Prefab<TrackScript> ("Shore");
		shore.mysteryBoxes = new MysteryBox[0];
		shore.endPoint = Point ("End", shore.transform, new Vector3 (0, 0, Tile * 2));
		GameObject island = Model ("Island", shore.transform, "Shore");
		island.transform.localPosition = new Vector3 (30, 0, Tile);
		island.isStatic = true;
		Cloud cloud = Kit.Prefab<Cloud> ("Cloud");
		cloud.filter = Model ("Mesh", cloud.transform, "Cloud").GetComponent<MeshFilter> ();
		WaterDock dock = Kit.Prefab<WaterDock> ("Dock");
		Model ("Model", dock.transform, "Dock");

		levelData lagoon = Level ("Lagoon", 25, new Color (0.55f, 0.8f, 0.95f), new Color (0.1f, 0.6f, 0.8f), wave, obstacles, coins, luckyBox);
		levelData canyon = Level ("Canyon", 28, new Color (0.95f, 0.7f, 0.5f), new Color (0.1f, 0.5f, 0.6f), wave, bigWave, obstacles, coins);
		levelData bonus = Level ("Bonus", 20, new Color (0.9f, 0.6f, 0.9f), new Color (0.2f, 0.4f, 0.9f), bigWave, coins, coins);
		foreach (levelData level in new[] { lagoon, canyon, bonus }) {
			level.dock = dock;
			level.environment = shore;
			level.clouds = new[] { cloud };
		}
		normalLevels = new[] { lagoon, canyon };
		bonusLevels = new[] { bonus };
	}

	// Each level's theme; every boat races in it.
	static levelData Level (string name, int length, Color sky, Color water, params TrackScript[] pieces) {
		levelData level = ScriptableObject.CreateInstance<levelData> ();
		level.name = name;
		level.length = length;
		level.GradientTopColor = sky;
		level.GradientBotColor = Color.Lerp (sky, Color.white, 0.5f);
		level.waterColor = water;
		level.foamColor = Color.white;
		level.shoreFoamColor = Color.white;
		level.ParticleColor1 = Color.white;
		level.ParticleColor2 = Color.Lerp (water, Color.white, 0.5f);
		level.levelTrackPieces = pieces;
		level.waterMaterial = Kit.Material (name + " Water");
		level.obstacleMaterial = Kit.Material (name + " Buoy");
		level.bossRacer = boats[boats.Length - 1];
		level.regularRacers = boats;
		return level;
	}

	static void BuildMissions () {
		easyMissions = new[] { Mission (ChallengeType.Jumps, 5, 10), Mission (ChallengeType.TotalFlips, 3, 10), Mission (ChallengeType.CoinsOnTrack, 50, 10) };
		mediumMissions = new[] { Mission (ChallengeType.OvertakeOpponents, 10, 20), Mission (ChallengeType.DoubleFlips, 3, 20), Mission (ChallengeType.ReachFinishXTimes, 3, 20) };
		hardMissions = new[] { Mission (ChallengeType.Wins, 3, 40), Mission (ChallengeType.TripleFlips, 2, 40), Mission (ChallengeType.CoinsFromFlips, 500, 40) };
	}

	static MissionData Mission (ChallengeType type, float target, int reward) {
		MissionData mission = ScriptableObject.CreateInstance<MissionData> ();
		mission.name = type + " " + target;
		mission.misionType = type;
		mission.challangeCompleteValue = target;
		mission.reward = reward;
		return mission;
	}
}
