/*
 * Builds the track ahead of the camera by instantiating track pieces end to end, each placed at
 * the previous piece's end point. It also adds environment pieces and clouds, and spreads racers
 * along the level. Start picks the level from the normal/bonus cycle, applies its colours and lays
 * the opening pieces: the tutorial sequence, or a single jump. LateUpdate then appends at most one
 * track piece per frame as the camera nears endPoint. GeneratePiece and GetTrackPiece share
 * pieceCount, buffersNeeded and the ramp flags to force flat stretches and the finish line.
 * CoinJumpSequence simulates a jump arc to lay coins along it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using cakeslice;
using Rennotra.Extensions;
using UnityEngine;

public class GenerateTrack : MonoBehaviour
{
    /// <summary>
    /// Pieces before the finish that are forced flat: once pieceCount plus this exceeds
    /// levelLength, GeneratePiece swaps any piece for flatPiece. The tutorial sets it to 0.
    /// </summary>
    public int finishBufferLength = 8;

    [Reorderable]
    public levelData[] normalLevels;

    [Reorderable]
    public levelData[] bonusLevels;

    [Header("Track Pieces")]
    public TrackScript flatPiece;

    public TrackScript finishlinePiece;
    public TrackScript simpleJump;

    public TrackScript[] bonusPieces1;

    public TrackScript[] bonusPieces2;

    public TrackScript[] bonusPieces3;

    public TrackScript[] bonusPieces4;

    public TrackScript[] bonusPieces5;

    public TrackScript[] bonusPieces6;

    [Header("Prefabs")]
    public GameEffect explosionPrefab;

    public GameEffect smokeEffectPrefab;

    public CoinItem coinPrefab;
    /// <summary>
    /// Each child transform's localPosition is the offset of one coin when CoinJumpSequence spawns
    /// this shape.
    /// </summary>
    public CoinSpawner[] coinShapes;

    public ParticleSystem.MinMaxGradient particleGradient;

    /// <summary>
    /// Name of the last coin shape spawned, so the next pick can differ when more than one shape
    /// exists.
    /// </summary>
    private string previousCoinShapeName;

    [HideInInspector]
    public int pieceCount;

    public Transform trackParent;

    public Transform cloudParent;

    [HideInInspector]
    public Vector3 endPoint;

    [HideInInspector]
    public Vector3 envEndPoint;

    /// <summary>
    /// Flat pieces still owed after the last chosen piece; GetTrackPiece returns flatPiece until it
    /// reaches 0.
    /// </summary>
    private int buffersNeeded;

    /// <summary>
    /// When true, the inspector's currentLevelId is kept instead of being overwritten with
    /// Var.startingLevel.
    /// </summary>
    public bool useDebugVal;

    public int currentLevelId;

    [HideInInspector]
    public levelData currentlevel;

    public float enemySpwanDistance;

    public AnimationCurve objectAppearCurve;

    private bool needsFinishLine;

    private bool hasFinish;

    public float finishPosition = float.PositiveInfinity;

    [HideInInspector]
    public bool transitionMade = true;

    /// <summary>
    /// Level length in pieces; Start replaces this default.
    /// </summary>
    private int levelLength = 75;

    /// <summary>
    /// Decremented on each buffer flat piece while no ramp is being spawned, and reset to 120 when
    /// it reaches 0.
    /// </summary>
    internal int rampCountdown = 120;

    [Header("Ramps")]
    public Transform[] rampPatterns;

    public JumpRamp smallRampPrefab;

    public JumpRamp bigRampPrefab;

    [Header("Graphics")]
    public Material crashedBoatMaterial;

    /// <summary>
    /// Pool for random piece picks, filled once by SetCurrentLevel.
    /// </summary>
    private List<TrackScript> allTrackPieces = new List<TrackScript>();

    /// <summary>
    /// Z position of the next cloud; GenerateCloud spawns one while camera z + 500 exceeds it.
    /// </summary>
    private float cloudTrigger;
    private TrackScript.pieceType lastPieceType;
    internal bool currentRampSpawned;
    internal bool spawningRamp;
    /// <summary>
    /// Counted down for each flat piece returned while spawningRamp is set; nothing here clears
    /// spawningRamp.
    /// </summary>
    internal int rampIntroPieces;
    internal List<TrackScript> waterPieces = new List<TrackScript>();

    private void Awake()
    {
        // Later starting levels get a longer initial countdown, e.g. startingLevel 2 adds 6 to the
        // gap.
        rampCountdown               = Var.rampSpawnGap + Var.startingLevel * 3;
        // Registered in Awake so other scripts can reach this instance from their Start.
        The.generateTrack           = this;
        endPoint                    = trackParent.transform.position;
        envEndPoint                 = endPoint + new Vector3(0, -1.5f, 0);
    }

    /// <summary>
    /// Saves, sets the next completion distance, and tweens the sky, fog and water colours over 1.2
    /// seconds toward whatever currentlevel holds at call time. Nothing here changes currentlevel
    /// itself.
    /// </summary>
    public void ChangeLevelColors()
    {
        Var.SaveData();

        The.gameCamera.LevelUpEffects();

        Var.levelDistanceStart  = The.playerControl.transform.position.z;
        // Completion is measured from the player's current distance, e.g. levelLength 75 with
        // tileLength 10 puts it 750 units further on.
        Var.levelCompleteDistance = The.playerControl.distance + levelLength * Var.tileLength;

        Color newBotColor = currentlevel.GradientBotColor;
        Color newTopColor = currentlevel.GradientTopColor;

        LeanTween.value(gameObject, (col) => The.background.cam.backgroundColor = col, The.background.cam.backgroundColor, newBotColor, 1.2f).
                  setEaseOutQuad();

        LeanTween.value(gameObject, (col) => The.background.skyGradient.color = col, The.background.skyGradient.color, newTopColor, 1.2f)
                 .setEaseOutQuad();

        LeanTween.value(gameObject, (col) => RenderSettings.fogColor = col, RenderSettings.fogColor, newBotColor, 1.2f).
                  setEaseOutQuad();

        // The tween starts from the current global shader value, so a change mid-tween continues
        // smoothly instead of jumping.
        LeanTween.value(gameObject,
                        (col) => Shader.SetGlobalColor("_WaterColor", col),
                        Shader.GetGlobalColor("_WaterColor"),
                        currentlevel.waterColor,
                        1.2f)
                 .setEaseOutQuad();

        LeanTween.value(gameObject,
                        (col) => Shader.SetGlobalColor("_FoamColor", col),
                        Shader.GetGlobalColor("_FoamColor"),
                        currentlevel.foamColor,
                        1.2f)
                 .setEaseOutQuad();

        LeanTween.value(gameObject,
                        (col) => Shader.SetGlobalColor("_ShoreFoamColor", col),
                        Shader.GetGlobalColor("_ShoreFoamColor"),
                        currentlevel.shoreFoamColor,
                        1.2f)
                 .setEaseOutQuad();

        The.guiControl.RefreshLevel();

        currentRampSpawned      = false;
    }

    #region start

    private void SetCurrentLevel()
    {
        if (!useDebugVal)
        {
            currentLevelId = Var.startingLevel;
        }

        // With 4 normal levels the cycle has 5 slots. startingLevel 7 gives id 2 and
        // completedCycles 1, so normalLevels[2] plus bonusPieces1. startingLevel 9 gives id 4,
        // which selects bonusLevels[1 % bonusLevels.Length]. completedCycles always uses
        // Var.startingLevel, even in debug mode.
        currentLevelId = currentLevelId % (normalLevels.Length + 1); //after the last normal level comes a bonus level, then it starts over with the first one (0) + bonus pieces
        int completedCycles = Var.startingLevel / (normalLevels.Length + 1);

        if (currentLevelId == normalLevels.Length)
        {
            //This case happens once per cycle, because of the modulo on currentLevel
            currentlevel = bonusLevels[completedCycles % bonusLevels.Length];
        }
        else
        {
            currentlevel = normalLevels[currentLevelId];
        }

        // AddRange appends and the list is never cleared, so this relies on running once.
        allTrackPieces.AddRange(currentlevel.levelTrackPieces);

        // Each completed cycle unlocks one more bonus pool; from 6 cycles on, all six are mixed
        // in.
        if (completedCycles >= 1)
        {
            allTrackPieces.AddRange(bonusPieces1);
        }

        if (completedCycles >= 2)
        {
            allTrackPieces.AddRange(bonusPieces2);
        }

        if (completedCycles >= 3)
        {
            allTrackPieces.AddRange(bonusPieces3);
        }

        if (completedCycles >= 4)
        {
            allTrackPieces.AddRange(bonusPieces4);
        }

        if (completedCycles >= 5)
        {
            allTrackPieces.AddRange(bonusPieces5);
        }

        if (completedCycles >= 6)
        {
            allTrackPieces.AddRange(bonusPieces6);
        }
    }

    private void Start()
    {
        SetCurrentLevel();
        particleGradient        = new ParticleSystem.MinMaxGradient(currentlevel.ParticleColor1, currentlevel.ParticleColor2);

        The.background.cam.backgroundColor = currentlevel.GradientBotColor;
        The.background.skyGradient.color    = currentlevel.GradientTopColor;
        RenderSettings.fogColor             = currentlevel.GradientBotColor;

        // Harder starting levels lengthen the level by up to 20 pieces, e.g. length 60 at
        // startingLevel 5 gives 65, and at startingLevel 30 gives 80.
        levelLength                         = currentlevel.length + Mathf.Min(20, Var.startingLevel);

        if (!Var.tutorialCompleted)
        {
            levelLength = 32;
        }

        //Level shouldn't be completed before you cross the finish line - you should be given enough time for this
        Var.levelCompleteDistance = levelLength * Var.tileLength - 10f;

        // Z range over which racers are spread. E.g. levelLength 80, lastSpawnFormFinish 10 and 2
        // upgrades give 68 tiles.
        enemySpwanDistance      = (levelLength - (The.racingControl.lastSpawnFormFinish + Var.timesUpgradedInLevel)) * Var.tileLength;

        Var.levelDistanceStart  = 0;

        Shader.SetGlobalColor("_WaterColor",        currentlevel.waterColor);
        Shader.SetGlobalColor("_FoamColor",         currentlevel.foamColor);
        Shader.SetGlobalColor("_ShoreFoamColor",    currentlevel.shoreFoamColor);

        if (currentlevel.dock)
        {
            WaterDock levelDock = Instantiate(currentlevel.dock, trackParent);
            Vector3 playerPos = The.playerControl.transform.position;
            // Places the dock just left of and slightly ahead of the player.
            levelDock.transform.position = new Vector3(playerPos.x - 1, 0, playerPos.z + 0.5f);
        }
        // Reset before spawning, because GeneratePiece's racer threshold scales with
        // racersSpawned.
        The.racingControl.racersSpawned = 0;
        int i = 1;

        // Three flat openers with canHaveRacer false; i flips 1, -1, 1, so the racers alternate
        // between -width/4 and +width/4.
        for (int j = 0; j < 3; j++)
        {
            GeneratePiece(flatPiece, false);
            The.racingControl.GenerateRacer(endPoint / 2.5f + new Vector3(-Var.trackWidth * i / 4, 3, UnityEngine.Random.Range(-3f, -0.5f)));
            i *= -1;
        }

        //Tutorial
        if (!Var.tutorialCompleted)
        {
            // The tutorial level is 32 pieces, exactly the 3 openers plus the 29 below. A buffer
            // of 8 would flatten pieces from 25 on, including the obstacle. Piece 32, the last
            // flat here, becomes the finish line.
            finishBufferLength = 0;

            The.tutorial.tutorialWaves = new List<TrackScript>();

            GeneratePiece(flatPiece, true);

            GeneratePiece(The.tutorial.tutorialCoinsL, true);
            GeneratePiece(The.tutorial.tutorialPieceLeft, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);

            GeneratePiece(The.tutorial.tutorialCoinsR, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(The.tutorial.tutorialPieceRight, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);

            // Jump pieces are collected so the tutorial can refer to these specific waves.
            The.tutorial.tutorialWaves.Add(GeneratePiece(The.tutorial.tutorialJump, true));
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);

            The.tutorial.tutorialWaves.Add(GeneratePiece(The.tutorial.tutorialJump2, true));
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);

            GeneratePiece(The.tutorial.tutorialObstacle, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
            GeneratePiece(flatPiece, true);
        }
        else
        {
            GeneratePiece(simpleJump, true);
        }

        // After three flips i is -1, so this racer sits at +width/4.
        The.racingControl.GenerateRacer(endPoint / 2 + new Vector3(-Var.trackWidth * i / 4, 3, UnityEngine.Random.Range(-3f, -0.5f)));
        buffersNeeded = simpleJump.buffersNeeded;

        GenerateEnv();
        GenerateEnv();
        // Clouds only spawn while camera z + 500 exceeds cloudTrigger, and each one advances it by
        // 40 to 69. Later calls in this loop spawn nothing once the trigger passes that point.
        for (int k = 0; k < 30; k++)
        {
            GenerateCloud();
        }
    }

    #endregion

    private void LateUpdate()
    {
        Vector3 campos = The.gameCamera.transform.position;
        // Look-ahead grows with camera height, e.g. camera y 20 keeps pieces 210 units ahead. Only
        // one piece is added per frame.
        if (campos.z + 150 + campos.y * 3 > endPoint.z)
        {
            GeneratePiece();
        }

        if (campos.z + 320 > envEndPoint.z)
        {
            GenerateEnv();
        }

        GenerateCloud();
    }

    /// <summary>
    /// Combines every static mesh under trackParent, inactive ones included. It rescans the whole
    /// parent on each environment piece.
    /// </summary>
    private void BatchTrackPieces()
    {
        List<GameObject> go = new List<GameObject>();

        foreach (MeshRenderer r in trackParent.GetComponentsInChildren<MeshRenderer>(true))
        {
            if (r.gameObject.isStatic)
            {
                go.Add(r.gameObject);
            }
        }

        StaticBatchingUtility.Combine(go.ToArray(), trackParent.gameObject);
    }

    /// <summary>
    /// Creates a new piece, the piece you pass will be in the parameter or it will choose randomly
    /// </summary>
    /// <param name="piece">Piece.</param>
    /// <param name="canHaveRacer">If set to <c>true</c> can have racer.</param>
    public TrackScript GeneratePiece(TrackScript piece = null, bool canHaveRacer = true)
    {
        // Incremented first, so the first piece counts as 1.
        pieceCount++;

        // Forcing flat overrides a caller-supplied piece too. E.g. levelLength 75 with buffer 8
        // flattens pieces 68 to 74.
        if (needsFinishLine || pieceCount + finishBufferLength > levelLength)
        {
            piece = flatPiece;
        }

        if (piece == null)
        {
            piece = GetTrackPiece();
        }

        // Takes precedence over the flat override and fires once, since pieceCount only grows.
        if (pieceCount == levelLength)
        {
            piece   = finishlinePiece;
            hasFinish  = true;
            needsFinishLine = false;
        }

        TrackScript td = Instantiate(piece, endPoint, Quaternion.identity);
        endPoint = td.endPoint.position;

        td.transform.parent = trackParent;

        // Racers spawn on flat pieces once endPoint passes the next share of enemySpwanDistance.
        // E.g. 680 over 8 racers with 4 spawned needs z above 340. The racer appears 150 units
        // ahead of the player.
        if (piece == flatPiece && endPoint.z > enemySpwanDistance / The.racingControl.racerCount * The.racingControl.racersSpawned && canHaveRacer)
        {
            The.racingControl.GenerateRacer(new Vector3(0, 0, The.playerControl.transform.position.z + 150) + new Vector3(UnityEngine.Random.Range(-Var.trackWidth / 3, Var.trackWidth / 3), 3, UnityEngine.Random.Range(-3f, -0.5f)));
        }

        return td;
    }

    public void GenerateEnv(TrackScript piece = null)
    {
        if (piece == null)
        {
            piece           = GetEnvPiece();
        }

        // Environment pieces keep the prefab's rotation, unlike track pieces, which use identity.
        TrackScript envPiece = Instantiate(piece, envEndPoint, piece.transform.rotation);
        
        envEndPoint         = envPiece.endPoint.position;
        envPiece.transform.parent = trackParent;

        BatchTrackPieces();
    }

    /// <summary>
    /// Get a random piece from the level scriptable object.
    /// </summary>
    /// <returns></returns>
    private TrackScript GetTrackPiece()
    {
        //Because you can't spawn obstacles/items/ the ramp at the start of the level, the first several pieces are always flat
        if (buffersNeeded > 0 || spawningRamp)
        {
            // Buffer and ramp-intro pieces both return flat, but only the non-ramp branch advances
            // rampCountdown.
            buffersNeeded--;
            if (buffersNeeded < 0)
            {
                buffersNeeded = 0;
            }

            if (spawningRamp)
            {
                rampIntroPieces--;
            }
            else
            {
                rampCountdown--;
                if (rampCountdown <= 0)
                {
                    rampCountdown = 120;
                }
            }

            return flatPiece;
        }

        // Up to 10 random picks seek a type different from the last one. If all ten match, the
        // tenth is used and lastPieceType stays. allTrackPieces must be non-empty.
        TrackScript td = currentlevel.levelTrackPieces[0];
        for (int i = 0; i < 10; i++)
        {
            td = allTrackPieces[UnityEngine.Random.Range(0, allTrackPieces.Count)];
            if (lastPieceType != td.Type)
            {
                lastPieceType = td.Type;
                break;
            }
        }

        // The chosen piece's requirement makes the following calls return flat pieces.
        buffersNeeded = td.buffersNeeded;

        return td;
    }

    /// <summary>
    /// Returns the environment that is used at the current level
    /// </summary>
    /// <returns></returns>
    private TrackScript GetEnvPiece()
    {
       return currentlevel.environment;
    }

    /// <summary>
    /// Arms the ramp state; GetTrackPiece then returns flat pieces while spawningRamp stays true.
    /// </summary>
    public void SpawnRampWithIntro()
    {
        currentRampSpawned = false;
        spawningRamp = true;
        rampIntroPieces = 5;
    }

    #region effects

    public void GenerateCoinJump()
    {
        StartCoroutine(CoinJumpSequence());
    }

    /// <summary>
    /// Replays the player's jump with fixed-timestep physics to place coins along the predicted
    /// path. A first pass finds the apex height. A second pass lays coins 10 steps per frame and
    /// ends once the path falls below height 2.
    /// </summary>
    private IEnumerator CoinJumpSequence()
    {
        bool active = true;
        float _dt = Time.fixedDeltaTime;
        Vector3 origPos = The.playerControl.transform.position;
        Vector3 origVel = The.playerControl.rb.velocity;
        // Caps the upward speed so the predicted arc never exceeds a maximum jump.
        origVel.y = Mathf.Min(origVel.y, The.playerControl.maxJumpSpeed);
        Vector3 coinPos = origPos;
        Vector3 coinVel = origVel;
        Vector3 prevCoinPos = coinPos;

        // Spawn shape
        bool arcAfterShape = Rennotra.Math.Rand.Bool(0.5f);

        int coinCount = 0;

        float halfWidth = Var.trackWidth * 0.5f;

        bool coinShapeSpawned = false;

        // Finds the apex. If the player isn't rising, the loop is skipped and arcHeight is the
        // start height.
        while (coinVel.y > 0f)
        {
            coinVel += Physics.gravity * _dt;
            coinPos += coinVel * _dt;
        }

        float arcHeight = coinPos.y;

        coinPos = origPos;
        coinVel = origVel;

        while (active)
        {
            for (int i = 0; i < 10; i++)
            {
                coinVel += Physics.gravity * _dt;

                // Pushes the simulated path back toward the track at 25 units/s² whenever it
                // strays past either edge.
                if (coinPos.x < -halfWidth)
                {
                    coinVel.x += 25f * _dt;
                }
                if (coinPos.x > halfWidth)
                {
                    coinVel.x -= 25f * _dt;
                }

                coinPos += coinVel * _dt;

                // A coin shape is added only on high arcs (apex above 35), once, as upward speed
                // drops below 10 near the top.
                if (arcHeight > 35f && coinVel.y < 10 && !coinShapeSpawned)
                {
                    coinShapeSpawned = true;
                    // Retry until shape is different than previous one
                    CoinSpawner coinSpawner = null;
                    while (coinSpawner == null)
                    {
                        coinSpawner = coinShapes[UnityEngine.Random.Range(0, coinShapes.Length)];
                        if (coinShapes.Length > 1 && previousCoinShapeName == coinSpawner.name)
                        {
                            coinSpawner = null;
                        }
                    }

                    previousCoinShapeName = coinSpawner.name;
                    foreach(Transform t in coinSpawner.transform)
                    {
                        Instantiate(The.generateTrack.coinPrefab, coinPos + t.localPosition, Quaternion.identity);
                    }
                }

                // At most 20 single coins, each over 4 units from the last, above height 2. With
                // arcAfterShape they appear only while descending below the apex.
                if (coinCount < 20)
                {
                    bool aboveEnough = coinPos.y > 24f && coinVel.y > 0f ||
                                       coinPos.y > 2f;
                    if (aboveEnough)
                    {
                        if (Vector3.Distance(coinPos, prevCoinPos) > 4)
                        {
                            if (!arcAfterShape ||
                                arcAfterShape && coinPos.y < arcHeight && coinVel.y < 0)
                            {
                                prevCoinPos = coinPos;
                                Instantiate(The.generateTrack.coinPrefab, coinPos, Quaternion.identity);
                                coinCount++;
                            }
                        }
                    }
                }

                if (coinPos.y < 2f && coinVel.y < 0f)
                {
                    active = false;
                    break;
                }                
            }
            // Ten fixed steps per frame lay the coins out faster than the player travels the arc.
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Spawn a cloud in the sky above the track
    /// </summary>
    private void GenerateCloud()
    {
        // At most one cloud per call.
        if (The.gameCamera.transform.position.z + 500 > cloudTrigger)
        {
            if (!currentlevel)
            {
                return;
            }

            if (currentlevel.clouds == null)
            {
                return;
            }

            if (currentlevel.clouds.Length == 0)
            {
                return;
            }

            Cloud cl = currentlevel.clouds[UnityEngine.Random.Range(0, currentlevel.clouds.Length)];

            if (cl == null)
            {
                return;
            }

            float size              = UnityEngine.Random.Range(0.8f, 1.2f);
            float dir               = 1;

            if (UnityEngine.Random.value > 0.5f)
            {
                dir = -1;
            }

            // Random.Range with ints excludes the maximum: x is 20 to 39 to either side, y is 40
            // to 59, and the spacing is 40 to 69.
            Cloud cloud = Instantiate(cl, new Vector3(UnityEngine.Random.Range(20, 40) * dir, UnityEngine.Random.Range(40, 60), cloudTrigger), Quaternion.identity);
            cloud.transform.SetParent(cloudParent);
            // A negative x scale mirrors clouds on the left side.
            cloud.transform.localScale = new Vector3(dir, 1, 1) * size;

            cloudTrigger            += UnityEngine.Random.Range(40, 70);
        }
    }
    #endregion

    /// <summary>
    /// Get the position up in the sky (dependent on the arg pos in world space) that is used for decorations and enemy e.g. to have them shoot from the horizon.
    /// </summary>
    /// <param name="globalPos"></param>
    /// <returns></returns>
    public Vector3 GetHorizonAppearPosition(Vector3 globalPos, float offset = -300, float nearDistance = 100, float farDistance = 2000)
    {
        // Maps the z distance from the camera through objectAppearCurve to a vertical offset. E.g.
        // 1050 units with defaults gives t 0.5, and y is -300 times curve(0.5). Only y is
        // returned.
        float zDistance = Mathf.Abs(globalPos.z - The.gameCamera.transform.position.z);

        float t = Mathf.InverseLerp(nearDistance, farDistance, zDistance);

        float s = Mathf.Lerp(0, offset, objectAppearCurve.Evaluate(t));
        
        return new Vector3(0, s, 0);
    }
}
