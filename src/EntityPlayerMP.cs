/*
 * Runs the locally controlled player. It ties the scene camera to the body, switches between first
 * and third person view, and places the third person camera around walls. It also drains stamina,
 * food and drink, crossfades biome ambient loops, widens and narrows the crosshair, and burns
 * jetpack fuel. Move copies movementInput into the entity's movement and rotation fields. Update
 * fades audio, places the third person camera, turns the camera during death and game over, and
 * advances camera blends. updateCameraPosition starts those blends when aiming or the view
 * changes. Whether the camera is attached is decided only by whether cameraTransform has a parent.
 */
using UnityEngine;

public class EntityPlayerMP : EntityPlayer
{
    public const float DEFAULT_CAMERA_TPV_DISTANCE = 1.6f;
    /// <summary>
    /// Standing local offset of the camera container in third person. It is static, so every player
    /// instance starts from the same shared value.
    /// </summary>
    public static Vector3 DEFAULT_TPV_CAMERA_POS = new Vector3(0.15f, 1.75f, 0f);
    protected Vector3 cameraContainerDefaultTPVPos = DEFAULT_TPV_CAMERA_POS;
    /// <summary>
    /// Crouching offset, 0.65 lower than standing: (0.15, 1.1, 0) with the default.
    /// </summary>
    protected Vector3 cameraContainerCrouchingTPVPos = DEFAULT_TPV_CAMERA_POS - new Vector3(0f, 0.65f, 0f);
    /// <summary>
    /// The "Graphics/MainCamera" child that the camera hangs under while attached. Its parent is
    /// the model head in first person and cameraContainerDefaultTPVParent in third person.
    /// </summary>
    protected Transform cameraContainerTransform;
    protected Transform cameraContainerDefaultTPVParent;
    public Transform cameraTransform;
    public Transform gunCameraTransform;
    public bool bFirstPersonView = true;
    /// <summary>
    /// Despite its name this is a countdown of Move calls while the jetpack moves the player, not a
    /// time.
    /// </summary>
    protected float lastTimeJetpackDecreased;
    public MovementInput movementInput = new MovementInput();
    /// <summary>
    /// Third person camera yaw and pitch in degrees, copied from movementInput in Move and read by
    /// GetCameraLook.
    /// </summary>
    private float tpvCameraYaw;
    private float tpvCameraPitch;
    /// <summary>
    /// Lets the out-of-stamina sound play once per exhaustion, until stamina has recovered.
    /// </summary>
    private bool staminaSoundArmed = true;
    /// <summary>
    /// Results of the four third person wall probes: index 0 and 1 are offset to either side, 2 and
    /// 3 up and down.
    /// </summary>
    private Vector3[] cameraProbeHitPoints = new Vector3[4];
    private bool[] cameraProbeHits = new bool[4];
    private float[] cameraProbeDistances = new float[4];
    private float lastRotationYaw;
    private float lastRotationPitch;
    private float crosshairKick;
    /// <summary>
    /// Current crosshair spread in screen units. It eases toward a target in Update, jumps on each
    /// shot, and sets how far random shots scatter.
    /// </summary>
    private float crosshairOpenArea;
    /// <summary>
    /// Set when death or game over forced third person, so the next respawn returns to first
    /// person.
    /// </summary>
    private bool restoreFirstPersonOnRespawn;
    private bool aimingBeforeReload;
    private bool switchedToFirstPersonForAiming;
    /// <summary>
    /// Blocks running in Move. It is set when stamina reaches zero and cleared once stamina passes
    /// 20% of the drink life level.
    /// </summary>
    public bool bExhausted;
    public GamePaths.HitDirection lastHitDirection = GamePaths.HitDirection.None;
    private MonoBehaviour antialiasingEffect;
    private MonoBehaviour bloomEffect;
    private int staminaTickCounter;
    /// <summary>
    /// State of a position and field-of-view blend that Update plays over 0.25 seconds, because
    /// progress grows by four times the frame time.
    /// </summary>
    private bool cameraBlendActive;
    private float cameraBlendProgress;
    private Vector3 cameraBlendStartPos;
    private Vector3 cameraBlendEndPos;
    private float cameraBlendStartFov;
    private float cameraBlendEndFov;
    /// <summary>
    /// Two sources on the camera that swap roles on each biome change: one fades in, the other
    /// fades out.
    /// </summary>
    private AudioSource biomeAudioCurrent;
    private AudioSource biomeAudioFading;
    public AIDirector.StealthState StealthState;
    public AIDirector.StealthReason StealthReason;
    public void HandleHordeEvent(AIDirector.HordeEvent _event)
    {
        Log.Out("Horde event " + _event + " near the player");
    }
    public EntityPlayerMP()
        : base()
    {
    }
    protected override void Awake()
    {
        base.Awake();
        // Skinned meshes under the model's first child are set to update while offscreen. This
        // assumes the model has at least one child.
        Transform child = modelTransform.GetChild(0);
        for (int i = 0; i < child.childCount; i++)
            if (child.GetChild(i).renderer is SkinnedMeshRenderer)
                ((SkinnedMeshRenderer)child.GetChild(i).renderer).updateWhenOffscreen = true;
        cameraContainerTransform = transform.Find("Graphics/MainCamera");
        // The one scene object named "Camera" is taken over and moved under this player's camera
        // container.
        cameraTransform = GameObject.Find("Camera").transform;
        cameraTransform.parent = cameraContainerTransform;
        cameraTransform.localPosition = Vector3.zero;
        gunCameraTransform = cameraTransform.Find("GunCamera");
        // The container's original parent must be stored before setFirstPersonView moves the
        // container to the head, because third person restores this parent.
        cameraContainerDefaultTPVParent = cameraContainerTransform.parent;
        cameraTransform.Find("GunCamera").camera.fieldOfView = Constants.cDefaultCameraFieldOfView;
        cameraTransform.camera.fieldOfView = Constants.cDefaultCameraFieldOfView;
        biomeAudioCurrent = cameraTransform.gameObject.AddComponent< AudioSource>();
        biomeAudioFading = cameraTransform.gameObject.AddComponent< AudioSource>();
        // The overall volume preference is capped at 1.
        AudioListener.volume = System.Math.Min(GamePrefs.GetFloat(GamePrefsEnum.OptionsOverallAudioVolumeLevel), 1f);
        antialiasingEffect = cameraTransform.camera.GetComponent<AntialiasingAsPostEffect>();
        bloomEffect = cameraTransform.camera.GetComponent<Bloom>();
        // One preference turns both image effects on or off. Either component may be missing from
        // the camera, hence the null checks.
        bool bImageEffects = GamePrefs.GetBool(GamePrefsEnum.OptionsImageEffects);
        if (antialiasingEffect != null)
            antialiasingEffect.enabled = bImageEffects;
        if (bloomEffect != null)
            bloomEffect.enabled = bImageEffects;
        // Starting in first person also runs updateCameraPosition through setFirstPersonView.
        setFirstPersonView(true);
    }
    protected override void onNewBiomeEntered(BiomeDefinition _biome)
    {
        // After the swap, the previous loop becomes the fading source. A loop still fading from an
        // earlier change becomes the current source and is replaced at once.
        AudioSource audioSource = biomeAudioFading;
        biomeAudioFading = biomeAudioCurrent;
        biomeAudioCurrent = audioSource;
        if (_biome != null)
        {
            // The new loop starts silent, and Update raises it toward the music volume.
            biomeAudioCurrent.clip = Resources.Load("Sounds/Biomes/biome_" + _biome.m_sBiomeName + "_lp", typeof(AudioClip)) as AudioClip;
            biomeAudioCurrent.volume = 0f;
            biomeAudioCurrent.loop = true;
            biomeAudioCurrent.Play();
        }
        else
        {
            // With no biome only the current source stops; the previous loop still fades out in
            // Update.
            biomeAudioCurrent.clip = null;
            biomeAudioCurrent.Stop();
        }
    }
    public override float GetStaminaMultiplier()
    {
        // Half of max stamina gives 1. With max 100, stamina 25 gives 0.5 and stamina 100 gives 2.
        return stamina / (GetMaxStamina() * 0.5f);
    }
    public void SetCameraAttachedToPlayer(bool _b)
    {
        // Attaching puts the camera back at the container origin with no rotation and turns off
        // free camera movement. Detaching clears the parent, so Update and updateCameraPosition
        // stop placing the camera.
        if (_b)
        {
            cameraTransform.parent = cameraContainerTransform;
            cameraTransform.localPosition = Vector3.zero;
            cameraTransform.localEulerAngles = Vector3.zero;
            movementInput.bFreeCameraMove = false;
        }
        else
            cameraTransform.parent = null;
    }
    public bool IsCameraAttachedToPlayerOrScope()
    {
        // Any parent counts, including a weapon scope transform.
        return cameraTransform.parent != null;
    }
    public override void OnUpdateLive()
    {
        base.OnUpdateLive();
        // Food and drink lose a small fixed amount every live tick, on top of the movement cost in
        // moveFree.
        foodStat.AddExhaustion(0.0008f);
        drinkStat.AddExhaustion(0.0008f);
        foodStat.OnUpdate(this);
        drinkStat.OnUpdate(this);
        // Both branches share staminaTickCounter, so a partial count carries over when the player
        // starts or stops running. Running in place changes neither the counter nor stamina.
        if (!MovementRunning)
        {
            if (--staminaTickCounter <= 0)
            {
                staminaTickCounter = 8;
                // Regeneration adds 1 every 8 ticks and never goes past max stamina or the drink
                // life level.
                if (stamina < GetMaxStamina() && stamina < drinkStat.GetLifeLevel())
                    stamina++;
            }
        }
        else if (movementInput.IsMoving() && !IsFlying)
            if (--staminaTickCounter <= 0)
            {
                // Sprinting on the ground costs 1 stamina every 10 ticks.
                staminaTickCounter = 10;
                stamina--;
            }
        // The exhaustion check has a gap. With a drink life level of 100 the player stays
        // exhausted until stamina exceeds 20, which takes at least 21 regen steps, or 168 ticks.
        if (bExhausted && stamina > drinkStat.GetLifeLevel() * 0.2f)
            bExhausted = false;
        if (stamina <= 0)
        {
            bExhausted = true;
            stamina = 0;
        }
        if (!bExhausted && stamina > drinkStat.GetLifeLevel() * 0.2f)
            staminaSoundArmed = true;
        // The sound plays once when stamina hits zero and re-arms only after the player has
        // recovered.
        if (stamina <= 0 && staminaSoundArmed)
        {
            GameWorld.GetGameManager().PlaySoundAtEntity(EntityId, soundStamina, EnumSoundPlayMode.OneShot, false);
            staminaSoundArmed = false;
        }
    }
    protected override void moveFree(float _mStrafe, float _mForward, float _factor)
    {
        base.moveFree(_mStrafe, _mForward, _factor);
        if (!IsFlying)
        {
            // Extra exhaustion is 0.01 of distanceWalked plus distanceClimbed as the base move
            // leaves them. Flying costs nothing.
            foodStat.AddExhaustion(0.01f * (distanceWalked + distanceClimbed));
            drinkStat.AddExhaustion(0.01f * (distanceWalked + distanceClimbed));
        }
    }
    public override void SetAlive()
    {
        // Food and drink are reset as well. The NewGame respawn path saves and restores them
        // around this call.
        base.SetAlive();
        foodStat.Reset();
        drinkStat.Reset();
    }
    protected override void Update()
    {
        base.Update();
        float musicVolume = GamePrefs.GetFloat(GamePrefsEnum.OptionsMusicVolumeLevel);
        // The ambient loop only ever rises here. Lerp with the frame time approaches the target
        // without reaching it, so the volume snaps to the full music volume once above 95% of it.
        // For example, from 0 at music 1 and 0.016 s frames, the first frame gives 0.016.
        if (biomeAudioCurrent.isPlaying && biomeAudioCurrent.volume < musicVolume * 0.95f)
        {
            biomeAudioCurrent.volume = Mathf.Lerp(biomeAudioCurrent.volume, musicVolume, (Time.deltaTime));
            if (biomeAudioCurrent.volume > musicVolume * 0.95f)
                biomeAudioCurrent.volume = musicVolume;
        }
        // The previous biome loop fades toward zero and is stopped once below 0.05, however low
        // it started, which also stops this branch from running again.
        if (biomeAudioFading.isPlaying)
        {
            biomeAudioFading.volume = Mathf.Lerp(biomeAudioFading.volume, 0f, (Time.deltaTime));
            if (biomeAudioFading.volume < 0.05f)
            {
                biomeAudioFading.clip = null;
                biomeAudioFading.Stop();
            }
        }
        // Game over forces third person and marks first person to be restored on the next respawn.
        if (gameManager.gameState == EnumGameState.Over && bFirstPersonView)
            leaveFirstPersonView();
        // Aiming uses first person or a scope, so the third person camera is placed only when not
        // aiming and attached. It then always faces the container.
        if (!bFirstPersonView && !bAimingGun && IsCameraAttachedToPlayerOrScope())
        {
            updateThirdPersonCamera();
            cameraTransform.LookAt(cameraContainerTransform.position);
        }
        // While dead or at game over, the camera orbit yaw grows 1 degree per frame and the pitch
        // falls 1 degree per frame until it stops at -45. Move then carries these values into the
        // third person camera angles.
        if (Spawned && (IsDead || gameManager.gameState == EnumGameState.Over))
        {
            movementInput.cameraRotationX++;
            movementInput.cameraRotationY = Mathf.Max(-45f, movementInput.cameraRotationY -= 1f);
            Move();
        }
        if (cameraBlendActive)
        {
            // Reaching 1 snaps to the exact end values, because the interpolation would overshoot
            // or never land exactly.
            cameraBlendProgress += Time.deltaTime * 4f;
            if (cameraBlendProgress >= 1f)
            {
                cameraBlendActive = false;
                cameraTransform.localPosition = cameraBlendEndPos;
                cameraTransform.camera.fieldOfView = cameraBlendEndFov;
            }
            else
            {
                cameraTransform.localPosition = Vector3.Lerp(cameraBlendStartPos, cameraBlendEndPos, cameraBlendProgress);
                cameraTransform.camera.fieldOfView = Mathf.Lerp(cameraBlendStartFov, cameraBlendEndFov, cameraBlendProgress);
            }
        }
        // Crosshair spread is updated only while the game is running.
        if (gameManager.gameState != EnumGameState.Running)
            return;
        if (inventory.isHoldingGun())
        {
            // Vertical motion counts one third. With MotionX 0.05, MotionY 0.3 and MotionZ 0,
            // maxMotion is 0.1, so the movement term is 40 before the gun's min and max clamp.
            float maxMotion = Mathf.Max(Mathf.Max(Mathf.Abs(MotionX), Mathf.Abs(MotionY / 3f)), Mathf.Abs(MotionZ));
            lastRotationYaw = RotationYaw;
            lastRotationPitch = RotationPitch;
            float targetArea = Mathf.Max(inventory.GetHoldingGun().CrosshairMinArea, Mathf.Min(Mathf.Max(400f * maxMotion, 10f * crosshairKick), inventory.GetHoldingGun().CrosshairMaxArea));
            // crosshairKick decays by 6% per frame.
            crosshairKick *= 0.94f;
            crosshairOpenArea = Mathf.Lerp(crosshairOpenArea, targetArea, Time.deltaTime * 4f);
        }
    }
    public override void OnFired()
    {
        base.OnFired();
        // Each shot widens the spread by half, within the gun's limits: 20 becomes 30 unless the
        // maximum is lower.
        crosshairOpenArea = Mathf.Clamp(crosshairOpenArea * 1.5f, inventory.GetHoldingGun().CrosshairMinArea, inventory.GetHoldingGun().CrosshairMaxArea);
        // Camera shake is sent as a message to the camera object's components. Any other shake
        // type gives no shake.
        switch(inventory.holdingItem.GetCameraShakeType(inventory.holdingItemData))
        {
            case EnumCameraShake.Big:
                cameraTransform.SendMessage("ShakeBig");
                break;
            case EnumCameraShake.Small:
                cameraTransform.SendMessage("Shake");
                break;
            case EnumCameraShake.Tiny:
                cameraTransform.SendMessage("ShakeTiny");
                break;
        }
        // Hip fire in first person adds 1 to the pitch input that Move copies into RotationPitch.
        if (bFirstPersonView && !AimingGun)
            movementInput.rotationY++;
    }
    public override void OnReloadStart()
    {
        base.OnReloadStart();
        // Aiming is dropped for the reload and OnReloadEnd puts back whatever was stored here.
        aimingBeforeReload = AimingGun;
        if (AimingGun)
            AimingGun = false;
    }
    public override void OnReloadEnd()
    {
        AimingGun = aimingBeforeReload;
    }
    public int GetCrosshairOpenArea()
    {
        return (int)crosshairOpenArea;
    }
    public Vector3 GetShotStartPositionRandom(float _z)
    {
        // The scatter is the square of 80% of the spread. A spread of 10 gives ±64 pixels, and a
        // spread of 20 gives ±256. Random.Range for ints excludes the upper bound, and a zero
        // spread gives no offset.
        float scatter = crosshairOpenArea * 0.8f * (crosshairOpenArea * 0.8f);
        int x = UnityEngine.Random.Range((int)-scatter, (int)scatter);
        int y = UnityEngine.Random.Range((int)-scatter, (int)scatter);
        Vector2 crosshairPosition2D = GetCrosshairPosition2D();
        // The screen point under the jittered crosshair is turned into a world point at depth _z.
        // In third person it is pushed forward along the look ray by cameraDistance, matching the
        // origin shift in GetLookRay.
        Vector3 pos = cameraTransform.camera.ScreenToWorldPoint(new Vector3(crosshairPosition2D.x + x, crosshairPosition2D.y + y, _z));
        if (!bFirstPersonView)
            pos += GetLookRay().direction * movementInput.cameraDistance;
        return pos;
    }
    public Vector2 GetCrosshairPosition2D()
    {
        // Integer division gives the screen centre, rounded down: 1366 by 768 gives (683, 384).
        return new Vector2(Screen.width / 2, Screen.height / 2);
    }
    public Vector3 GetCrosshairPosition3D(float _z)
    {
        Vector2 crosshairPosition2D = GetCrosshairPosition2D();
        Vector3 pos = cameraTransform.camera.ScreenToWorldPoint(new Vector3(crosshairPosition2D.x, crosshairPosition2D.y, _z));
        if (!bFirstPersonView)
            pos += GetLookRay().direction * movementInput.cameraDistance;
        return pos;
    }
    private void updateThirdPersonCamera()
    {
        // The container eases toward the crouching or standing offset at four times the frame
        // time, so crouching lowers the camera smoothly.
        if (Crouching)
            cameraContainerTransform.localPosition = Vector3.Lerp(cameraContainerTransform.localPosition, cameraContainerCrouchingTPVPos, (4f * Time.deltaTime));
        else
            cameraContainerTransform.localPosition = Vector3.Lerp(cameraContainerTransform.localPosition, cameraContainerDefaultTPVPos, (4f * Time.deltaTime));
        Vector3 look = GetCameraLook(1f);
        // Probes start half a unit behind the container. side has no z part and is perpendicular
        // to the look direction. When the look has no x or y part, side and up are zero and all
        // four probes start at the same point.
        Vector3 probeOrigin = cameraContainerTransform.position - look * 0.5f;
        Vector3 side = new Vector3(-look.y, look.x, 0.0f).normalized;
        Vector3 up = Vector3.Cross(side, look).normalized;
        Vector3 sideOffset = side * 0.3f;
        Vector3 upOffset = up * 0.3f;
        Vector3[] probeOrigins = new Vector3[4] { probeOrigin + sideOffset, probeOrigin - sideOffset, probeOrigin + upOffset, probeOrigin - upOffset };
        for (int index = 0; index < 4; ++index)
        {
            // Each probe casts backward along -look for the full camera distance. The hit point is
            // read from Voxel's shared hit info even on a miss, but a miss's point is never used.
            cameraProbeHits[index] = Voxel.Raycast(GameWorld, probeOrigins[index], -look, movementInput.cameraDistance, true, false);
            cameraProbeHitPoints[index] = Voxel.voxelRayHitInfo.point;
            // A probe that missed has no point of its own, so it counts as the farthest.
            cameraProbeDistances[index] = cameraProbeHits[index] ? Vector3.Distance(cameraProbeHitPoints[index], probeOrigin) : float.MaxValue;
        }
        Vector3 cameraPos;
        if (!cameraProbeHits[0] && !cameraProbeHits[1]&& !cameraProbeHits[2] && !cameraProbeHits[3])
            cameraPos = cameraContainerTransform.position - look * movementInput.cameraDistance;
        else
        {
            // The nearest hit wins, and ties go to the lower index. Its offset is taken back off,
            // so the camera lies on the centre line at that depth. It is then moved 0.15 toward
            // the player so it sits in front of the surface.
            if (cameraProbeDistances[0] <= cameraProbeDistances[1] && cameraProbeDistances[0] <= cameraProbeDistances[2] && cameraProbeDistances[0] <= cameraProbeDistances[3])
                cameraPos = cameraProbeHitPoints[0] - sideOffset;
            else if (cameraProbeDistances[1] <= cameraProbeDistances[0] && cameraProbeDistances[1] <= cameraProbeDistances[2] && cameraProbeDistances[1] <= cameraProbeDistances[3])
                cameraPos = cameraProbeHitPoints[1] + sideOffset;
            else if (cameraProbeDistances[2] <= cameraProbeDistances[0] && cameraProbeDistances[2] <= cameraProbeDistances[1] && cameraProbeDistances[2] <= cameraProbeDistances[3])
                cameraPos = cameraProbeHitPoints[2] - upOffset;
            else
                cameraPos = cameraProbeHitPoints[3] + upOffset;
            cameraPos += look * 0.15f;
        }
        // Moving outward eases at four times the frame time. Moving inward snaps at once, so the
        // camera never trails behind a surface a probe has just hit.
        if (Vector3.Distance(cameraContainerTransform.position, cameraPos) > Vector3.Distance(cameraContainerTransform.position, cameraTransform.position))
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, cameraPos, (Time.deltaTime * 4f));
        else
            cameraTransform.position = cameraPos;
    }
    public override void OnHoldingItemChanged()
    {
        if (bFirstPersonView)
            SetModelLayer(Constants.cLayerHoldingItem);
        else
            SetModelLayer(Constants.cLayerDefault);
    }
    public void Move()
    {
        bool bMoving = false;
        // Exhaustion overrides the run key.
        MovementRunning = movementInput.running && !bExhausted;
        if (movementInput.moveForward != 0f)
        {
            moveForward = movementInput.moveForward;
            bMoving = true;
        }
        else
            moveForward = 0.0f;
        if (movementInput.moveStrafe != 0f)
        {
            moveStrafing = movementInput.moveStrafe;
            bMoving = true;
        }
        else
            moveStrafing = 0.0f;
        // Movement input is copied into the entity every call, including the scripted death orbit
        // from Update.
        RotationYaw = movementInput.rotationX;
        RotationPitch = movementInput.rotationY;
        tpvCameraYaw = movementInput.cameraRotationX;
        tpvCameraPitch = movementInput.cameraRotationY;
        // While aiming, jump, crouch and vertical thrust are ignored.
        if (!AimingGun)
        {
            if (!IsFlying)
            {
                if (!JetpackWearing)
                {
                    Jumping = movementInput.jump;
                    Crouching = movementInput.down;
                }
                else
                {
                    if (movementInput.jump)
                    {
                        // The jetpack adds 0.1499 of upward motion per call while jump is held,
                        // and that also counts as moving.
                        MotionY += 0.1499f;
                        bMoving = true;
                    }
                    if (movementInput.down)
                        MotionY -= 0.1499f;
                }
            }
            else
            {
                // Flying sets a fixed vertical speed, and down wins if both keys are held. Running
                // triples it, so 0.3 becomes 0.9.
                if (movementInput.jump)
                    MotionY = 0.3f;
                if (movementInput.down)
                    MotionY = -0.3f;
                if (MovementRunning)
                    MotionY *= 3f;
            }
        }
        if (JetpackWearing && bMoving)
        {
            // The jetpack sound is requested on every call in which the jetpack moves the player.
            GameWorld.GetGameManager().PlaySoundAtEntity(EntityId, EnumAudioClip.Duct, false);
            if (!GameWorld.bInfiniteJetpackFuel)
            {
                // The comparison uses the value before the decrement. After a reset to 120, the
                // calls see 120 down to 0, which is 121 calls, and the next call sees -1 and takes
                // a unit. So one fuel unit goes every 122 moving calls, and at meta 0 the back
                // item is cleared.
                if (lastTimeJetpackDecreased-- < 0f)
                {
                    lastTimeJetpackDecreased = 120f;
                    inventory.itemOnBack.itemValue.meta--;
                    if (inventory.itemOnBack.itemValue.meta == 0)
                        inventory.itemOnBack.Clear();
                }
            }
        }
        JetpackActive = JetpackWearing && bMoving;
    }
    public void SwitchFirstPersonView()
    {
        setFirstPersonView(!bFirstPersonView);
    }
    private void setFirstPersonView(bool _bFirstPersonView)
    {
        // First person swaps the model before putting the container on its head, so the head
        // belongs to the new model. Third person puts the container back at its standing or
        // crouching offset before swapping. Both paths end in updateCameraPosition.
        bFirstPersonView = _bFirstPersonView;
        if (bFirstPersonView)
        {
            gameObjectEntity.SwitchModelAndView(GetModelName(), bFirstPersonView, IsMale);
            SetModelLayer(Constants.cLayerHoldingItem);
            cameraContainerTransform.parent = gameObjectEntity.GetHead();
            cameraContainerTransform.localPosition = Vector3.zero;
            // This is the fixed rotation the container gets on the head bone.
            cameraContainerTransform.localEulerAngles = new Vector3(270f, 90f, 0.0f);
        }
        else
        {
            cameraContainerTransform.parent = cameraContainerDefaultTPVParent;
            cameraContainerTransform.localPosition = Crouching ? cameraContainerCrouchingTPVPos : cameraContainerDefaultTPVPos;
            SetModelLayer(Constants.cLayerDefault);
            gameObjectEntity.SwitchModelAndView(GetModelName(), bFirstPersonView, IsMale);
        }
        updateCameraPosition();
    }
    public void BeforePlayerRespawn(RespawnType _type)
    {
        switch(_type)
        {
            case RespawnType.NewGame:
            case RespawnType.LoadedGame:
                break;
            case RespawnType.KilledByShot:
            case RespawnType.KilledByMonster:
            case RespawnType.FallenDown:
                break;
            case RespawnType.RepositionPlayer:
            case RespawnType.ChangedTeam:
                break;
        }
    }
    public void AfterPlayerRespawn(RespawnType _type, int _selectedCharacterIndex)
    {
        // Input rotation is synced to the respawn rotation, so the next Move does not turn the
        // player back.
        movementInput.rotationX = RotationYaw;
        movementInput.rotationY = RotationPitch;
        if (restoreFirstPersonOnRespawn)
        {
            restoreFirstPersonOnRespawn = false;
            SwitchFirstPersonView();
        }
        if (hasRagdoll() && isRagdollActive())
            ragdoll.DisableRagdoll(0f);
        switch(_type)
        {
            case RespawnType.NewGame:
                Score = 200;
                if (GameWorld.IsEditor())
                {
                    inventory.SetItem(1, new ItemValue().set(1), 999);
                    inventory.SetHoldingItemIdx(0);
                }
                // A new game keeps health, food and drink. They are saved, SetAlive resets them,
                // and then the saved values and clones are put back. It also starts with a score
                // of 200 and, in the editor, a stack of 999 of item 1 in slot 1.
                int health = Health;
                LiveStats foodStat = this.foodStat.Clone();
                LiveStats drinkStat = this.drinkStat.Clone();
                SetAlive();
                Health = health;
                this.foodStat = foodStat;
                this.drinkStat = drinkStat;
                break;
            case RespawnType.LoadedGame:
                break;
            case RespawnType.KilledByShot:
            case RespawnType.KilledByMonster:
            case RespawnType.FallenDown:
                // Deaths, repositioning and team changes fully reset health, food and drink
                // through SetAlive.
                SetAlive();
                break;
            case RespawnType.RepositionPlayer:
            case RespawnType.ChangedTeam:
                SetAlive();
                break;
        }
    }
    public override Vector3 GetCameraLook(float _t)
    {
        if (!bFirstPersonView)
        {
            // Builds a unit vector from the third person yaw and pitch. Yaw 0 and pitch 0 give (0,
            // 0, 1), and pitch 90 gives (0, 1, 0).
            float cosYaw = Mathf.Cos(tpvCameraYaw * Mathf.Deg2Rad - Mathf.PI);
            float sinYaw = Mathf.Sin(tpvCameraYaw * Mathf.Deg2Rad - Mathf.PI);
            float horizontal = -Mathf.Cos(tpvCameraPitch * Mathf.Deg2Rad);
            float vertical = Mathf.Sin(tpvCameraPitch * Mathf.Deg2Rad);
            return new Vector3(sinYaw * horizontal, vertical, cosYaw * horizontal);
        }
        return base.GetCameraLook(_t);
    }
    public override Ray GetLookRay()
    {
        // The ray goes through the screen centre. In third person its origin moves forward by
        // cameraDistance, from the camera toward the player.
        Ray ray = cameraTransform.camera.ScreenPointToRay(new Vector3(Screen.width / 2f,Screen.height / 2f,0.0f));
        if (bFirstPersonView)
            return ray;
        ray.origin += ray.direction * movementInput.cameraDistance;
        return ray;
    }
    public override Vector3 GetLook(float _t)
    {
        // With the main camera disabled there is no look direction, and the zero vector is
        // returned.
        if (!cameraTransform.camera.enabled)
            return Vector3.zero;
        return cameraTransform.forward;
    }
    private void leaveFirstPersonView()
    {
        if (!bFirstPersonView)
            return;
        // The flag is set only when first person is actually left.
        restoreFirstPersonOnRespawn = true;
        SwitchFirstPersonView();
    }
    public override void OnEntityDeath()
    {
        AimingGun = false;
        base.OnEntityDeath();
        leaveFirstPersonView();
    }
    public override void OnDeathUpdate()
    {
        base.OnDeathUpdate();
        // Once the death time reaches maxDeathTime, a spawned player is respawned by
        // repositioning.
        if (!Spawned || GetDeathTime() < maxDeathTime)
            return;
        Respawn(RespawnType.RepositionPlayer);
    }
    protected override void updateCameraPosition()
    {
        // Nothing is placed while the main camera is off. The gun camera is switched back on
        // whenever the player is not aiming.
        if (!cameraTransform.camera.enabled)
            return;
        if (!bAimingGun && !gunCameraTransform.camera.enabled)
            gunCameraTransform.camera.enabled = true;
        if (!IsCameraAttachedToPlayerOrScope())
            return;
        if (bAimingGun)
        {
            // Aiming in third person switches to first person and remembers why. That switch runs
            // this method again, and the first person branch then handles the scope.
            if (!bFirstPersonView)
            {
                switchedToFirstPersonForAiming = true;
                SwitchFirstPersonView();
            }
            else
            {
                // GetScope also outputs the scope's field of view. A value of 0 or less keeps the
                // current one.
                Transform scope = inventory.holdingItem.GetScope(inventory.holdingItemData, out cameraBlendEndFov);
                if (scope != null)
                {
                    // Setting the parent keeps the world position, so the blend starts from where
                    // the camera was and slides into the scope.
                    cameraTransform.parent = scope;
                    cameraBlendActive = true;
                    cameraBlendProgress = 0f;
                    cameraBlendStartPos = cameraTransform.localPosition;
                    cameraBlendEndPos = Vector3.zero;
                    cameraBlendStartFov = cameraTransform.camera.fieldOfView;
                    cameraBlendEndFov = cameraBlendEndFov > 0f ? cameraBlendEndFov : cameraTransform.camera.fieldOfView;
                }
                else
                {
                    cameraTransform.parent = cameraContainerTransform;
                    cameraTransform.localPosition = Vector3.zero;
                }
                cameraTransform.localEulerAngles = Vector3.zero;
            }
        }
        else
        {
            // Leaving aim returns to third person if aiming caused the switch. That switch runs
            // this method again, which places the camera, so nothing more is done here.
            if (bFirstPersonView && switchedToFirstPersonForAiming)
            {
                switchedToFirstPersonForAiming = false;
                SwitchFirstPersonView();
                return;
            }
            cameraTransform.parent = cameraContainerTransform;
            if (bFirstPersonView)
            {
                // In first person the camera blends back to the container origin and the default
                // field of view.
                cameraBlendActive = true;
                cameraBlendProgress = 0f;
                cameraBlendStartPos = cameraTransform.localPosition;
                cameraBlendEndPos = Vector3.zero;
                cameraBlendStartFov = cameraTransform.camera.fieldOfView;
                cameraBlendEndFov = Constants.cDefaultCameraFieldOfView;
            }
            else
            {
                // A blend still running toward the first person view or a scope ends here.
                cameraBlendActive = false;
                // The third person camera is placed at once at the full distance behind the
                // container. Update then pulls it in against walls.
                cameraTransform.position = cameraContainerTransform.position - GetCameraLook(1f) * movementInput.cameraDistance;
                cameraTransform.camera.fieldOfView = Constants.cDefaultCameraFieldOfView;
            }
            cameraTransform.localEulerAngles = Vector3.zero;
        }
    }
    public override bool DamageEntity(DamageSource _damageSource, int _strength, bool _bOnlyLocal)
    {
        // Shake strength depends on damage: above 20 is very big, 6 to 20 is big, and 5 or less is
        // small. It happens before the base call, even when the damage is not applied.
        if (_strength > 20)
            cameraTransform.SendMessage("ShakeVeryBig");
        else if (_strength > 5)
            cameraTransform.SendMessage("ShakeBig");
        else
            cameraTransform.SendMessage("Shake");
        if (base.DamageEntity(_damageSource, _strength, _bOnlyLocal))
        {
            // Fall damage is always reported as coming from behind. Other damage uses the angle
            // between the look direction and the source's direction.
            if (_damageSource.Equals(DamageSource.Fall))
                lastHitDirection = GamePaths.HitDirection.Back;
            else
                lastHitDirection = GamePaths.GetHitDirection(GetLook(1f), _damageSource.GetDirection(), Vector3.up);
            return true;
        }
        return false;
    }
    override protected bool isRagdollActive() { return false; }
    public override void Respawn(RespawnType _reason)
    {
        // Control is turned off here, and the PlayerMoveController on the same object carries out
        // the respawn.
        SetControllable(false);
        transform.GetComponent<PlayerMoveController>().Respawn(_reason);
    }
    public override void SetControllable(bool _b)
    {
        transform.GetComponent<PlayerMoveController>().SetControllable(_b);
    }
    /// <summary>
    /// Both the main and the gun camera follow _b.
    /// </summary>
    public override void EnableCamera(bool _b)
    {
        cameraTransform.camera.enabled = _b;
        gunCameraTransform.camera.enabled = _b;
        transform.GetComponent<PlayerMoveController>().SetActivePlayer(true);
    }
    public override bool IsAttackValid()
    {
        return true;
    }
    protected override bool isAimingGunPossible()
    {
        // Aiming is possible only when both the attack action and the use action of the held item
        // allow it.
        return inventory.holdingItem.AttackAction.IsAimingGunPossible(inventory.holdingItemData.attackActionData) && inventory.holdingItem.UseAction.IsAimingGunPossible(inventory.holdingItemData.useActionData);
    }
    protected override void onSpawnStateChanged()
    {
        base.onSpawnStateChanged();
        Debug.Log("onSpawnStateChanged: fpv=" + bFirstPersonView);
    }
}
