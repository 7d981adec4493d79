/*
 * Drives an AI racing boat on top of the Pawn base. Start picks a skin, the speeds and the shared
 * difficulty, and StartMoving schedules random steering through InvokeRepeating. FixedUpdate
 * handles landing, edge avoidance, catch-up boosts, flips and yaw. Update keeps the floating
 * position label current and runs the finish and removal checks. Most steering changes are
 * LeanTweens on the inherited direction value, so OnDestroy cancels the object's tweens. The
 * static fields started, usedSkins and difficultyLevel are shared by every bot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rennotra.Math;

public class BotBoat : Pawn
{
    /// <summary>
    /// Static, so it is shared by all bots: SetStarted sets it three seconds after any bot starts
    /// moving, and the slow-boat boost in FixedUpdate waits on it.
    /// </summary>
    public static bool started = false;
    /// <summary>
    /// Indices of recently used regular skins. GenerateSkin re-draws any index found here, and it
    /// refuses sailing-boat skins while the queue holds -1.
    /// </summary>
    public static Queue<int> usedSkins = new Queue<int>(4);
    /// <summary>
    /// Static and shared, so once a random level has been drawn for a high starting level, later
    /// bots keep it and do not draw again.
    /// </summary>
    public static int difficultyLevel = 0;
    /// <summary>
    /// Chance per jump of starting a flip. Random.value never falls below a negative number, so a
    /// negative setting means no flips.
    /// </summary>
    float flipChance = 0.2f; 
    bool flipping;
    float jumpPitch;
    /// <summary>
    /// Set once the boat points backwards mid-flip, so the flip can end only after the boat has
    /// come round to face forward again.
    /// </summary>
    bool completingFlip;
    /// <summary>
    /// ChangeDir clears this for 0.5 s, which throttles the edge-of-track calls that FixedUpdate
    /// would otherwise make on every physics step.
    /// </summary>
    bool canChangeDir = true;

    //Text
    public TextMesh positionText;
    public TextMesh positionTextOutline;
    public TextMesh positionTextOutline2;


    public bool isBoss;



    public override void Start()
    {
        // Below starting level 40 the difficulty follows the starting level. At 40 or above, the
        // first bot draws a level from 30 to 49 and later bots keep it, because difficultyLevel is
        // then non-zero.
        base.Start();

        //Scale
        LeanTween.value(gameObject, (float val) => { currentSkin.transform.localScale = Vector3.one * val; }, 0f, 1f, 0.5f).setEaseOutBack();

        //Looks
        GenerateSkin();

        //Stats
        baseNormalSpeed = Random.Range(4f, 8f);

        //Difficulty
        if (Var.startingLevel < 40)
            difficultyLevel = Var.startingLevel;
        else if (difficultyLevel == 0)
            difficultyLevel = Random.Range(30, 50);

        // Difficulty adds 0.3 top speed per level, capped at 20. At level 10 a boss gets 41.5 + 3
        // = 44.5, and from about level 67 the boss stays at 61.5. Regular bots get 35 to 41 plus
        // the same bonus.
        if (isBoss)
        {
            The.boss = this;

            baseFastSpeed = 41.5f + Mathf.Min(difficultyLevel * 0.3f, 20);

            //Make boss not flip
            flipChance = -0.1f;
        }
        else
            baseFastSpeed = Random.Range(35f, 41f) + Mathf.Min(difficultyLevel * 0.3f, 20);

        // A bot spawned mid-race starts moving at once; otherwise StartMoving has to be called
        // later.
        if (The.gameLogic.gameState == GameState.Gameplay)
            StartMoving();
    }

    public override void StartMoving()
    {
        base.StartMoving();


        // Half the bots start with a perfectBoost of 50, which FixedUpdate replaces once started
        // is set.
        if (Random.value > .5f)
            perfectBoost = 50f;

        direction = 0;
        // The first steering change comes after 1 to 2 s and then one every 5 to 7 s; both delays
        // are drawn once per bot.
        InvokeRepeating("ChangeDir", Random.Range(1f, 2f), Random.Range(5f, 7f));

        accelerating = true;
        Invoke("SetStarted", 3f);
    }

    void ChangeDir()
    {
        // Steering changes only while racing and on the water, but the cooldown below is set
        // either way.
        if (The.gameLogic.gameState == GameState.Gameplay && inAir == false)
        {
            if (Random.value > .5f)
                LeanTween.value(gameObject, (float val) => { direction = val; }, direction, 0, 0.5f);
            else
            {
                // A nearly straight boat gets a random swerve of up to 15 either way, started
                // alongside the side-based tween below.
                if (Mathf.Abs(direction) < 0.5f)
                    LeanTween.value(gameObject, (float val) => { direction = val; }, direction, Random.Range(-15f, 15f), 0.5f);

                // The side tween aims direction at a value with the opposite sign to the boat's x.
                // For example, at x = 3 the target is between -20 and 0.
                if (transform.position.x > 0f)
                    LeanTween.value(gameObject, (float val) => { direction = val; }, direction, Random.Range(-20f, 0f), 0.5f);
                else
                    LeanTween.value(gameObject, (float val) => { direction = val; }, direction, Random.Range(0f, 20f), 0.5f);
            }
        }

        canChangeDir = false;
        // The range is 0.5 to 0.5, so the cooldown is always 0.5 s.
        Invoke("CanChange", Random.Range(0.5f, 0.5f));
    }

    void SetStarted()
    {
        started = true;
    }

    void CanChange()
    {
        canChangeDir = true;
    }

    void GenerateSkin()
    {
        if (isBoss == true)
        {
            SetSkin(The.generateTrack.currentlevel.bossRacer);
        }
        else
        {
            // Draws a regular skin index and calls itself again, redrawing, while the index is in
            // usedSkins.
            int i = Random.Range(0, The.generateTrack.currentlevel.regularRacers.Length);

            if (usedSkins.Contains(i))
            {
                GenerateSkin();
                return;
            }

            ShipSkin skin = The.generateTrack.currentlevel.regularRacers[i];

            // A bot never gets the player's own ship, and while usedSkins holds -1 sailing-boat
            // skins are refused too. A refused pick runs the draw again.
            if (skin.name == Var.selectedShipName || (usedSkins.Contains(-1) && skin.name.Contains("SailingBoat")))
            {
                GenerateSkin();

            }
            else
            {
                SetSkin(skin);
                // Enqueue followed by Dequeue keeps the count unchanged: the newest index goes in
                // and the oldest comes out.
                usedSkins.Enqueue(i);
                usedSkins.Dequeue();
            }
        }
    }

    //Physics updates
    public override void FixedUpdate()
    {
        //Kinematic when finished
        rb.isKinematic = transform.position.z + 2 > The.generateTrack.endPoint.z;




        //Render
        if (currentSkin)
        {
            // A skin more than 60 units ahead of the camera switches to low detail.
            if (transform.position.z > The.gameCamera.transform.position.z + 60)
                currentSkin.SwitchDetailMode(DetailMode.Low);
            else
                currentSkin.SwitchDetailMode(DetailMode.High);
        }

        base.FixedUpdate();

        // Lateral drag applies only in the air. With Xdamp 5 and a 0.02 s step, each step removes
        // 10 % of the x velocity.
        Xdamp = 0;
        if (inAir)
            Xdamp = 5;
        rb.velocity -= new Vector3(rb.velocity.x, 0, 0) * Xdamp * Time.fixedDeltaTime;

        if (!crashed)
        {



            //Jump
            if (inAir == true)
            {
                // Landing is detected by a downward ray that hits within 1.5 units. The check is
                // skipped in cheap mode.
                if (!cheapMode && Physics.Raycast(transform.position, Vector3.down, 1.5f))
                {
                    Landing();
                }
            }
            else
            {
                // More than a quarter of the track width from the centre, steering is forced at
                // once, limited only by the 0.5 s cooldown.
                if (canChangeDir && Mathf.Abs(transform.position.x) > Var.trackWidth / 4)
                {
                    ChangeDir();
                }

                //Check for crash
                if (transform.up.y < -0.2f)
                    Crash(CrashType.Sinking);
            }

            // Catch-up rule: after the shared start delay, a bot on the water moving slower than
            // 8.5 gets perfectBoost 600, and a faster one gets 0.
            if (The.gameLogic.gameState == GameState.Gameplay && inAir == false)
            {
                if (started)
                {
                    if (rb.velocity.magnitude < 8.5f)
                        perfectBoost = 600;
                    else
                        perfectBoost = 0;
                }
            }
            else
            {
                //Limit upward velocity
                rb.velocity = new Vector3(rb.velocity.x, Mathf.Min(rb.velocity.y, maxJumpSpeed), rb.velocity.z);

                //Flipping
                if (flipping && !cheapMode)
                {
                    // Each step adds a negative x torque of 250 × fixedDeltaTime, which is 5 at a
                    // 0.02 s step.
                    rb.AddTorque(new Vector3(-Time.fixedDeltaTime * 250, 0, 0));

                    // The flip ends only after completingFlip was set, that is once forward.z
                    // dropped below -0.75 and then rose above 0.8. Zeroing the angular velocity
                    // stops any further spin.
                    if (completingFlip && transform.forward.z > .8f)
                    {
                        completingFlip = false;
                        rb.angularVelocity = Vector3.zero;
                        flipping = false;
                    }

                    if (transform.forward.z < -.75f)
                        completingFlip = true;

                }
                else
                {
                    // Without a flip, spin is cancelled and the rotation eases toward upright at
                    // 10 × fixedDeltaTime per step. This branch also runs on the water outside
                    // gameplay.
                    rb.angularVelocity = Vector3.zero;
                    rb.rotation = Quaternion.Lerp(rb.rotation, Quaternion.identity, 10f * Time.fixedDeltaTime);
                }
            }

            // Yaw eases toward the x velocity read as degrees and capped at ±45, so sideways speed
            // turns the skin's nose.
            yaw = Mathf.Lerp(yaw, Mathf.Clamp(rb.velocity.x, -45, 45), 15 * Time.fixedDeltaTime);

            //Set Yaw
            currentSkin.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        }


        //"Cheap mode"
        if (transform.position.z < The.gameCamera.transform.position.z - 10)
            EnableCheapMode();
        else if (transform.position.z > The.gameCamera.transform.position.z - 10)
            DisableCheapMode();

    }

    public override void Landing()
    {
        base.Landing();

        // Landing triggers a fresh steering change at once.
        ChangeDir();
        DetectCeiling();
    }

    public override void Crash(CrashType targetType, bool modifyCrashType = false)
    {
        // In cheap mode a crash is ignored entirely.
        if (cheapMode == true)
            return;

        base.Crash(targetType, modifyCrashType);

        positionText.gameObject.SetActive(false);
    }

    public override void Jump()
    {
        base.Jump();

        // Steering eases back to straight for the jump.
        LeanTween.value(gameObject, (float val) => { direction = val; }, direction, 0, 0.5f);

        jumpPitch = Random.Range(-15f, 15f);

        // With flipChance 0.2 about one jump in five rolls a flip. The flip then also needs speed
        // over 20, canFlip, no ramp jump and no cheap mode.
        if (Random.value < flipChance)
        {
            //Flipping
            if (rb.velocity.magnitude > 20 && canFlip && !rampJump && !cheapMode)
                flipping = true;
        }
    }

    void OnDestroy()
    {
        // Cancels this object's tweens so their lambdas stop writing to a destroyed boat; skipped
        // when the game is not playing.
        if (Application.isPlaying)
            LeanTween.cancel(gameObject);
    }

    private void Update()
    {
        if (!cheapMode)
        {
            //Position Text
            float dis = Vector3.Distance(positionText.transform.position, The.gameCamera.transform.position);
            // The label scale grows with the squared camera distance and is clamped to 0.5–2. At
            // 50 units it is 2500/7500 + 0.35 ≈ 0.68, and at 100 units ≈ 1.68.
            float scale = Mathf.Clamp(dis * dis / 7500f + 0.35f, 0.5f, 2f);
            positionText.transform.localScale = Vector3.one * scale;
            positionText.text = racePosition.ToString() + Rennotra.Math.Math.GetLastIntegerSuffix(racePosition);
            // Alpha is 4 - dis/20 clamped to 0–1, so the label is fully opaque up to 60 units and
            // gone at 80.
            positionText.color = new Color(positionText.color.r, positionText.color.g, positionText.color.b, Mathf.Clamp01(4 - dis / 20f));

            positionTextOutline.text = positionText.text;
            positionTextOutline.color = new Color(positionTextOutline.color.r, positionTextOutline.color.g, positionTextOutline.color.b, Mathf.Clamp01(4 - dis / 20f));

            if (positionTextOutline2 != null)
                positionTextOutline2.text = positionText.text;
        }


        //Finish sequence
        if (The.gameLogic.gameState == GameState.Gameplay)
        {
            // The accelerating flag makes this throttle-off run only once.
            if (transform.position.z > The.generateTrack.finishPosition && accelerating)
            {
                accelerating = false;

                normalSpeed = 0;


                //Lose throttle
                LeanTween.value(gameObject, (float val) => { direction = val; }, direction, 0, 0.5f);
            }

            //Check for removal
            if (The.playerControl.transform.position.z - 250 > transform.position.z)
            {
                // A bot more than 250 units behind the player leaves the pawn list before it is
                // destroyed.
                The.gameLogic.pawns.Remove(this);
                Destroy(gameObject);
            }
        }
    }

    public override void EnableCrown()
    {
        base.EnableCrown();

        // While the crown shows, it takes the place of the position label; DisableCrown brings the
        // label back.
        positionText.gameObject.SetActive(false);

    }

    public override void DisableCrown()
    {
        base.DisableCrown();

        positionText.gameObject.SetActive(true);
    }

    /// <summary>
    /// ROTATIONS
    /// </summary>

    public override void LateUpdate()
    {
        base.LateUpdate();
        // Runs after base.LateUpdate and copies the camera rotation so the label faces the screen.
        positionText.transform.rotation = The.gameCamera.transform.rotation;
    }
}
