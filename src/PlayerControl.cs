/*
 * Drives the player's boat on top of the Pawn base. Each physics step it reads touch, mouse,
 * keyboard or gamepad input to steer, spins the boat in the air, counts flips, tracks distance and
 * stuck time, and fades the engine and mid-air sounds. Landing compares the ground distance under
 * the front and back to judge a perfect landing, then turns the flip count into a timed boost that
 * Jump cancels. Crash either starts the unsinkable flip-over coroutine or records the crash,
 * schedules a tutorial respawn through ResetPlayer and ResetSequence, and hands game over to the
 * GUI. Coins pass through AddCoins into a short streak that Update flushes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : Pawn
{
    [Header("Player")]
    public GameSound midAirSource;
    public AnimationCurve pullbackCurve;

    /// <summary>
    /// Is 0.1 plus a share of the vertical speed capped at 0.4, so it stays within 0.1 to 0.5.
    /// </summary>
    float midAirVolume;

    /// <summary>
    /// Counts every completed flip and is only ever incremented here, unlike flipCount.
    /// </summary>
    internal int totalFlipCount;
    /// <summary>
    /// Counts consecutive perfect landings. A judged non-perfect landing sets it back to zero, and
    /// the best run is copied into Var.perfectLandingStreak.
    /// </summary>
    internal int perfectCount;
    /// <summary>
    /// Set when the nose points upward and cleared once it has dipped to forward.y of -0.5 or
    /// below, so each up-then-down cycle counts exactly one flip.
    /// </summary>
    internal bool completingFlip;

    //Input
    bool touching;
    Vector2 oldTouchPos;
    Vector2 touchPos;
    Vector2 touchDelta;
    /// <summary>
    /// When true, FixedUpdate decays direction toward zero, which re-centres the steering.
    /// </summary>
    bool autoAlignDirection = false;
    /// <summary>
    /// Accumulates while input is held but the boat barely moves forward. It respawns the boat
    /// after 2.5 seconds and drains again while input is released.
    /// </summary>
    float stuckTimer = 0;
    /// <summary>
    /// Copied into normalSpeed by StartMoving.
    /// </summary>
    public static float playerStartingSpeed = 3f;

    float savedTimeScale;
    /// <summary>
    /// Applied to the rigidbody in Start and again on every respawn in ResetSequence.
    /// </summary>
    float maxAngularVelocity = 7f;

    internal GameSound engineGameSound;
    /// <summary>
    /// Ramped by PlayEngineSound and StopEngineSound, then multiplied by Time.timeScale at the end
    /// of FixedUpdate.
    /// </summary>
    internal float engineVolume;
    internal float enginePitch;

    /// <summary>
    /// AddCoins restarts this at 0.3 seconds, and Update reports coinStreak when it runs out.
    /// </summary>
    internal float coinStreakTimer;
    internal double coinStreak;

    /// <summary>
    /// Overwritten from the boost level in StartMoving, and scales the perfect-landing boost.
    /// </summary>
    public static float boostMultiplier = 5f;

    [HideInInspector]
    public bool mysteryBoxCollected;

    /// <summary>
    /// LeanTween id of the pending call that clears perfectBoost, or -1 before any boost. Landing
    /// cancels it before scheduling a new one, so an older timer cannot cut a newer boost short.
    /// </summary>
    int boostID = -1;

    /// <summary>
    /// True while FlippingOverSequence runs. It blocks flip torque, acceleration, the jump impulse
    /// and a second flip-over.
    /// </summary>
    bool flippingOver;

    //--------------
    // Awake
    //--------------

    public override void Awake()
    {
        base.Awake();
        engineGameSound = GetComponent<GameSound>();
        // Registers this instance globally so other scripts reach the player through
        // The.playerControl.
        The.playerControl = this;
    }

    //--------------
    // Start
    //--------------

    public override void Start()
    {
        base.Start();

        // Assigned after base.Start, so this value wins over anything the base sets there.
        maxJumpSpeed = 60;

        // Scales angular drag by 0.6 plus 0.4 times the speed multiplier: a multiplier of 1 leaves
        // drag unchanged, and 2 gives 1.4 times the drag.
        rb.angularDrag *= 0.6f + Var.GetSpeedMultiplier(Var.speedLevel) * 0.4f;

        foreach (ShipSkin skin in The.gameLogic.shipSkins)
        {
            // A temporary ship choice wins, and the saved ship is used only when there is no
            // temporary choice. The first matching skin is applied, and if none matches, SetSkin
            // is not called.
            if (Var.tempSelectedShip == skin.name
                || (skin.name == Var.selectedShipName && Var.tempSelectedShip == null))
            {
                SetSkin(skin);
                break;
            }
        }

        rb.maxAngularVelocity = maxAngularVelocity;
    }

    //--------------
    // Update
    //--------------

    public override void FixedUpdate()
    {
        // The base step runs before the player logic below reads inAir, speed and the rigidbody.
        base.FixedUpdate();

        //MidAirSound
        if (midAirSource.source)
        {
            midAirSource.source.enabled = inAir && The.gameLogic.gameState != GameState.GameOver && The.gameLogic.gameState != GameState.GameOverCoinsCollected;
            // For example, a vertical speed of 20 gives 0.1 + 0.2 = 0.3, and any vertical speed of
            // 40 or more gives the 0.5 maximum.
            midAirVolume = 0.1f + Mathf.Clamp(Mathf.Abs(rb.velocity.y) * 0.01f, 0, 0.4f);
        }
        if (midAirSource.source && midAirSource.source.enabled)
        {
            // Multiplying by timeScale silences the sound while the game is paused at timeScale 0.
            midAirSource.volume = midAirVolume * Time.timeScale;
        }
        //MidAirSound end

        switch (The.gameLogic.gameState)
        {
            case GameState.Gameplay:

                //Get input
                if (ActionInput())
                {
                    // Counts as near-stuck when forward (z) speed is below 0.5 or the rigidbody
                    // has gone to sleep, but only while input is held.
                    if (Mathf.Abs(rb.velocity.z) < 0.5f 
                        || rb.IsSleeping())
                    {
                        // Close to being stuck on track, start/continue timer
                        stuckTimer += Time.fixedDeltaTime;

                        // Did we get stuck for too long?
                        if (stuckTimer > 2.5f)
                        {
                            // Reset stuck timer
                            stuckTimer = 0;

                            // Respawn a bit further back
                            ResetPlayer(transform.position.z - 15f);
                        }
                    }
                    else
                    {
                        // Any real forward motion clears the stuck time at once.
                        stuckTimer = 0;
                    }

                    // The engine only spins up on the water; the in-air check further down fades
                    // it out.
                    if (!inAir)
                    {
                        PlayEngineSound();
                    }

                    touchPos = Input.mousePosition;

                    // Without the mouse button (keyboard or gamepad), touching is set directly so
                    // the steering block below still runs.
                    if (!Input.GetMouseButton(0))
                    {
                        touching = true;
                    }
                    if (!touching)
                    {
                        // On the first step of a press, the origin is the current position, so the
                        // first delta is zero instead of a jump from a stale point.
                        oldTouchPos = touchPos;
                        touching = true;
                    }

                    // Skips steering and spin when the step or the time scale is zero.
                    if (touching && Time.fixedDeltaTime > 0 && Time.timeScale > 0)
                    {
                        accelerating = true;

                        if (inAir)
                        {
                            autoAlignDirection = true;

                            // Lerp clamps its factor to 0 to 1. Speed at or below normalSpeed adds
                            // no torque, speed at or above fastSpeed adds the full 75, and halfway
                            // gives 37.5, applied as negative torque about the world x axis.
                            if (canFlip && !flippingOver)
                            {
                                // The higher the speed, the more torque we apply!
                                float speedMultiplier = Mathf.Lerp(0, 75, (speed - normalSpeed) / (fastSpeed - normalSpeed));

                                float angularSpeed = -speedMultiplier;

                                // Each SpinSpeed power receives the previous power's result, so
                                // several powers stack in list order.
                                foreach (BoatPower power in currentSkin.powers)
                                {
                                    if (power.type == BoatPower.Type.SpinSpeed)
                                    {
                                        angularSpeed = power.ModifyValue(angularSpeed);
                                    }
                                }

                                // Scaled by fixedDeltaTime, so the spin per second does not depend
                                // on the physics rate.
                                rb.AddTorque(new Vector3(Time.fixedDeltaTime * angularSpeed, 0, 0));
                            }
                        }
                        else
                        {
                            // On the ground, dragging steers, so auto-centering is off while the
                            // button is held; keyboard and gamepad driving re-centres.
                            if (Input.GetMouseButton(0))
                            {
                                autoAlignDirection = false;
                            }
                            else
                            {
                                autoAlignDirection = true;
                            }
                        }

                        if (Input.GetMouseButton(0))   //Touch/Click controls
                        {
                            // Widens the horizontal delta on wide screens, for example 1920 by
                            // 1080 gives about 1.78.
                            float aspect = (float)Screen.width / (float)Screen.height;

                            // The delta is scaled by fixedDeltaTime here and again when added to
                            // direction below, so the same drag steers the same amount at a given
                            // physics rate.
                            touchDelta = (touchPos - oldTouchPos) * aspect * Time.fixedDeltaTime;

                            if (inAir)
                            {
                                direction += touchDelta.x * Time.fixedDeltaTime * Var.airControlSensitivity;
                            }
                            else
                            {
                                direction += touchDelta.x * Time.fixedDeltaTime * Var.controlSensitivity;
                            }

                            // Moving the origin makes the next delta measure only the movement
                            // during the next step.
                            oldTouchPos = touchPos;
                        }
                        else //KeyBoard
                        {
                            float aDirection = Input.GetAxis("Horizontal");
                            // The axis runs from -1 to 1, so full deflection changes direction by
                            // 256 per second.
                            direction += aDirection * 4 * 64 * Time.fixedDeltaTime;
                        }
                    }
                }
                else
                {
                    // Released input drains the stuck time gradually rather than clearing it, so
                    // brief releases while stuck still lead to a respawn.
                    if (stuckTimer > 0)
                    {
                        stuckTimer -= Time.fixedDeltaTime;
                    }

                    StopEngineSound();
                    touching = false;
                    accelerating = false;
                    // Without input, the engine fades, acceleration stops and the steering
                    // re-centres.
                    autoAlignDirection = true;
                }
                
                if (flippingOver)
                {
                    // The flip-over sequence overrides acceleration even while input is held.
                    accelerating = false;
                }

                if (canFlip && inAir)
                {
                    //Landing 
                    if (transform.forward.y <= -0.5f && completingFlip)
                    {
                        flipCount++;
                        Var.flipCount++;
                        Var.totalFlips++;
                        totalFlipCount++;

                        // Truncates to a whole number: 10 coins at a 1.5 multiplier gives 15, and
                        // 3 at 1.5 gives 4.
                        int coinsPerFlip = (int)(Var.coinsPerFlip * Var.GetEarningsMultiplier(Var.earningLevel));
                        Var.score += coinsPerFlip;
                        Var.coinsFromFlips += coinsPerFlip;
                        Var.coinsFromFlipsTotal += coinsPerFlip;
                        if (The.gameLogic.gameState == GameState.Gameplay)
                        {
                            // Shows the running total for this jump: a third flip worth 15 coins
                            // shows 45.
                            The.guiControl.ShowFollowPopup(GuiControl.FollowMessage.FlipCount, flipCount * coinsPerFlip);
                            // The flip count picks the clip, capped at the last clip for long flip
                            // chains.
                            Audio.PlayClip(The.sound.flips[Mathf.Min(flipCount, The.sound.flips.Length - 1)], 1f);
                        }

                        completingFlip = false;
                    }

                    //Starting a flip
                    if (transform.forward.y > 0.0f && !completingFlip)
                    {
                        completingFlip = true;

                        // After several failed jumps, show jump tutorial
                        if (!Var.tutorialCompleted && The.tutorial.jumpsFailed > 2 && ActionInput())
                        {
                            The.tutorial.EnableJumpTutorial();
                        }
                    }
                }

                //Check distance traveled, add to guiControl
                if (transform.position.z / 10 > distance)
                {
                    distance++;

                    Var.totalDistance += 10;

                    The.guiControl.AddDistance((float)(distance * 10));
                }

                if (inAir)
                {
                    StopEngineSound();
                }

                DetectCeiling();

                // Coin magnet power check
                foreach (BoatPower power in currentSkin.powers)
                {
                    if (power.type == BoatPower.Type.CoinMagnet)
                    {
                        foreach (CoinItem coin in The.gameLogic.generatedCoins)
                        {
                            if (coin != null)
                            {
                                if (!coin.distanceCollecting)
                                {
                                    if (Vector3.Distance(transform.position, coin.transform.position) < power.value)
                                    {
                                        coin.DistanceCollect();
                                    }
                                }
                            }
                        }
                    }
                }

                break;

            case GameState.GameOver:

                accelerating = false;
                autoAlignDirection = true;

                // Level the boat out past the finish when game over!
                if (!inAir && transform.position.z > The.generateTrack.finishPosition)
                {
                    // Moves a fixed share of the remaining rotation each step; at a 0.02 step, 10
                    // times the step is 20 percent.
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, Time.fixedDeltaTime * 10);
                }

                break;

            case GameState.GameOverCoinsCollected:

                accelerating = false;
                autoAlignDirection = true;
                StopEngineSound();

                break;
        }

        //---------

        if (!crashed && autoAlignDirection)
        {
            // Shrinks direction by 3 times the step each physics step; at a 0.02 step that is 6
            // percent, leaving about 5 percent after one second.
            direction -= direction * 3 * Time.fixedDeltaTime;
        }

        if (crashed || The.gameLogic.gameState == GameState.GameOver || The.gameLogic.gameState == GameState.GameOverCoinsCollected)
        {
            bool stopMove = true;

            // Stopping special case!
            if (The.gameLogic.gameOverType == GameOverType.LoseRace
                || The.gameLogic.gameOverType == GameOverType.WinRace)
            {
                if (The.finishline && transform.position.z < The.finishline.transform.position.z + 20f)
                {
                    stopMove = false;
                }
            }

            if (stopMove)
            {
                StopEngineSound();

                // Only non-Generic crashes slow the boat here: speed moves toward zero at the
                // acceleration rate, and velocity loses 2 times the step of itself each step.
                if (crashType != CrashType.Generic)
                {
                    speed = Mathf.MoveTowards(speed, 0, Time.fixedDeltaTime * acceleration);
                    rb.velocity -= rb.velocity * Time.fixedDeltaTime * 2f;
                }
            }
        }

        //Sound
        engineGameSound.volume = engineVolume * Time.timeScale;
        engineGameSound.source.pitch = enginePitch * Time.timeScale;
    }

    //--------------
    // General
    //--------------

    IEnumerator OnApplicationFocus(bool hasFocus)
    {
        // Waits one frame after focus changes, then resets touch state. A stale origin would
        // otherwise produce a large steering delta on the next press.
        yield return null;
        touching = false;
        oldTouchPos = new Vector2(Screen.width * 0.5f, 0);
        touchPos = oldTouchPos;
        touchDelta = Vector2.zero;
        direction = 0;
    }

    public override void ResetPlayer(float posZ = 0)
    {
        // Ignored while a respawn is already running or outside gameplay, so the stuck timer and
        // the tutorial's delayed calls cannot stack respawns.
        if (reviving || The.gameLogic.gameState != GameState.Gameplay)
        {
            return;
        }

        // Input stays disabled until ResetSequence finishes, about 0.7 seconds later.
        reviving = true;
        canMove = false;

        The.guiControl.fadeAnimator.SetTrigger("FadeToBlack");
        The.guiControl.fadeAnimator.SetTrigger("FadeToGame");

        StartCoroutine(ResetSequence(posZ));
    }

    IEnumerator ResetSequence(float posZ = 0)
    {
        // Waits 0.2 seconds so the boat is moved while the fade covers the screen.
        yield return new WaitForSeconds(0.2f);

        if (sinkingParticles)
        {
            sinkingParticles.Stop();
        }

        crashed = false;
        crashType = CrashType.None;
        inAir = true;
        grounded = false;
        canMove = false;

        direction = 0;
        flipCount = 0;
        preCrashFlipCount = 0;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.drag = 0;
        rb.angularDrag = 2;
        rb.maxAngularVelocity = maxAngularVelocity;
        // Freezing the Y and Z rotation leaves pitch as the only free axis, which is the flip
        // axis.
        rb.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

        transform.rotation = Quaternion.identity;
        // Respawns on the track centre, 5 units up, at the requested z.
        transform.position = new Vector3(0f, 5f, posZ);
        capsuleCollider.enabled = true;

        // Deactivates the skin's collider holder and recomputes mass properties without its
        // colliders.
        if (currentSkin.colliderHolder)
        {
            currentSkin.colliderHolder.SetActive(false);
            rb.ResetCenterOfMass();
            rb.ResetInertiaTensor();
        }

        //Reset boat collision with water
        Collider[] colliders = transform.GetComponentsInChildren<Collider>();
        foreach (TrackScript trackWater in The.generateTrack.waterPieces)
        {
            foreach (Collider col in colliders)
            {
                Physics.IgnoreCollision(trackWater.meshCollider, col, false);
            }
        }

        The.gameCamera.ResetCamPosition();

        if (!Var.tutorialCompleted)
        {
            The.tutorial.ShowHoldHand();

            if (The.tutorial.jumpsFailed > 2)
            {
                The.tutorial.ShowTutorialText();
            }
        }

        // Keeps input locked for another 0.5 seconds after placement.
        yield return new WaitForSeconds(0.5f);

        reviving = false;
        canMove = true;
    }

    public override void Crash(CrashType targetType, bool modifyCrashType = false)
    {
        // Only the first crash of a run checks for unsinkable and vibrates; later calls skip
        // straight to the shared handling.
        if (!crashed)
        {
            if (targetType == CrashType.Sinking)
            {
                // With unsinkable, a sinking crash becomes a flip-over: velocity drops to 30
                // percent, and the early return records no crash. It returns even when a flip-over
                // is already running.
                if (Var.unsinkableActive || currentSkin.HasSpecificPower(BoatPower.Type.Unsinkable))
                {
                    if (!flippingOver)
                    {
                        flippingOver = true;

                        StartCoroutine(FlippingOverSequence());

                        rb.velocity *= 0.3f;
                    }
                    return;
                }
            }

            Vibration.Notification(IosTapticFeedback.NotificationFeedback.Error);
        }

        // Generic crashes wait 2.5 seconds before the respawn or game-over screen, and all others
        // wait 2.
        float resetTime = 2f;
        if (targetType == CrashType.Generic)
        {
            resetTime = 2.5f;
        }

        // During the tutorial, the first crash schedules a respawn at the tutorial's reset point
        // and counts a failed jump.
        if (!crashed && !Var.tutorialCompleted && !reviving)
        {
            LeanTween.delayedCall(resetTime, () => { ResetPlayer(The.tutorial.GetResetPoint()); });
            The.tutorial.HideHoldHand(false);
            The.tutorial.jumpsFailed++;
        }

        bool sinking = false;
        // The crash type is recorded only on the first crash. A sinking crash counts as Sinking
        // when preCrashFlipCount is above zero, and as ObstacleCrash otherwise.
        if (crashed == false)
        {
            switch (targetType)
            {
                case CrashType.Sinking:

                    sinking = true;

                    if (preCrashFlipCount > 0)
                    {
                        The.gameLogic.initialCrashType = SpecificCrashType.Sinking;
                    }
                    else
                    {
                        The.gameLogic.initialCrashType = SpecificCrashType.ObstacleCrash;
                    }
                    break;

                case CrashType.Generic:

                    The.gameLogic.initialCrashType = SpecificCrashType.SolidCrash;
                    break;

                case CrashType.None:

                    The.gameLogic.initialCrashType = SpecificCrashType.None;
                    break;
            }
        }

        // Only a first-time sinking crash extends the streak; any other call, including repeat
        // calls while already crashed, sets it back to zero.
        if (sinking)
        {
            Var.sinkInARow++;
        }
        else
        {
            Var.sinkInARow = 0;
        }

        base.Crash(targetType, modifyCrashType);		

        // Stops here if the game has already reached game over.
        if (The.gameLogic.gameState == GameState.GameOver)
        {
            return;
        }

        // Outside the tutorial, only Generic crashes add to the crash counters, and the GUI shows
        // game over after the reset delay.
        if (Var.tutorialCompleted)
        {
            if (targetType == CrashType.Generic)
            {
                Var.timesCrashed++;
                Var.timesCrashedTotal++;
            }

            The.guiControl.GameOver(GameOverType.Crash, resetTime);
        }
    }

    public override void StartMoving()
    {
        base.StartMoving();
        // Reads the boost multiplier for the current boost level, which Landing later uses to size
        // the boost.
        boostMultiplier = Var.GetBoostVal(Var.boostLevel);
        normalSpeed = playerStartingSpeed;

        // Starts with the mid-air sound off; FixedUpdate enables it when airborne.
        if (midAirSource.source)
        {
            midAirSource.source.enabled = false;
            midAirSource.source.clip = The.sound.midAir;
        }
    }

    internal void PlayEngineSound()
    {
        // Rises at 2 per second until it passes 1.5, and may overshoot by one step, for example
        // 1.49 + 0.04 = 1.53 at a 0.02 step.
        if (engineVolume < 1.5f)
        {
            engineVolume += 2.0f * Time.fixedDeltaTime;
        }
        if (enginePitch < 1.0f)
        {
            enginePitch += 2.0f * Time.fixedDeltaTime;
        }
    }

    internal void StopEngineSound()
    {
        // Falls at 2 per second and may end slightly below zero, for example 0.01 - 0.04 = -0.03.
        if (engineVolume > 0)
        {
            engineVolume -= 2.0f * Time.fixedDeltaTime;
        }
        if (enginePitch > 0)
        {
            enginePitch -= 2.0f * Time.fixedDeltaTime;
        }
    }

    public override void Jump()
    {
        // Cancels the pending boost timer and ends any boost before the new jump.
        LeanTween.cancel(boostID);
        perfectBoost = 0;
        base.Jump();
        Var.jumps++;
        Var.jumpsTotal++;

        if (canFlip)
        {
            Audio.PlayClip(The.sound.takeOff, 0.55f);

            // canStartRot allows this impulse once per landing. A speed multiplier of 2 gives 2 to
            // the power 1.1, about 2.14, so the impulse is about -64.3.
            if (canStartRot && ActionInput() && !flippingOver)
            {
                rb.AddTorque(new Vector3(-30f * Mathf.Pow(Var.GetSpeedMultiplier(Var.speedLevel), 1.1f), 0, 0), ForceMode.Impulse);
                canStartRot = false;
            }
        }
    }

    //--------------
    // Input
    //--------------

    public bool ActionInput()
    {
        // Counts as pressed only when the boat can move and has not crashed, the console is off,
        // the pointer is not over blocking UI, and no shop, options or challenge popup is open.
        // One of mouse button 0, the up arrow or joystick buttons 0 to 19 must also be held.
        return canMove
            && crashed == false
            && Rennotra.Console.isEnabled == false
            && TouchControls.IsPointerBlocked() == false
            && The.guiControl.shopMenu.open == false
            && The.guiControl.optionsMenu.open == false
            && The.guiControl.chellangeCompletePopup.open == false
            && (Input.GetMouseButton(0)

                 || Input.GetKey(KeyCode.UpArrow)
                 || Input.GetKey(KeyCode.Joystick1Button0)
                 || Input.GetKey(KeyCode.Joystick1Button1)
                 || Input.GetKey(KeyCode.Joystick1Button2)
                 || Input.GetKey(KeyCode.Joystick1Button3)
                 || Input.GetKey(KeyCode.Joystick1Button4)
                 || Input.GetKey(KeyCode.Joystick1Button5)
                 || Input.GetKey(KeyCode.Joystick1Button6)
                 || Input.GetKey(KeyCode.Joystick1Button7)
                 || Input.GetKey(KeyCode.Joystick1Button8)
                 || Input.GetKey(KeyCode.Joystick1Button9)
                 || Input.GetKey(KeyCode.Joystick1Button10)
                 || Input.GetKey(KeyCode.Joystick1Button11)
                 || Input.GetKey(KeyCode.Joystick1Button12)
                 || Input.GetKey(KeyCode.Joystick1Button13)
                 || Input.GetKey(KeyCode.Joystick1Button14)
                 || Input.GetKey(KeyCode.Joystick1Button15)
                 || Input.GetKey(KeyCode.Joystick1Button16)
                 || Input.GetKey(KeyCode.Joystick1Button17)
                 || Input.GetKey(KeyCode.Joystick1Button18)
                 || Input.GetKey(KeyCode.Joystick1Button19));
    }

    //--------------
    // Money
    //--------------

    public void AddCoins(double amount)
    {
        // For example, 10 coins at a 1.5 earnings multiplier gives 15, and any Coins powers then
        // modify that in list order.
        double coin = amount * Var.GetEarningsMultiplier(Var.earningLevel);

        foreach (BoatPower power in currentSkin.powers)
        {
            if (power.type == BoatPower.Type.Coins)
            {
                coin = power.ModifyValue((float)coin);
            }
        }

        // Each pickup restarts the 0.3-second window, so coins collected in quick succession merge
        // into one streak.
        coinStreakTimer = 0.3f;
        coinStreak += coin;

        //--------------

        Var.score += coin;
        The.guiControl.Refresh();
    }

    //--------------
    // Update
    //--------------

    private void Update()
    {
        // Uses frame time rather than the physics step, so the streak ends 0.3 seconds of game
        // time after the last pickup.
        if (coinStreakTimer > 0)
        {
            coinStreakTimer -= Time.deltaTime;

            if (coinStreakTimer <= 0)
            {
                coinStreakTimer = 0;

                if (coinStreak > 0)
                {
                    The.guiControl.CreateCoinAddEffect(coinStreak);
                    // The cast drops fractions, so a streak of 12.7 adds 12 to the stats.
                    Var.coinsCollectedOnTrack += (int)coinStreak;
                    Var.coinsCollectedOnTrackTotal += (int)coinStreak;
                }

                coinStreak = 0;
            }
        }
    }

    /// <summary>
    /// Update after animator
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();

        // Runs after animation, keeping the particle space aligned with the world whatever the
        // boat's rotation.
        localParticleSpace.rotation = Quaternion.identity;
    }

    //--------------
    // Gameover
    //--------------

    public void GameOver()
    {

    }

    //--------------
    // Crown
    //--------------

    public override void EnableCrown()
    {
        base.EnableCrown();
        // Both the per-run and lifetime crown counters increase.
        Var.crownRecievedTimes++;
        Var.crownRecievedTotal++;
        Audio.PlayClip(The.sound.getCrown, 1f);
        Vibration.Notification(IosTapticFeedback.NotificationFeedback.Success);
    }

    public override void DisableCrown()
    {
        base.DisableCrown();

        // The sound plays only during gameplay, but the vibration always fires.
        if (The.gameLogic.gameState == GameState.Gameplay)
        {
            Audio.PlayClip(The.sound.loseCrown, 1f);
        }

        Vibration.Notification(IosTapticFeedback.NotificationFeedback.Error);
    }

    public override void Landing()
    {
        base.Landing();

        // Only a gameplay landing that is not a crash is judged and can give a boost.
        if (The.gameLogic.gameState == GameState.Gameplay && !crashed)
        {
            canStartRot = true;
            // Clears vertical velocity to stop the boat bouncing off the water.
            rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
            rb.angularVelocity = Vector3.one;

            if (canFlip)
            {
                // Casts rays straight down from the back and the front; a ray that hits nothing
                // leaves its distance at 0.
                float d1 = 0;

                RaycastHit hit;

                if (Physics.Raycast(new Ray(back.position, -Vector3.up), out hit))
                {
                    d1 = hit.distance;
                }

                float d2 = 0;

                if (Physics.Raycast(new Ray(front.position, -Vector3.up), out hit))
                {
                    d2 = hit.distance;
                }

                float perfectCheck = 1f;

                // Perfect when the two heights differ by less than 0.65 and the front is ahead of
                // the back in z. For example, distances of 1.2 and 0.8 differ by 0.4, so the
                // landing is perfect.
                if ((Mathf.Abs(d1 - d2) < 0.65f && front.transform.position.z > back.transform.position.z) || Cheats.alwaysPerfect)
                {
                    perfectCheck = 1f;

                    perfectCount++;

                    if (perfectCount > Var.perfectLandingStreak)
                    {
                        Var.perfectLandingStreak = perfectCount;
                    }
                }
                else
                {
                    perfectCount = 0;
                    Vibration.Impact();
                }

                // A boost needs at least one flip and the boat landing right side up.
                if (flipCount > 0 && transform.up.y > 0.1f)
                {
                    perfectParticles.Play();
                    LeanTween.cancel(boostID);
                    // The flip count picks a base value, clamped to the table. For example, a base
                    // of v with boostMultiplier 5 gives v times 50.
                    perfectBoost = The.gameLogic.perfectBoostValues[Mathf.Clamp(flipCount, 0, The.gameLogic.perfectBoostValues.Length - 1)] * boostMultiplier * perfectCheck * 10;

                    foreach (BoatPower power in currentSkin.powers)
                    {
                        if (power.type == BoatPower.Type.Boost)
                        {
                            perfectBoost = power.ModifyValue(perfectBoost);
                        }
                    }

                    // The boost lasts Var.boostTime seconds unless a jump or a later landing
                    // cancels it first.
                    boostID = LeanTween.delayedCall(Var.boostTime, () => { perfectBoost = 0; }).id;

                    if (flipCount == 2)
                    {
                        Var.doubleFlips++;
                        Var.doubleFlipsTotal++;
                    }
                    if (flipCount == 3)
                    {
                        Var.tripleFlips++;
                        Var.tripleFlipsTotal++;
                    }

                    Vibration.Impact(2);

                    // The index is clamped to the clip array. Values 1 to 3 play the first three
                    // clips, and other values play none.
                    int soundIndex = Mathf.Clamp(flipCount, 0, The.sound.boostStartSounds.Length - 1);
                    The.gameCamera.BoostParticles(soundIndex);

                    switch (soundIndex)
                    {
                        case 1:
                            Audio.PlayClip(The.sound.boostStartSounds[0], 1f);
                            break;
                        case 2:
                            Audio.PlayClip(The.sound.boostStartSounds[1], 1f);
                            break;
                        case 3:
                            Audio.PlayClip(The.sound.boostStartSounds[2], 1f);
                            break;
                    }

                    //Particle effect
                    if (perfectSplashPrefab)
                    {
                        GameEffect splash = Instantiate(perfectSplashPrefab, transform.position, Quaternion.Euler(0, direction, 0));
                        splash.transform.SetParent(transform);
                        splash.SetParticleColor(The.generateTrack.particleGradient);
                    }

                    //GuiControl popups for the player to see
                    if (flipCount >= 10f)
                    {
                        The.guiControl.ShowFollowPopup(GuiControl.FollowMessage.LandingPerfect, flipCount);
                    }
                    else
                    {
                        The.guiControl.ShowFollowPopup(GuiControl.FollowMessage.Landing, flipCount);
                    }

                    if (!Var.tutorialCompleted)
                    {
                        The.tutorial.jumpsCleared++;

                        // The hold-hand hint hides on the third cleared tutorial jump.
                        if (The.tutorial.jumpsCleared == 3)
                        {
                            The.tutorial.HideHoldHand(false);
                        }
                    }
                    ResetFlipCount();
                }
            }

            ResetFlipCount();
        }
    }

    IEnumerator FlippingOverSequence()
    {
        float t = 0;

        Quaternion origRotation = transform.rotation;

        // Saves the forward speed so the jump-out can launch at half of it.
        float oldSpeed = rb.velocity.z;

        // Bobbing is turned off so it does not fight the sinking animation.
        canBob = false;

        RollDirection rollDir = RollDirection.None;

        GameEffect splash = Instantiate(bigSplashPrefab, new Vector3(transform.position.x, groundHeight, transform.position.z), Quaternion.Euler(0, direction, 0));

        splash.transform.SetParent(transform);
        splash.SetParticleColor(The.generateTrack.particleGradient);

        float rand = Random.value;

        // Random.value in 0 to 1 gives about 35 percent left, 30 percent right and 35 percent no
        // roll.
        if (rand > 0.65f)
        {
            rollDir = RollDirection.Left;
        }
        else if (rand > 0.35f)
        {
            rollDir = RollDirection.Right;
        }

        // For about two thirds of a second, it blocks upward velocity, levels the rotation and
        // sinks the graphics 2 units.
        while (t < 1f)
        {
            t += Time.deltaTime * 1.5f;

            Vector3 newVel = rb.velocity;

            if (newVel.y > 0)
            {
                newVel.y = 0;
            }

            rb.velocity = newVel;
            transform.rotation = Quaternion.Lerp(origRotation, Quaternion.identity, t);

            graphicsHolder.position = Vector3.Lerp(transform.position, transform.position + new Vector3(0f, -2, 0f), t);

            yield return null;
        }

        bool jumpingOut = true;

        rb.MovePosition(rb.position + new Vector3(0, 0.2f, 0));
        // Launches upward at 14 with half the saved forward speed.
        rb.velocity = new Vector3(rb.velocity.x, 14, oldSpeed * 0.5f);

        GameEffect unsinkEffect = Instantiate(unsinkParticlesPrefab, transform.position, Quaternion.Euler(0, direction, 0));

        unsinkEffect.transform.SetParent(transform);
        unsinkEffect.SetParticleColor(The.generateTrack.particleGradient);

        float roll = 0;
        float rollMult = 0;

        // The roll starts upside down and spins back at 190 degrees per second in the opposite
        // direction; no roll leaves it at 0.
        switch (rollDir)
        {
            case RollDirection.Left:
                roll = -180;
                rollMult = 1;
                break;

            case RollDirection.Right:
                roll = 180;
                rollMult = -1;
                break;
        }

        t = 0;

        while (jumpingOut)
        {
            // Pitch follows vertical velocity: rising at 5 gives -20 degrees, clamped to plus or
            // minus 40.
            transform.rotation = Quaternion.Euler(Mathf.Clamp(-rb.velocity.y * 4f, -40, 40), transform.localEulerAngles.y, 0);

            Vector3 newVel = rb.velocity;
            // Damps vertical speed by half of itself per second.
            newVel.y -= newVel.y * 0.5f * Time.deltaTime;

            rb.velocity = newVel;

            roll += (180 + 10) * rollMult * Time.deltaTime;

            contents.localRotation = Quaternion.Euler(0, 0f, roll);

            // The jump-out ends once the boat is falling and touches down.
            if (rb.velocity.y < 0)
            {
                if (grounded || !inAir)
                {
                    jumpingOut = false;
                }
            }

            // The graphics rise back to the boat over about 0.2 seconds.
            if (t < 1f)
            {
                t += Time.deltaTime * 5;

                graphicsHolder.position = Vector3.Lerp(transform.position + new Vector3(0f, -2, 0f), transform.position, t);
            }

            yield return null;
        }

        canBob = true;
        // Bobbing resumes with a downward kick for the splash-down.
        bobSpeed += new Vector3(0, -4, 0);

        // Cleared before the roll settles, so input and flip torque resume straight away.
        flippingOver = false;

        t = 0;

        float oldRoll = roll;

        while (t < 1)
        {
            t += Time.deltaTime * 3f;

            // LerpAngle takes the shortest way back to zero roll over about a third of a second.
            roll = Mathf.LerpAngle(oldRoll, 0, t);

            contents.localRotation = Quaternion.Euler(0, 0f, roll);

            yield return null;
        }
    }

    /// <summary>
    /// Chosen at random by FlippingOverSequence; None skips the barrel roll during the jump-out.
    /// </summary>
    public enum RollDirection
    {
        None, Left, Right
    }
}
