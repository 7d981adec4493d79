/*
 * Pawn drives one racing boat on a physics rigidbody and is registered in The.gameLogic.pawns from
 * Start until OnDestroy. Each FixedUpdate snaps it onto water found by a downward raycast and
 * marks it airborne, calling Jump when it rises. It raycasts the bow and stern to drive wake
 * particles and smooths yaw, roll and a spring bob onto the graphics. It then eases speed toward
 * normalSpeed or fastSpeed and pushes the body forward. OnCollisionEnter and Crash handle
 * knock-backs, landings, ramps, splashes and the two crash modes. StartMoving and SetSkin must run
 * before movement, because speeds start at zero and currentSkin is read without null checks.
 */
using UnityEngine;

public class Pawn : MonoBehaviour {

    public bool cheapMode = false;
    public int racePosition = 0;

    public float baseFastSpeed = 7;
    public float infoPointHeight = 1.6f;
    public float particleAmount = 1f;
    public static float baseNormalSpeed = 6;
    internal float boostCancelDistance = 0; // The distance from the start when the boost can no longer affect the player.
    internal float normalSpeed = 0;
    internal float fastSpeed = 0;
    internal float speed = 0;
    /// <summary>
    /// Flat amount added to the forward force in GetForceSpeed, on top of the speed-based part.
    /// </summary>
    internal float perfectBoost = 0;
    /// <summary>
    /// Heading in degrees around the y axis. It is clamped to ±maxAngle each step and rotates both
    /// the forward force and the shadow.
    /// </summary>
    internal float direction = 0;
    /// <summary>
    /// Rate per second at which speed moves toward its target. At a 0.02 s step this is 23.52 per
    /// step, so speed reaches normalSpeed or fastSpeed within a single step.
    /// </summary>
    public static float acceleration = 1176f;
    public static int maxAngle = 60;
    /// <summary>
    /// Fraction of velocity removed per second. At a 0.02 s step, 1.52 takes about 3% off each
    /// step.
    /// </summary>
    public static float drag = 1.52f;
    internal bool accelerating = false;
    public bool inAir = false;
    internal bool grounded = false;
    internal float enginePitchMinimum = 1;
    internal float enginePitchIncrease = 0.75f;
    /// <summary>
    /// Set to zero in Awake and not changed anywhere else in this class.
    /// </summary>
    internal double distance = 0;
    internal int flipCount = 0;
    /// <summary>
    /// Holds the last non-zero flipCount, saved by ResetFlipCount before it zeroes the counter.
    /// </summary>
    internal int preCrashFlipCount = 0;
    internal bool reviving = false;

    internal Rigidbody rb = null;
    internal CapsuleCollider capsuleCollider = null;
    public Transform front = null;
    public Transform back = null;

    [Header("Graphics")]
    public Transform infoPoint = null;
    public Transform pivot = null;
    public Transform contents = null;
    public Transform graphicsHolder = null;
    public Transform localParticleSpace = null;
    public Projector shadow = null;
    public ParticleSystem sinkingParticles = null;
    public ParticleSystem backWaveParticles = null;
    public ParticleSystem perfectParticles = null;
    public FrontWaveEffect frontWaveParticlesPrefab = null;
    public GameEffect smallSplashPrefab = null;
    public GameEffect perfectSplashPrefab = null;
    public GameEffect bigSplashPrefab = null;
    public GameEffect unsinkParticlesPrefab = null;
    public Animator crown = null;
    // The pending hide's tween, or -1.
    private int crownHideID = -1;
    internal ShipSkin currentSkin = null;

    [Header("Audio")]
    public GameSound waterSource = null;

    /// <summary>
    /// Offset and velocity of a damped spring that shakes the graphics. They only move the
    /// graphicsHolder and never the rigidbody.
    /// </summary>
    internal Vector3 bob = Vector3.zero;
    internal Vector3 bobSpeed = Vector3.zero;
    internal FrontWaveEffect frontWaveParticles = null;
    /// <summary>
    /// Vertical graphics offset. It eases toward the skin's yOffset on the water and toward 0 in
    /// the air.
    /// </summary>
    internal float yOffset = 0;
    /// <summary>
    /// Set by short raycasts from the bow and stern points to the water layer.
    /// </summary>
    internal bool frontGrounded = false;
    internal bool backGrounded = false;
    internal bool firstLanded = false;

    internal float roll = 0;
    internal float yaw = 0;
    internal bool canFlip = false;
    internal float pitch = 0;

    internal CrashType crashType = CrashType.None;

    internal bool crashed = false;

    internal bool canStartRot = true;
    internal bool canMove = true;
    internal bool canBob = true;

    /// <summary>
    /// Cap on upward velocity while airborne; downward velocity is left alone.
    /// </summary>
    internal float maxJumpSpeed = 16;

    internal float Xdamp = 0;

    /// <summary>
    /// Cleared by both Landing and Crash.
    /// </summary>
    internal bool rampJump = false;

    public enum CrashType {
        None,
        Generic,
        Sinking
    }

    public enum SpecificCrashType {
        None,
        SolidCrash,
        ObstacleCrash,
        Sinking
    }

    /// <summary>
    /// Height of the last surface hit by the downward ground ray, or 0 when nothing was hit.
    /// </summary>
    internal float groundHeight = 0;

    /// <summary>
    /// Caches the capsule and rigidbody. FixedUpdate and Crash use both without checks, so the
    /// object must carry them.
    /// </summary>
    public virtual void Awake() {
        capsuleCollider = GetComponent<CapsuleCollider>();
        rb = GetComponent<Rigidbody>();
        distance = 0;
    }

    public virtual void Start() {
        The.gameLogic.pawns.Add(this);

        // The player records its start z, so the distance boost in GetForceSpeed begins at zero.
        if (this is PlayerControl)
            boostCancelDistance = transform.position.z;
    }

    public virtual void FixedUpdate() {
        if (!cheapMode) {
            // ----- Ground Detection -----
            // Ensure the boat travels on top of the geometry.

            if (Physics.Raycast(transform.position + new Vector3(0, 1000, 0), Vector3.down, out RaycastHit groundCheck, 2000, The.gameLogic.solidLayers)) {
                // The ray starts 1000 units up and runs 2000 down, so it finds any solid surface
                // within 1000 units above or below. Only TrackScript pieces flagged isWater count
                // as water.
                bool didHitWater = false;
                TrackScript tp = groundCheck.collider.GetComponent<TrackScript>();
                if (tp && tp.isWater)
                    didHitWater = true;

                groundHeight = groundCheck.point.y;

                // The pawn is lifted when its centre sinks below the water surface plus the
                // capsule radius. For example, with radius 0.5 and water at y 0, a pawn at y 0.3
                // is set to 0.5. A sinking pawn is not lifted.
                if (crashType != CrashType.Sinking && transform.position.y < groundHeight + capsuleCollider.radius && didHitWater) {
                    if (crashed && crashType != CrashType.Sinking) {
                        // A crashed pawn reaching water turns into a sinking crash;
                        // modifyCrashType lets Crash accept a second call.
                        Crash(CrashType.Sinking, true);
                    }

                    transform.position = groundCheck.point + new Vector3(0, capsuleCollider.radius, 0);

                    // If the boat is falling too fast, reset the y velocity to prevent it from flying into the air when hitting the water.
                    if (rb.velocity.y < -10)
                        rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                }
            } else if (transform.position.y < capsuleCollider.radius) {
                // With no solid surface below, y 0 acts as the floor.
                groundHeight = 0;
                if (crashType != CrashType.Sinking) {
                    Vector3 position = transform.position;
                    position.y = capsuleCollider.radius;
                    transform.position = position;

                    rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                }
            }

            // -----

            if (transform.position.y > groundHeight + capsuleCollider.height && !inAir) {
                // Airborne means the centre is more than a full capsule height above the ground.
                // Jump only runs when the pawn is rising faster than 0.2, so rolling off an edge
                // sets inAir without Jump.
                inAir = true;

                if (!crashed && rb.velocity.y > 0.2f) {
                    Jump();
                }
            }

            // Without flip permission, any end off the water kills the spin and eases the body
            // back to level.
            if (!canFlip && !crashed) {
                if (!frontGrounded || !backGrounded) {
                    rb.angularVelocity = Vector3.zero;
                    rb.rotation = Quaternion.Lerp(rb.rotation, Quaternion.identity, 10 * Time.fixedDeltaTime);
                }
            }

            if (waterSource != null && waterSource.source)
                waterSource.source.enabled = !inAir && The.gameLogic.gameState != GameState.GameOver && The.gameLogic.gameState != GameState.GameOverCoinsCollected;

            RaycastHit hit;
            // An end counts as grounded when a 0.45-unit ray along the boat's down axis hits water
            // and the boat is not upside down (up.y > 0).
            backGrounded = Physics.Raycast(back.position, -transform.up, out hit, 0.45f, The.gameLogic.waterLayer) && transform.up.y > 0;

            if (backWaveParticles != null && backGrounded && accelerating) {
                if (!backWaveParticles.isPlaying) { backWaveParticles.Play(); } else {
                    ParticleSystem.EmissionModule emission = backWaveParticles.emission;
                    // The stern wake grows with forward speed. For example, z velocity 8 with
                    // particleAmount 1 gives 80 particles per second.
                    emission.rateOverTime = rb.velocity.z * 10 * particleAmount;
                }
            } else if (backWaveParticles.isPlaying)
                backWaveParticles.Stop();

            // Front wave particles.
            frontGrounded = Physics.Raycast(front.position, -transform.up, out hit, 0.45f, The.gameLogic.waterLayer) && transform.up.y > 0;
            // The first grounded step creates the bow effect under pivot and fits it to the skin's
            // wake points; later steps play and tune its systems.
            if (frontWaveParticlesPrefab != null && frontGrounded) {
                if (!frontWaveParticles) {
                    frontWaveParticles = Instantiate(frontWaveParticlesPrefab, transform);
                    frontWaveParticles.transform.SetParent(pivot);
                    frontWaveParticles.transform.localPosition = Vector3.zero;
                    frontWaveParticles.transform.localRotation = Quaternion.identity;

                    frontWaveParticles.SetParticleColor(The.generateTrack.particleGradient);
                    
                    if (currentSkin.frontLeft)
                        frontWaveParticles.leftParticles.transform.localPosition = currentSkin.frontLeft.localPosition;
                    if (currentSkin.frontRight)
                        frontWaveParticles.rightParticles.transform.localPosition = currentSkin.frontRight.localPosition;
                    frontWaveParticles.middleParticles.transform.localScale = currentSkin.front.localScale;

                } else {
                    foreach (ParticleSystem ps in frontWaveParticles.particleSystems) {
                        if (!ps.isPlaying)
                            ps.Play();
                        else {
                            ParticleSystem.EmissionModule emission = ps.emission;
                            Vector2 velocity = new Vector2(rb.velocity.x, rb.velocity.z);
                            float magnitude = velocity.magnitude;
                            // Emission follows horizontal speed from 3 up to fastSpeed. With
                            // fastSpeed 7 and speed 5, inverseLerp is 0.5, giving 16 ×
                            // particleAmount per second; at 3 or below the rate is 0.
                            if (magnitude > 3) {
                                float inverseLerp = Mathf.InverseLerp(3, fastSpeed, magnitude);
                                emission.rateOverTime = Mathf.Lerp(0, 32 * particleAmount, inverseLerp);
                            } else {
                                emission.rateOverTime = 0;
                            }
                        }
                    }
                } 
            } else if (frontWaveParticles) {

                // Leaving the water stops the bow systems and detaches the effect so it stays
                // behind. It is destroyed after 2 s, and the field is cleared so the next contact
                // makes a new one.
                foreach (ParticleSystem ps in frontWaveParticles.particleSystems) {
                    if (ps.isPlaying) {
                        ps.Stop();
                    }
                }

                Destroy(frontWaveParticles.gameObject, 2);
                frontWaveParticles.transform.SetParent(null);
                frontWaveParticles = null;
            }

            if (!crashed) {
                // ----- Player Orientation -----
                if (!canMove)
                    direction = 0;
                // Heading changes reach the graphics through yaw, which follows direction at 20
                // per second; a pawn that cannot move steers to 0.
                yaw = Mathf.Lerp(yaw, direction, 20f * Time.fixedDeltaTime);

                if (!inAir && backGrounded && frontGrounded) {
                    Vector3 localVelocity = graphicsHolder.InverseTransformDirection(rb.velocity);
                    // Roll leans into sideways drift: a local sideways velocity of 10 targets 20
                    // degrees, clamped to ±45.
                    roll = Mathf.Lerp(roll, Mathf.Clamp(localVelocity.x * 2f, -45, 45), 10f * Time.fixedDeltaTime);
                } else {
                    roll = Mathf.Lerp(roll, 0, 4f * Time.fixedDeltaTime);
                }
            } else {
                if (crashType == CrashType.Generic) {
                    // A generic crash bleeds velocity at twice its size per second. Downward y is
                    // excluded, so the wreck still falls. For example, (0, -5, 10) loses only its
                    // z part, 20 × dt.
                    Vector3 smallVelocity = rb.velocity;
                    if (rb.velocity.y < 0)
                        smallVelocity.y = 0;
                    rb.velocity -= smallVelocity * 2 * Time.fixedDeltaTime;
                } else if (crashType == CrashType.Sinking) {
                    // A sinking pawn that rises above half a capsule height over the ground is put
                    // back to y equal to half the capsule height.
                    if (transform.position.y > groundHeight + (capsuleCollider.height * 0.5f)) {
                        Vector3 position = transform.position;
                        position.y = capsuleCollider.height * 0.5f;
                        transform.position = position;
                    }

                    if (sinkingParticles) {
                        sinkingParticles.transform.rotation = Quaternion.identity;
                        // Sinking particles stay world-aligned at y -0.25 under the boat, however
                        // the body tumbles.
                        sinkingParticles.transform.position = new Vector3(transform.position.x, -0.25f, transform.position.z);
                        if (!sinkingParticles.isPlaying) {
                            sinkingParticles.Play();
                        }
                    }
                }

                yaw = Mathf.Lerp(yaw, 0, 4f * Time.fixedDeltaTime);
                roll = Mathf.Lerp(roll, 0, 4f * Time.fixedDeltaTime);
            }
            // Bob damping per second: 7 on the water, 10 in the air, 30 once crashed, so a wreck
            // settles fastest.
            const float defaultBobTransition = 7;

            float overrideTransition = defaultBobTransition;
            if (inAir)
                overrideTransition = 10;
            else if (crashed)
                overrideTransition = 30;

            if (canBob) {
                // ----- Bob -----
                bobSpeed += -bob * 100 * Time.fixedDeltaTime;
                bobSpeed -= bobSpeed * overrideTransition * Time.fixedDeltaTime;
                bob += bobSpeed * Time.fixedDeltaTime;

                if (inAir)
                    yOffset = Mathf.Lerp(yOffset, 0, 10f * Time.deltaTime);
                else
                    yOffset = Mathf.Lerp(yOffset, currentSkin.yOffset, 10f * Time.deltaTime);

                // Only the visuals move: position adds the bob scaled by the skin's bobFactor plus
                // yOffset along the boat's up axis.
                graphicsHolder.position = transform.position + bob * currentSkin.bobFactor + transform.rotation * new Vector3(0, yOffset, 0);
                graphicsHolder.localEulerAngles = new Vector3(0, yaw, roll);
            }

            // The pivot copies the graphics rotation even when bobbing is off, so the bow wake
            // parented to it follows the hull.
            pivot.rotation = graphicsHolder.rotation;

            // The clamp comes after yaw has read direction, so an out-of-range value set between
            // steps is seen by yaw once; the forward force uses the clamped value.
            direction = Mathf.Clamp(direction, -maxAngle, maxAngle);

            if (shadow)
                shadow.transform.rotation = Quaternion.Euler(90, direction, 0);

            // The info point hovers infoPointHeight above the body and stays upright.
            infoPoint.position = transform.position + new Vector3(0, infoPointHeight, 0);
            infoPoint.rotation = Quaternion.identity;
        }

        if (!crashed) {
            if (currentSkin && !cheapMode) {
                currentSkin.animator.SetBool("Grounded", !inAir && !crashed);
                currentSkin.animator.SetFloat("Speed", rb.velocity.z * 0.1f);
                currentSkin.animator.SetBool("Driving", accelerating);
            }

            if (inAir) {
                grounded = false;

                // Only the upward part is capped, so a jump can never climb faster than
                // maxJumpSpeed.
                rb.velocity = new Vector3(rb.velocity.x, Mathf.Min(rb.velocity.y, maxJumpSpeed), rb.velocity.z);
            }

            float targetSpeed = normalSpeed;
            if (accelerating) {
                // Tell the skin to rapidly rotate the fans.
                currentSkin.AddFanSpeed(1000);
                targetSpeed = fastSpeed;
            }

            // Stop if the game is over.
            if (The.gameLogic.gameState == GameState.GameOver && The.gameLogic.gameOverType != GameOverType.Crash)
                targetSpeed = 0;

            // MoveTowards never overshoots targetSpeed. Once the game is over for a reason other
            // than a crash, speed falls to 0.
            speed = Mathf.MoveTowards(speed, targetSpeed, Time.fixedDeltaTime * acceleration);
        }

        if (!inAir || this is PlayerControl || cheapMode) {    // Only allow movement in the air for the player or in cheap mode.

            if (canMove) {
                if (!crashed) {
                    // Thrust needs the stern in the water, except when airborne or in cheap mode.
                    if (inAir || backGrounded || cheapMode) {
                        
                        // Gather speed.
                        Vector3 forwardForce = Quaternion.Euler(0, direction, 0) * new Vector3(0, 0, GetForceSpeed());
                        
                        // Apply drag.
                        if (!inAir || accelerating) { // In the air, drag only applies while the accelerator is held.
                            rb.velocity -= rb.velocity * drag * Time.fixedDeltaTime;
                        }

                        // Slow player Y over time if in the air and not using the accelerator to prevent infinite falling.
                        if (this is PlayerControl && inAir && !accelerating) {
                            // Drag applies to y only, so a player coasting in the air loses
                            // vertical speed without losing forward speed.
                            rb.velocity -= new Vector3(0, rb.velocity.y * drag * Time.fixedDeltaTime, 0);
                        }

                        // Apply forward movement force.
                        rb.AddForce(forwardForce * Time.fixedDeltaTime);
                    }
                }
            }
        }

        // Cheap mode runs last, so it overrides the height and sideways motion left by the forces
        // above.
        if (cheapMode)
            CheapMode();
    }

    public virtual void LateUpdate() {
    }

    /// <summary>
    /// Pins the body to capsule-radius height and keeps only forward velocity, so a cheap-mode pawn
    /// slides in a flat line.
    /// </summary>
    internal void CheapMode() {
        Vector3 position = transform.position;
        position.y = capsuleCollider.radius;
        transform.position = position;
        rb.velocity = new Vector3(0, 0, rb.velocity.z);
    }

    /// <summary>
    /// Hides the visuals. While cheapMode is set, FixedUpdate skips ground, effects and bob work,
    /// and Crash returns at once.
    /// </summary>
    public void EnableCheapMode() {
        if (cheapMode) { return; }
        cheapMode = true;
        contents.gameObject.SetActive(false);
    }
    public void DisableCheapMode() {
        if (!cheapMode) { return; }
        cheapMode = false;
        contents.gameObject.SetActive(true);
    }
    public static float distanceBoostMax = 2.5f;
    private float GetForceSpeed() {
        // The boost rises linearly from 0 at boostCancelDistance to distanceBoostMax over
        // Var.levelCompleteDistance. If that distance were 1000, a pawn 500 ahead gets 1.25, and
        // speed 6 gives 6 × (6 + 1.25) = 43.5 plus perfectBoost. Positions behind
        // boostCancelDistance clamp to 0.
        float distanceBoost = Mathf.Lerp(0, distanceBoostMax, Mathf.Clamp01((float)((transform.position.z - boostCancelDistance) / Var.levelCompleteDistance)));
        return speed * (speedMultiplier + distanceBoost) + perfectBoost;
    }
    private void CollideWithTrackSide() {
        if (inAir)
            return;

        float halfTrackWidth = Var.trackWidth * 0.5f;
        Vector3 position = transform.position;
        Vector3 velocity = rb.velocity;
        float sign = Mathf.Sign(transform.position.x);
        if (inAir) {
            position.x = halfTrackWidth * sign;
            velocity.x = 0; 
        } else {
            position.x = halfTrackWidth * sign;
            if ((sign < 0 && rb.velocity.x < 0) || (sign > 0 && rb.velocity.x > 0)) {
                if ((direction < 0 && sign < 0) || (direction > 0 && sign > 0)) {
                    direction = 0;
                }
                velocity.x *= -0.2f; 
            }
        }
        transform.position = position;
        rb.velocity = velocity;
    }

    public static float speedMultiplier = 6;

    public virtual void StartMoving() {

        // fastSpeed scales with the upgrade level through Var.GetSpeedMultiplier; normalSpeed does
        // not.
        normalSpeed = baseNormalSpeed;
        fastSpeed = baseFastSpeed * Var.GetSpeedMultiplier(Var.speedLevel);

        if (waterSource != null && waterSource.source)
        {
            // The water sound starts disabled; FixedUpdate turns it on once the pawn is on the
            // water.
            waterSource.source.enabled = false;
            waterSource.source.clip = The.sound.waterSound;
        }
    }

    internal void DetectCeiling() {
        int rayRows = 5;
        float height = capsuleCollider.height * 0.5f - capsuleCollider.radius;
        Vector3 start = transform.position + transform.rotation * new Vector3(0, 0, -height);
        Vector3 end = transform.position + transform.rotation * new Vector3(0, 0, height);
        for (int i = 0; i < rayRows; i++) {
            // Five rays sit at t = 1, 0.8, 0.6, 0.4 and 0.2 along the capsule's axis, front to
            // back, so the rear end point itself is not tested.
            float t = (float)(rayRows - i) / rayRows;
            Vector3 position = Vector3.Lerp(start, end, t);
        
            // Each ray goes along the boat's up axis, just past the capsule radius. The first hit
            // ends the scan: a water piece other than the pawn causes a sinking crash, anything
            // else a generic one.
            if (Physics.Raycast(position, transform.up, out RaycastHit ceilingHit, capsuleCollider.radius + 0.1f, The.gameLogic.solidLayers)) {
                TrackScript tp = GetTrackPiece(ceilingHit.collider.gameObject);
                if (tp && tp.isWater && ceilingHit.collider.gameObject != gameObject) {
                    Crash(CrashType.Sinking);
                } else {
                    Crash(CrashType.Generic);
                }
                return;
            }
        }
    }

    internal TrackScript GetTrackPiece(GameObject obj) {
        // A TrackPieceCollider points to its owning piece; otherwise a TrackScript on the object
        // itself is used. The result is null if neither exists, or if the collider has no owner.
        TrackPieceCollider tpc = obj.GetComponent<TrackPieceCollider>();

        TrackScript hitPiece = null;

        if (!tpc)
            hitPiece = obj.GetComponent<TrackScript>();
        else if (tpc.owner)
            hitPiece = tpc.owner;
        return hitPiece;
    }

    public virtual void Crash(CrashType targetType, bool modifyCrashType = false) {

        // && binds before ||. The call is ignored when already crashed without modifyCrashType,
        // when a modification names the current type, or in cheap mode.
        if (crashed && !modifyCrashType || modifyCrashType && targetType == crashType || cheapMode) { return; }
        rampJump = false;
        
        crashed = true;
        crashType = targetType;

        if (racePosition == 1 && Var.tutorialCompleted)
            DisableCrown();

        Collider[] myColliders = transform.GetComponentsInChildren<Collider>();

        foreach (TrackScript tp in The.generateTrack.waterPieces) {
            foreach (Collider col in myColliders) {
                // Every collider of the pawn stops touching every water mesh, so a wreck passes
                // through water. FixedUpdate's sinking code then sets its height.
                Physics.IgnoreCollision(tp.meshCollider, col);
            }
        }

        switch (crashType) {
            default:break;

            case CrashType.Generic:

                // Apply angular velocity.
                rb.maxAngularVelocity = 15;
                rb.angularDrag = 0.1f;
                // The Random.Range integer overload gives a spin of 10 to 14 radians per second on
                // a random axis, under a raised maxAngularVelocity of 15.
                rb.angularVelocity = Random.insideUnitSphere.normalized * Random.Range(10, 15);

                GameSound snd = Audio.PlayClipAt(The.sound.crashSounds, transform.position);
                if (snd != null)
                    snd.source.minDistance = 7.0f;

                rb.constraints = RigidbodyConstraints.None;

                // Skins with a colliderHolder swap the capsule for their own colliders; mass
                // centre and inertia are reset to fit the new shape.
                if (currentSkin.colliderHolder) {
                    capsuleCollider.enabled = false;
                    currentSkin.colliderHolder.SetActive(true);
                    rb.ResetCenterOfMass();
                    rb.ResetInertiaTensor();
                }
                Instantiate(The.generateTrack.explosionPrefab, transform.position, Quaternion.identity);
                break;

            case CrashType.Sinking:
                // The splash sits at the water height under the boat, turned to the heading and
                // parented so it travels with the sinking hull.
                GameEffect splashFX = Instantiate(bigSplashPrefab, new Vector3(transform.position.x, groundHeight, transform.position.z), Quaternion.Euler(0, direction, 0));
                splashFX.transform.SetParent(transform);
                splashFX.SetParticleColor(The.generateTrack.particleGradient);
                Audio.PlayClipAt(The.sound.touchWaterSounds, transform.position);

                GameSound snd2 = Audio.PlayClipAt(The.sound.drownSounds, transform.position);

                if (snd2 != null)
                    snd2.source.minDistance = 5.0f;
                // Heavy drag makes a sinking boat stop almost at once.
                rb.angularDrag = 4;
                rb.drag = 10;

                break;
        }
    }

    public virtual void Jump() {

        // Starting a jump saves the last non-zero flip count before clearing it.
        ResetFlipCount();

        if (rb.velocity.y > 3) {
            // Flips are allowed only on a jump rising faster than 3; a lower hop also has its spin
            // cleared.
            canFlip = true;
        } else {
            canFlip = false;
            rb.angularVelocity = Vector3.zero;
        }

        fastSpeed = baseFastSpeed * Var.GetSpeedMultiplier(Var.speedLevel);
    }

    internal void SetSkin(ShipSkin newSkin) {
        if (currentSkin)
            Destroy(currentSkin.gameObject);
        
        currentSkin = Instantiate(newSkin, graphicsHolder);
        currentSkin.transform.localPosition = Vector3.zero;
        currentSkin.transform.localRotation = Quaternion.identity;
        currentSkin.transform.localScale = Vector3.one;
        currentSkin.gameObject.name = newSkin.name;
        // The skin's collider set stays off until a generic crash turns it on.
        currentSkin.colliderHolder.SetActive(false);

        // ----- Set wake locations -----
        front.localPosition = currentSkin.front.localPosition;
        back.localPosition = currentSkin.back.localPosition;
        backWaveParticles.transform.localScale = currentSkin.back.localScale;
        // -----

        foreach (GameEffect ge in transform.GetComponentsInChildren<GameEffect>(true)) {
            ge.SetParticleColor(The.generateTrack.particleGradient);
        }

        backWaveParticles.startColor = The.generateTrack.particleGradient.color;
    }

    public virtual void Landing() {
        // OnCollisionEnter also clears inAir before calling this, and overrides may rely on that.
        inAir = false;
        if (rampJump)
            rampJump = false;
    }

    private void OnDestroy() {
        if (Application.isPlaying) {

            // The guard keeps editor-time destruction away from tweens and the pawn list. The list
            // is only touched if The.gameLogic still exists.
            LeanTween.cancel(gameObject);

            if (The.gameLogic)
                The.gameLogic.pawns.Remove(this);
        }
    }

    public void SetPosition(int newPos) {
        int previousPosition = racePosition;
        racePosition = newPos;

        // Check if the player made an overtake.
        if (racePosition < previousPosition && this is PlayerControl)
        {
            // Increase overtakes by one.
            ++Var.overtakes;
            ++Var.overtakesTotal;
        }

        // Dropping from 1 to 2 hides the crown; rising to 1 shows it, but only after the tutorial.
        if (racePosition != 1 && previousPosition == 1)
            DisableCrown();

        if (racePosition == 1 && previousPosition != 1 && Var.tutorialCompleted)
            EnableCrown();
    }

    public virtual void EnableCrown() {
        // Nothing happens when the crown is visible with no hide pending. Otherwise the crown is
        // shown and its Enable animation restarts.
        if (crown.gameObject.activeSelf && crownHideID == -1)
            return;

        // A hide still pending from DisableCrown is called off.
        LeanTween.cancel(crownHideID);
        crownHideID = -1;
        crown.gameObject.SetActive(true);
        crown.SetTrigger("Enable");
    }

    public virtual void DisableCrown() {
        // An already hidden crown is left alone.
        if (!crown.gameObject.activeSelf)
            return;
        
        crown.SetTrigger("Disable");
        // Hides the crown after 0.25 s so the Disable animation can play; EnableCrown cancels the
        // delay.
        crownHideID = LeanTween.delayedCall(0.25f, () => { crown.gameObject.SetActive(false); crownHideID = -1; }).id;
    }

    public virtual void ResetPlayer(float dist = 0) {

    }
    internal void ResetFlipCount() {
        // flipCount is not counted up in this class; this only saves it and clears it.
        if (flipCount != 0)
            preCrashFlipCount = flipCount;
        flipCount = 0;
    }

    void PlayOtherImpactSound(float minPower, float maxPower, float magnitude) {

        // t is 1 for hits at or below 5 and 0 at maxPower or above, so harder hits pick lower
        // indices. With maxPower 60 and magnitude 32.5, t is 0.5, which picks the middle clip of
        // five.
        float t = Mathf.InverseLerp(maxPower, 5, magnitude);
        GameSound snd = Audio.PlayClipAt(The.sound.impactOtherSounds[Mathf.RoundToInt(Mathf.Lerp(0, The.sound.impactOtherSounds.Length - 1, t))], transform.position, 1, 1, true);

        if (snd)
            snd.source.minDistance = 5.0f;

        if (this is PlayerControl) {
            // FloorToInt(Lerp(0, 2, t)) is 0 or 1, and reaches 2 only when t is exactly 1.
            Vibration.Impact(Mathf.FloorToInt(Mathf.Lerp(0, 2, t)));
        }
    }

    private void OnCollisionEnter(Collision collision) {
        Vector3 v = collision.relativeVelocity;
        float mag = v.magnitude;
        if (canMove) {
            // Obstacles push back only on impacts faster than 3.
            if (collision.collider.tag == "Obstacle" && mag > 3) {

                PlayOtherImpactSound(5, 60, mag);

                // The default push is diagonal backward toward the track centre: back-left on the
                // right side, back-right on the left. An Obstacle with a set dir overrides this.
                Vector3 obstacleDir = Vector3.Normalize(new Vector3(0, 0, -3) + new Vector3(-3, 0, 0));
                if (transform.position.x < 0)
                    obstacleDir = Vector3.Normalize(new Vector3(0, 0, -3) + new Vector3(3, 0, 0));

                if(collision.transform.parent.GetComponent<Obstacle>() && collision.transform.parent.GetComponent<Obstacle>().dir != Obstacle.pushDir.defaultDir){
                    if (collision.transform.parent.GetComponent<Obstacle>().dir == Obstacle.pushDir.left)
                    {
                        obstacleDir = Vector3.Normalize(new Vector3(0, 0, -3) + new Vector3(-3, 0, 0));
                    }else
                    {
                        obstacleDir = Vector3.Normalize(new Vector3(0, 0, -3) + new Vector3(3, 0, 0));
                    }
                }

                // The knock-back follows the impact speed, kept within 12..25.
                float velocity = Mathf.Clamp(mag, 12, 25);
                rb.velocity = Vector3.zero;
                rb.AddForce(obstacleDir * 2.25f * velocity);
                if(this is PlayerControl)
                    Vibration.Impact(1);
            }
        }
        TrackScript hitPiece = GetTrackPiece(collision.collider.gameObject);
        Pawn hitPawn = collision.collider.GetComponent<Pawn>();

        // The player crashes on any trackTop surface that is not water.
        if (this is PlayerControl && collision.collider.tag == "trackTop" && !crashed) {
            if (!hitPiece || !hitPiece.isWater) {
                Crash(CrashType.Generic);
            }
        }

        // ----- Impact on other pawns -----
        if (mag > 5) {
            if (hitPawn || collision.collider.tag == "trackSide") {
                float maxVolumePower = 30;
                if (collision.collider.tag == "trackSide") {

                    if (this is PlayerControl)
                        boostCancelDistance = transform.position.z;

                    maxVolumePower = 60;
                    // The side hit quarters velocity and pushes 30 units of force toward the
                    // centre.
                    rb.velocity *= 0.25f;
                    if (transform.position.x < 0) {
                        rb.AddForce(new Vector3(30f, 0, 0));
                    } else {
                        rb.AddForce(new Vector3(-30f, 0, 0));
                    }
                }

                PlayOtherImpactSound(5, maxVolumePower, mag);
            }
        }
        // -----

        // ----- Land on other object -----
        if (!crashed) {
            JumpRamp ramp = collision.collider.GetComponent<JumpRamp>();

            if (inAir) {
                // Touching a track piece or ramp while airborne counts as a landing; hitting
                // another pawn in the air only updates the player's bump counts.
                if (hitPiece || ramp) {
                    inAir = false;
                    Landing();
                }

                if (hitPawn && this is PlayerControl) {
                    ++Var.timesBumpedOppenent;
                    ++Var.timesBumpedOppenentTotal;
                }
            }
            if (!inAir) {
                
                // A ramp launches only while the pawn is less than 1 unit past the ramp's z.
                // Velocity and position are nudged along the ramp's direction. The return skips
                // the splash and the flip reset.
                if (ramp && transform.position.z < ramp.transform.position.z + 1) {
                    Vector3 forwardForce = ramp.direction.rotation * Vector3.forward;

                    rb.velocity += forwardForce * Time.fixedDeltaTime * 10;
                    rb.position += forwardForce * Time.fixedDeltaTime * 5;
                    
                    ramp.Use(this);

                    return;
                }

                // grounded latches, so the touch sound and bob kick happen once per landing. The
                // kick is the relative velocity × 0.4, with its z part cut to 20%.
                if (!grounded) {
                    grounded = true;
                    if (mag > 0.5f) {
                        GameSound snd = Audio.PlayClipAt(The.sound.touchWaterSounds[Random.Range(0, The.sound.touchWaterSounds.Length)], transform.position, 1, 1, true);
                        if (snd && snd.source){
                            snd.source.maxDistance = 10.0f;
                        } 
                    }
                    
                    bobSpeed -= v * 0.4f;
                    bobSpeed.z *= 0.2f;
                }
                
                if (mag > 0.5f) {
                    if (smallSplashPrefab) {
                        var contacts = collision.contacts;

                        // One small splash per contact point, tinted to the track.
                        foreach (var item in contacts) {
                            Instantiate(smallSplashPrefab, item.point, Quaternion.LookRotation(item.normal)).SetParticleColor(The.generateTrack.particleGradient);
                        }
                    }
                }
            }
            // Any non-ramp contact while not crashed clears the flip count.
            ResetFlipCount();
        } else {
            // A wreck touching water turns into a sinking crash.
            if (hitPiece && hitPiece.isWater) {
                
                // Switch to the sinking crash type if the pawn is not already sinking.
                if (crashType != CrashType.Sinking) {
                    Crash(CrashType.Sinking, true);
                }
            } else if (mag > 2) {

                // Wreck impacts between 2 and 30 map t from 1 down to 0. Softer hits choose later
                // sounds and stronger vibration.
                float t = Mathf.InverseLerp(30, 2, mag);
                GameSound snd = Audio.PlayClipAt(The.sound.impactSounds[Mathf.RoundToInt(Mathf.Lerp(0, The.sound.impactSounds.Length - 1, t))], transform.position, 1, 1, true);

                if (snd != null)
                    snd.source.minDistance = 5.0f;

                if (this is PlayerControl)
                    Vibration.Impact(Mathf.FloorToInt(Mathf.Lerp(0, 2, t)));
            }
        }
        // -----
    }
}
