/*
 * Base behaviour for world entities: it keeps tick-based position and motion, moves an
 * axis-aligned box through the world with collision clipping and step-up, and tracks falling,
 * water, lava, fire and sound. EntityBox is the shared source of truth: moveEntity moves the box
 * and derives PosX/PosY/PosZ from it, while setPosition rebuilds the box from a position. Each
 * tick OnUpdate runs OnUpdateEntity for bookkeeping. Each frame Update draws the entity between
 * LastTickPositions[0] and the current position. Awake must run first, because it sets GameWorld,
 * the audio sources and the initial EntityBox that every other method uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Random = System.Random;

public class EntityBase : MonoBehaviour {
    protected GameManager gameManager;
    public World GameWorld;
    /// <summary>
    /// Position history with the newest at index 0. SetLastTickPos shifts entries along and
    /// ResetLastTickPos fills every slot. Update interpolates from index 0 toward the current
    /// position.
    /// </summary>
    public Vector3[] LastTickPositions = new Vector3[5];
    /// <summary>
    /// Half-size of the BoxCollider multiplied by the transform scale, set in Awake. width, height
    /// and depth are twice these values. With no BoxCollider it stays zero.
    /// </summary>
    protected Vector3 scaledExtent;
    /// <summary>
    /// Scratch list reused by IsSpaceFree and cleared before each query, so no new list is
    /// allocated per call.
    /// </summary>
    private List<BoundingBox> collisionBoxes = new List<BoundingBox>();
    private List<BoundingBox> movementCollisionBoxes = new List<BoundingBox>();
    /// <summary>
    /// World-space box of the entity. moveEntity moves it and derives the position from it, and
    /// setPosition rebuilds it from a position.
    /// </summary>
    public BoundingBox EntityBox;
    private bool firstUpdate = true;
    protected Collider nativeCollider;
    private List<BoundingBox> blockCollisionBoxes = new List<BoundingBox>();
    public int EntityId;
    /// <summary>
    /// Gap between the box bottom and PosY: PosY = minY + yOffset - VerticalOffset.
    /// </summary>
    protected float yOffset;
    /// <summary>
    /// When false, any axis clipped in moveEntity zeroes all three move components.
    /// </summary>
    private bool keepMotionOnCollision = true;
    public bool OnGround;
    public bool CollidedHorizontally;
    public bool CollidedVertically;
    public bool IsCollided;
    /// <summary>
    /// One-shot flag set by SlowDownMotion. The next moveEntity consumes it and clears it.
    /// </summary>
    protected bool isMotionSlowedDown;
    protected float motionMultiplier = 0;
    public float RotationYaw;
    public float PrevRotationYaw;
    public float RotationPitch;
    public float PrevRotationPitch;
    public float PosX;
    public float PosY;
    public float PosZ;
    public float PrevPosX;
    public float PrevPosY;
    public float PrevPosZ;
    // The position the server last sent, in 1/32 blocks.
    public Vector3i serverPos;
    // The entity that rides this one: its own client moves it, so the server's moves skip it.
    public EntityBase AttachedEntities;
    protected float rotationRoll = 0;
    public float MotionX;
    public float MotionY;
    public float MotionZ;
    /// <summary>
    /// Remaining burn time in ticks. SetFireTicks converts seconds at 20 ticks per second.
    /// </summary>
    protected int fire;
    /// <summary>
    /// CollideWith scales its push by (1 - this value), so 0.9 keeps 10% of the push.
    /// </summary>
    public float KnockbackResistance = 0.9f;
    private bool isSneaking;
    /// <summary>
    /// Lowers PosY after a step-up so the rise is smoothed. Each moveEntity multiplies it by 0.4.
    /// </summary>
    public float VerticalOffset;
    private bool isFireImmune = false;
    public bool VelocityChanged;
    public bool InWater;
    /// <summary>
    /// Height that moveEntity tries to climb when a grounded move is blocked sideways. Zero
    /// disables climbing.
    /// </summary>
    public float StepHeight;
    public bool IsDead;
    private float prevWalkedDistance;
    public float WalkedDistance;
    public float FallDistance;
    public bool BeenAttacked;
    public bool HasTarget;
    public int Level = 0;
    public int Rank = 0;
    public int Tier = 0;
    protected Random rand;
    public bool IsClientOnly;
    protected int ticksExisted;
    public int EntityClassId;
    public float Speed;
    public int Delay;
    public int Timer;
    public bool IsInvulnerable;
    public bool IsFlying = false;
    public EntityType Kind;
    public int LootListOnDeath;
    public int LootListAlive;
    public TileEntityLootContainer LootContainer;
    public float Drag;
    public float Friction;
    protected AudioSource[] audioSource;

    public static int NoEntityId = -1;

    /// <summary>
    /// Sets up the world links and marks the entity client-only when not running as server. It adds
    /// two AudioSources: index 0 for one-shots and index 1 for the loop, as PlayAudio uses them.
    /// The box is centred on the origin and built from the collider extents times scale. For
    /// example, extents (0.5,1,0.5) at scale 1 give x -0.5..0.5 and y -1..1. Without a BoxCollider
    /// the box is a unit cube from 0 to 1.
    /// </summary>
    protected virtual void Awake() {
        gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        GameWorld = gameManager.World;
        IsClientOnly = !Network.isServer;

        rand = new Random();

        audioSource = new AudioSource[2];
        audioSource[0] = gameObject.AddComponent<AudioSource>();
        audioSource[1] = gameObject.AddComponent<AudioSource>();

        BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();

        if (boxCollider != null) {
            nativeCollider = boxCollider;

            scaledExtent = new Vector3(boxCollider.extents.x * transform.localScale.x, boxCollider.extents.y * transform.localScale.y, boxCollider.extents.z * transform.localScale.z);
            EntityBox = new BoundingBox(-scaledExtent.x, -scaledExtent.y, -scaledExtent.z, scaledExtent.x, scaledExtent.y, scaledExtent.z);

            // The Unity collider is switched off, but EntityBox has already been taken from its
            // size.
            if (isDetailedHeadBodyColliders()) {
                nativeCollider.enabled = false;
            }
        } else {
            EntityBox = new BoundingBox(0f, 0f, 0f, 1f, 1f, 1f);
        }
    }

    protected virtual void Start() {
    }

    public virtual void OnUpdate() {
        OnUpdateEntity();
    }

    protected virtual void FixedUpdate() {
    }

    /// <summary>
    /// Blends between the last tick position and the current one by the tick fraction. For example,
    /// last (0,0,0), current (1,0,0) and partialTick 0.25 place the transform at (0.25,0,0). A
    /// fraction of 1 or more snaps to the current position. Only yaw is applied to the transform;
    /// pitch is not.
    /// </summary>
    protected virtual void Update() {
        float _frameTime = GameWorld.tickTimer.partialTick;

        if (_frameTime < 1.0f) {
            transform.position = new Vector3(LastTickPositions[0].x + (PosX - LastTickPositions[0].x) * _frameTime, LastTickPositions[0].y + (PosY - LastTickPositions[0].y) * _frameTime, LastTickPositions[0].z + (PosZ - LastTickPositions[0].z) * _frameTime);
        } else {
            transform.position = new Vector3(PosX, PosY, PosZ);
        }

        transform.eulerAngles = new Vector3(0f, RotationYaw, 0f);
    }

    /// <summary>
    /// Serialisation goes through EntityCreationData in both directions.
    /// </summary>
    public static EntityCreationData read(BinaryReader stream) {
        EntityCreationData ecd = new EntityCreationData();
        ecd.read(stream);
        return ecd;
    }

    public void write(BinaryWriter stream) {
        new EntityCreationData(this).write(stream);
    }

    public void ClearFire() {
        fire = 0;
    }

    protected void kill() {
        SetDead();
    }

    /// <summary>
    /// Returns false when any collision box overlaps the shifted entity box or any liquid lies
    /// inside it.
    /// </summary>
    public bool IsSpaceFree(float _x, float _y, float _z) {
        BoundingBox _bb = EntityBox.Moved(_x, _y, _z);

        collisionBoxes.Clear();
        GameWorld.GetCollidingAABB(this, _bb, collisionBoxes);

        if (collisionBoxes.Count > 0)
            return false;
        return !GameWorld.IsLiquidInBox(_bb);
    }

    /// <summary>
    /// Moves by the requested amounts with collision. It clips Y first, then X, then Z, and each
    /// axis is tested against the box already moved on the earlier axes. If a grounded move is
    /// blocked sideways, it retries raised by StepHeight and keeps whichever try went further
    /// horizontally. It then updates position, collision flags, touched blocks and fall state.
    /// Finally it zeroes stored motion on every axis that was clipped.
    /// </summary>
    protected void moveEntity(float mX, float mY, float mZ) {
        // The step smoothing decays each move, for example 0.5 → 0.2 → 0.08.
        VerticalOffset *= 0.4f;

        // Applies a pending slowdown: the move is scaled and stored motion is cleared. Y is left
        // unscaled when the last move hit something vertically. For example, a multiplier of 0.25
        // turns mX 0.4 into 0.1.
        if (isMotionSlowedDown) {
            isMotionSlowedDown = false;
            mX *= motionMultiplier;

            if (!CollidedVertically)
                mY *= motionMultiplier;

            mZ *= motionMultiplier;
            MotionX = 0f;
            MotionY = 0f;
            MotionZ = 0f;
        }

        // The requested amounts are kept so that comparing them with the clipped ones later shows
        // which axes hit something.
        float x = mX;
        float y = mY;
        float z = mZ;

        // Box before any movement, used as the start point of the step-up retry.
        BoundingBox _boundingBox = EntityBox.Clone();
        // This local stays false, so step-up depends only on VerticalOffset being below 0.05.
        bool _isSneaking = false;

        movementCollisionBoxes.Clear();
        // The box is stretched over the whole path, so one query serves all three axes.
        GameWorld.GetCollidingAABB(this, EntityBox.Stretched(mX, mY, mZ), movementCollisionBoxes);

        for (int i = 0; i < movementCollisionBoxes.Count; ++i) {
            mY = movementCollisionBoxes[i].ClipMoveY(EntityBox, mY);
        }

        EntityBox.Move(0f, mY, 0f);

        if (!keepMotionOnCollision && y != mY) {
            mZ = mY = mX = 0f;
        }

        // Counts as grounded if already on the ground or if this downward move was stopped. Only
        // the step-up check uses it.
        bool _onGround = OnGround || y != mY && y < 0f;

        for (int i = 0; i < movementCollisionBoxes.Count; ++i) {
            mX = movementCollisionBoxes[i].ClipMoveX(EntityBox, mX);
        }

        EntityBox.Move(mX, 0f, 0f);

        if (!keepMotionOnCollision && x != mX) {
            mZ = mY = mX = 0f;
        }

        for (int i = 0; i < movementCollisionBoxes.Count; ++i) {
            mZ = movementCollisionBoxes[i].ClipMoveZ(EntityBox, mZ);
        }

        EntityBox.Move(0f, 0f, mZ);

        if (!keepMotionOnCollision && z != mZ) {
            mZ = mY = mX = 0f;
        }

        // Step-up needs a positive StepHeight, ground contact and a decayed VerticalOffset, which
        // spaces out consecutive steps. It also needs a horizontal clip.
        if (StepHeight > 0f && _onGround) {
            if (_isSneaking || VerticalOffset < 0.05f) {
                if (x != mX || z != mZ) {
                    float oldVarX = mX;
                    float oldVarY = mY;
                    float oldVarZ = mZ;

                    mX = x;
                    mY = StepHeight;
                    mZ = z;

                    // Result of the normal move, restored if stepping gains nothing.
                    BoundingBox _bbModified = EntityBox.Clone();

                    EntityBox.SetBounds(_boundingBox);
                    movementCollisionBoxes.Clear();
                    // The query spans the raise too, so a block overhead cuts the raise short below.
                    GameWorld.GetCollidingAABB(this, EntityBox.Stretched(mX, mY, mZ), movementCollisionBoxes);

                    for (int i = 0; i < movementCollisionBoxes.Count; ++i) {
                        mY = movementCollisionBoxes[i].ClipMoveY(EntityBox, mY);
                    }

                    EntityBox.Move(0f, mY, 0f);

                    if (!keepMotionOnCollision && y != mY) {
                        mZ = mY = mX = 0f;
                    }

                    for (int i = 0; i < movementCollisionBoxes.Count; ++i) {
                        mX = movementCollisionBoxes[i].ClipMoveX(EntityBox, mX);
                    }

                    EntityBox.Move(mX, 0f, 0f);

                    if (!keepMotionOnCollision && x != mX) {
                        mZ = mY = mX = 0f;
                    }

                    for (int i = 0; i < movementCollisionBoxes.Count; ++i) {
                        mZ = movementCollisionBoxes[i].ClipMoveZ(EntityBox, mZ);
                    }

                    EntityBox.Move(0f, 0f, mZ);

                    if (!keepMotionOnCollision && z != mZ) {
                        mZ = mY = mX = 0f;
                    }

                    if (!keepMotionOnCollision && y != mY) {
                        mZ = mY = mX = 0f;
                    } else {
                        // Drops back down by StepHeight, clipped so the box lands on top of
                        // whatever it stepped onto.
                        mY = -StepHeight;

                        for (int i = 0; i < movementCollisionBoxes.Count; i++) {
                            mY = movementCollisionBoxes[i].ClipMoveY(EntityBox, mY);
                        }

                        EntityBox.Move(0f, mY, 0f);
                    }

                    // Compares the squared horizontal distances of the two tries, and a tie keeps
                    // the normal move. For example, a normal move blocked to 0 against a step move
                    // of 0.3 gives 0 < 0.09, so the step is kept.
                    if (oldVarX * oldVarX + oldVarZ * oldVarZ >= mX * mX + mZ * mZ) {
                        mX = oldVarX;
                        mY = oldVarY;
                        mZ = oldVarZ;
                        EntityBox.SetBounds(_bbModified);
                    } else {
                        // If the new bottom is not on a whole-block height, VerticalOffset grows
                        // by the rise so the visible position climbs gradually. For example, minY
                        // going from 10.0 to 10.5 adds 0.5.
                        float _t = EntityBox.minY - (int)EntityBox.minY;
                        if (_t > 0f)
                            VerticalOffset += EntityBox.minY - _bbModified.minY;
                    }
                }
            }
        }

        // Position is the box centre in X and Z and the box bottom in Y, adjusted by the offsets.
        PosX = (EntityBox.minX + EntityBox.maxX) / 2.0f;
        PosY = EntityBox.minY + yOffset - VerticalOffset;
        PosZ = (EntityBox.minZ + EntityBox.maxZ) / 2.0f;
        CollidedHorizontally = x != mX || !(z == mZ);
        CollidedVertically = !(y == mY);
        // Unlike _onGround, this is set only when a downward move was stopped during this call.
        OnGround = y != mY && y < 0f;
        IsCollided = CollidedHorizontally || CollidedVertically;
        // The 0.001 inset keeps a box that only touches a block face from counting that block. For
        // example, maxX 3.0 gives floor(2.999) = 2.
        int x0 = MathUtil.FloorToInt(EntityBox.minX + 0.001f);
        int y0 = MathUtil.FloorToInt(EntityBox.minY + 0.001f);
        int z0 = MathUtil.FloorToInt(EntityBox.minZ + 0.001f);
        int x1 = MathUtil.FloorToInt(EntityBox.maxX - 0.001f);
        int y1 = MathUtil.FloorToInt(EntityBox.maxY - 0.001f);
        int z1 = MathUtil.FloorToInt(EntityBox.maxZ - 0.001f);

        int blockX;
        int blockY;
        int blockZ;

        if (GameWorld.IsAreaLoaded(x0, y0, z0, x1, y1, z1)) {
            for (blockX = x0; blockX <= x1; ++blockX) {
                for (blockY = y0; blockY <= y1; ++blockY) {
                    // Skips layer 0 and any layer at or above the chunk height.
                    if (blockY > 0 && blockY < Chunk2.ChunkBlockYDim) {
                        for (blockZ = z0; blockZ <= z1; ++blockZ) {
                            BlockValue _block = GameWorld.GetBlock(blockX, blockY, blockZ);

                            if (_block.Type > 0) {
                                Block _bc = Block.Blocks[_block.Type];
                                blockCollisionBoxes.Clear();
                                // Growing the box by 0.05 makes blocks that merely touch the
                                // entity count as contact.
                                _bc.GetCollisionBoxesIntersecting(_block, blockX, blockY, blockZ, 0.0f, EntityBox.Grown(0.05f, 0.05f, 0.05f), blockCollisionBoxes);

                                if (blockCollisionBoxes.Count > 0) {
                                    // A block whose Brightness is not 1 slows the next move by
                                    // that factor.
                                    if (_bc.Brightness != 1.0F) {
                                        SlowDownMotion(_bc.Brightness);
                                    }

                                    _bc.OnEntityWalking(GameWorld, blockX, blockY, blockZ, _block, this);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Uses the final clipped Y move and the new OnGround value.
        updateFallState(mY, OnGround);

        // Clearing motion on clipped axes stops the entity from pressing into a wall on later
        // ticks.
        if (x != mX) {
            MotionX = 0.0F;
        }

        if (y != mY) {
            MotionY = 0.0F;
        }

        if (z != mZ) {
            MotionZ = 0.0F;
        }
    }

    public bool GetSneaking() {
        return isSneaking;
    }

    public void SetSneaking(bool _sneaking) {
        isSneaking = _sneaking;
    }

    /// <summary>
    /// If the point lies inside a colliding block, this picks the nearest face whose neighbour is
    /// not a solid cube and sets motion toward it at a random 0.1–0.3. It returns true whenever the
    /// block collides, even when every neighbour is solid and no push is set.
    /// </summary>
    public virtual bool PushOutOfBlocks(float _x, float _y, float _z) {
        int ix = MathUtil.FloorToInt(_x);
        int iy = MathUtil.FloorToInt(_y);
        int iz = MathUtil.FloorToInt(_z);

        float _offx = _x - ix;
        float _offy = _y - iy;
        float _offz = _z - iz;

        Block _bc = Block.Blocks[GameWorld.GetBlock(ix, iy, iz).Type];

        // With vertex distortion on, a y just under a whole number checks the block above instead.
        // For example, y 9.7 rounds to 10, the difference is 0.3, so block 10 is checked.
        if (((Mathf.RoundToInt(_y) - _y) > 0) && ((Mathf.RoundToInt(_y) - _y) < 0.4f) && _bc.HasCollision && _bc.IsDisplayed && Constants.bEnableVertexDistortion) {
            iy++;
            _bc = Block.Blocks[GameWorld.GetBlock(ix, iy, iz).Type];
        }

        if (_bc.BlockId > 0 && _bc.HasCollision) {
            bool _b1 = !Block.Blocks[GameWorld.GetBlock(ix - 1, iy, iz).Type].Shape.IsSolidCube;

            bool _b2 = !Block.Blocks[GameWorld.GetBlock(ix + 1, iy, iz).Type].Shape.IsSolidCube;

            bool _b3 = !Block.Blocks[GameWorld.GetBlock(ix, iy - 1, iz).Type].Shape.IsSolidCube;

            bool _b4 = !Block.Blocks[GameWorld.GetBlock(ix, iy + 1, iz).Type].Shape.IsSolidCube;

            bool _b5 = !Block.Blocks[GameWorld.GetBlock(ix, iy, iz - 1).Type].Shape.IsSolidCube;

            bool _b6 = !Block.Blocks[GameWorld.GetBlock(ix, iy, iz + 1).Type].Shape.IsSolidCube;

            // 255 means no open face was found, so no motion is set.
            byte _nmrPush = 255;
            double _fNearest = 9999;

            if (_b1 && (_offx) < _fNearest) {
                _fNearest = _offx;
                _nmrPush = 0;
            }

            // Strict comparisons mean that on ties the earlier face wins, in the order -X, +X, -Y,
            // +Y, -Z, +Z.
            if (_b2 && 1.0d - (_offx) < _fNearest) {
                _fNearest = 1.0f - (_offx);
                _nmrPush = 1;
            }

            if (_b3 && (_offy) < _fNearest) {
                _fNearest = _offy;
                _nmrPush = 2;
            }

            if (_b4 && 1.0f - (_offy) < _fNearest) {
                _fNearest = 1.0f - (_offy);
                _nmrPush = 3;
            }

            if (_b5 && (_offz) < _fNearest) {
                _fNearest = _offz;
                _nmrPush = 4;
            }

            if (_b6 && 1.0f - (_offz) < _fNearest) {
                _fNearest = 1.0f - (_offz);
                _nmrPush = 5;
            }

            float _push = UnityEngine.Random.value * 0.2F + 0.1F;

            if (_nmrPush == 0) {
                MotionX = -_push;
            }

            if (_nmrPush == 1) {
                MotionX = _push;
            }

            if (_nmrPush == 2) {
                MotionY = -_push;
            }

            if (_nmrPush == 3) {
                MotionY = _push;
            }

            if (_nmrPush == 4) {
                MotionZ = -_push;
            }

            if (_nmrPush == 5) {
                MotionZ = _push;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes effect on the next moveEntity, and the last call before it wins. A multiplier under
    /// 0.5 also clears FallDistance, so no fall is reported on landing.
    /// </summary>
    public void SlowDownMotion(float _motionMultiplier) {
        isMotionSlowedDown = true;
        motionMultiplier = _motionMultiplier;

        if (motionMultiplier < 0.5f)
            FallDistance = 0f;
    }

    public float DistanceTo(EntityBase _other) {
        float _distX = PosX - _other.PosX;
        float _distY = PosY - _other.PosY;
        float _distZ = PosZ - _other.PosZ;

        return MathUtil.SquareRoot(_distX * _distX + _distY * _distY + _distZ * _distZ);
    }

    public float DistanceSqrTo(EntityBase _other) {
        float _distX = PosX - _other.PosX;
        float _distY = PosY - _other.PosY;
        float _distZ = PosZ - _other.PosZ;

        return (_distX * _distX + _distY * _distY + _distZ * _distZ);
    }

    public float DistanceSqrTo(float _x, float _y, float _z) {
        float _distX = PosX - _x;
        float _distY = PosY - _y;
        float _distZ = PosZ - _z;

        return _distX * _distX + _distY * _distY + _distZ * _distZ;
    }

    /// <summary>
    /// Distance divided by 343, the speed of sound in air in metres per second. For example, 686
    /// units give 2.
    /// </summary>
    public float getSoundTravelTime(Vector3 _otherPos) {
        Vector3 _distance = (GetPosition() - _otherPos);

        return _distance.magnitude / 343f;
    }

    public bool IsInWater() {
        return InWater;
    }

    /// <summary>
    /// Tests the entity box reduced by 0.4 vertically and by 0.001 on all sides against water.
    /// </summary>
    public bool IsSubmergedInWater() {
        return GameWorld.IsEntityInMaterial(EntityBox.Grown(0f, -0.4f, 0f).Shrunk(0.001f, 0.001f, 0.001f), BlockMaterial.water, this);
    }

    /// <summary>
    /// With no BoxCollider these sizes are zero.
    /// </summary>
    public float width {
        get { return (scaledExtent.x) * 2f; }
    }

    public float depth {
        get { return (scaledExtent.z) * 2f; }
    }

    public float height {
        get { return (scaledExtent.y) * 2f; }
    }

    public bool IsStandingOnMaterial(BlockMaterial _material) {
        // Checks the block at eye height, not under the feet: a full block of the material covers
        // the eye.
        double _eyePos = (double)PosY + (double)getEyeHeight();
        int _x = MathUtil.FloorToInt(PosX);
        int _y = MathUtil.FloorToInt(_eyePos);
        int _z = MathUtil.FloorToInt(PosZ);
        int _material1 = GameWorld.GetBlock(_x, _y, _z).Type;

        if (_material1 != 0 && Block.Blocks[_material1].Material == _material) {
            float _eyeHeight = _y + 1;

            return _eyePos < _eyeHeight;
        }

        return false;
    }

    /// <summary>
    /// Default of 0 makes getHeadPosition equal the entity position.
    /// </summary>
    public virtual float getEyeHeight() {
        return 0.0f;
    }

    public bool IsInLava() {
        return GameWorld.IsMaterialInBox(EntityBox.Grown(-0.1f, -0.4f, -0.1f), BlockMaterial.lava);
    }

    /// <summary>
    /// On foot, the input vector is scaled to length _factor, or multiplied by _factor when shorter
    /// than 1, then rotated by yaw and added to motion. For example, forward 1, factor 0.1 and yaw
    /// 0 add 0.1 to MotionZ. When flying, each input becomes its sign, is rotated and replaces
    /// motion at 0.3 per axis, and fall distance is cleared.
    /// </summary>
    protected virtual void moveFree(float _mStrafe, float _mForward, float _factor) {
        if (!IsFlying) {
            float _distance = MathUtil.SquareRoot(_mStrafe * _mStrafe + _mForward * _mForward);

            if (_distance > 0.01f || Mathf.Abs(MotionX) > 0.005f || Mathf.Abs(MotionZ) > 0.005f) {
                float _sin = Mathf.Sin(-RotationYaw * Mathf.PI / 180.0f);
                float _cos = Mathf.Cos(-RotationYaw * Mathf.PI / 180.0f);

                if (_distance > 0.01f) {
                    if (_distance < 1.0F) {
                        _distance = 1.0F;
                    }

                    _distance = _factor / _distance;
                    _mStrafe *= _distance;
                    _mForward *= _distance;

                    MotionX += _mStrafe * _cos - _mForward * _sin;
                    MotionZ += _mForward * _cos + _mStrafe * _sin;
                }
            }
        } else {
            if (Mathf.Abs(_mStrafe) > 0.01f || Mathf.Abs(_mForward) > 0.01f || Mathf.Abs(MotionX) > 0.005f || Mathf.Abs(MotionZ) > 0.005f) {
                float _sin = Mathf.Sin(-RotationYaw * Mathf.PI / 180.0f);
                float _cos = Mathf.Cos(-RotationYaw * Mathf.PI / 180.0f);

                if (Mathf.Abs(_mStrafe) > 0.01f || Mathf.Abs(_mForward) > 0.01f) {
                    float _mul = 0.3f;

                    _mStrafe = (Mathf.Abs(_mStrafe) > 0.01f) ? Mathf.Sign(_mStrafe) : 0f;
                    _mForward = (Mathf.Abs(_mForward) > 0.01f) ? Mathf.Sign(_mForward) : 0f;

                    MotionX = (_mStrafe * _cos - _mForward * _sin) * _mul;
                    MotionZ = (_mForward * _cos + _mStrafe * _sin) * _mul;
                }
            }
            FallDistance = 0.0f;
        }
    }

    public virtual bool IsAlive() {
        return !IsDead;
    }

    public void SetDead() {
        IsDead = true;
    }

    public virtual void SetAlive() {
        IsDead = false;
    }

    /// <summary>
    /// While airborne, downward moves add to FallDistance. On landing, fall gets the total and the
    /// count resets. For example, moves of -0.5 and -0.8 followed by landing call fall(1.3).
    /// </summary>
    protected void updateFallState(double mY, bool bOnGround) {
        if (bOnGround) {
            if (FallDistance > 0.0f) {
                fall(FallDistance);
                FallDistance = 0.0f;
            }
        } else if (mY < 0.0)
            FallDistance -= (float)mY;
    }

    protected virtual void fall(float _v) {
    }

    protected void setBeenAttacked() {
        BeenAttacked = true;
    }

    public virtual void bodyPartHit(string _bodyPart, Vector2 _hitUV) {
    }

    public virtual bool DamageEntity(DamageSource _damageSource, int _v, bool _bOnlyLocal) {
        setBeenAttacked();
        return false;
    }

    public BoundingBox getBoundingBox() {
        return EntityBox;
    }

    public BoundingBox GetBoundingBoxOf(EntityBase _entity) {
        return getBoundingBox();
    }

    /// <summary>
    /// Pushes the two entities apart horizontally using this entity's KnockbackResistance for both.
    /// For example, dx 4 and dz 0 give a distance of 4, its square root is 2, so dx becomes 2. A
    /// falloff of 0.5 makes it 1, then 0.05, then 0.005. With equal weights this entity gets -0.005
    /// and the other +0.005. The weight ratio is lighter divided by heavier, so it is at most 1.
    /// </summary>
    public virtual void CollideWith(EntityBase _entity) {
        double _distX = _entity.PosX - PosX;
        double _distZ = _entity.PosZ - PosZ;
        double _distance = System.Math.Max(System.Math.Abs(_distX), System.Math.Abs(_distZ));

        if (_distance >= 0.01D) {
            _distance = System.Math.Sqrt(_distance);
            _distX /= _distance;
            _distZ /= _distance;

            double _falloff = 1.0D / _distance;

            if (_falloff > 1.0D) {
                _falloff = 1.0D;
            }

            _distX *= _falloff;
            _distZ *= _falloff;
            _distX *= 0.05D;
            _distZ *= 0.05D;
            _distX *= 1.0F - KnockbackResistance;
            _distZ *= 1.0F - KnockbackResistance;

            float _weightRatio = GamePaths.Min(_entity.GetWeight(), GetWeight()) / GamePaths.Max(_entity.GetWeight(), GetWeight());

            AddVelocity(-_distX * _weightRatio, 0.0D, -_distZ * _weightRatio);
            _entity.AddVelocity(_distX * _weightRatio, 0.0D, _distZ * _weightRatio);
        }
    }

    public void AddVelocity(double _mX, double _mY, double _mZ) {
        MotionX += (float)_mX;
        MotionY += (float)_mY;
        MotionZ += (float)_mZ;
        VelocityChanged = true;
    }

    public virtual bool canBePushed() {
        return false;
    }

    public virtual bool CanCollideWith(EntityBase _other) {
        return true;
    }

    /// <summary>
    /// Per-tick bookkeeping in a fixed order: save previous state, water, fire, lava, then the kill
    /// floor. The splash sound is skipped on the first update, so spawning in water is silent.
    /// </summary>
    public virtual void OnUpdateEntity() {
        ticksExisted++;
        prevWalkedDistance = WalkedDistance;
        PrevPosX = PosX;
        PrevPosY = PosY;
        PrevPosZ = PosZ;
        PrevRotationPitch = RotationPitch;
        PrevRotationYaw = RotationYaw;

        if (IsSubmergedInWater()) {
            if (!InWater && !firstUpdate) {
                gameManager.PlaySoundAtEntity(EntityId, EnumAudioClip.FallingIntoWater, false);
            }

            FallDistance = 0.0f;
            InWater = true;
            fire = 0;
        } else {
            InWater = false;
        }

        // With the world's extinguish flag set, burning ends at once.
        if (GameWorld.bExtinguishFires) {
            fire = 0;
        } else if (fire > 0) {
            if (isFireImmune) {
                fire -= 4;

                if (fire < 0) {
                    fire = 0;
                }
            } else {
                // Burning deals damage whenever the tick count is a multiple of 20. For example,
                // 300 ticks hit at 300, 280 and so on down to 20, 15 hits in total.
                if (fire % 20 == 0) {
                    DamageEntity(DamageSource.Burning, 5, false);
                }

                fire--;
            }
        }

        if (IsInLava()) {
            IgniteAndDamage();
            FallDistance *= 0.5f;
        }

        // Entities that fall below y -64 are killed.
        if (PosY < -64.0D) {
            kill();
        }

        firstUpdate = false;
    }

    /*
        Destroys the object when the entity gets removed from the world
    */
    public virtual void onEntityUnload() {
        // If the factory handles the unload, the GameObject is not destroyed here.
        if (EntityFactory.OnEntityUnload(this))
            return;

        try {
            Destroy(gameObject);
        } catch (Exception e) {
            Debug.LogError("onEntityUnload: " + e.Message);
        }
    }

    public float GetLightBrightness() {
        return GameWorld.GetLightBrightness(World.worldToBlockPos(GetPosition() + Vector3.up / 2));
    }

    public virtual Vector3 GetSpawnPosition() {
        return Vector3.zero;
    }

    public Vector3i GetBlockPosition() {
        return World.worldToBlockPos(new Vector3(PosX, PosY, PosZ));
    }

    public Vector3 GetPosition() {
        return new Vector3(PosX, PosY, PosZ);
    }

    /// <summary>
    /// The remainder keeps the sign, so 370 becomes 10 and -30 stays -30.
    /// </summary>
    public virtual void setRotation(float _yaw, float _pitch) {
        RotationYaw = _yaw % 360f;
        RotationPitch = _pitch % 360f;
    }

    public virtual void SetRotFromNetwork(float _yaw, float _pitch, int _steps) {
        setRotation(_yaw, _pitch);
    }

    /// <summary>
    /// The base version applies the values at once and does not use _steps.
    /// </summary>
    public virtual void SetPosAndRotFromNetwork(float _x, float _y, float _z, float _yaw, float _pitch, int _steps) {
        setPosition(_x, _y, _z);
        setRotation(_yaw, _pitch);
    }

    protected virtual bool isAIControlled() {
        return false;
    }

    protected bool isClientWorld() {
        return !IsClientOnly;
    }

    /// <summary>
    /// Samples light at two thirds of the box height above the feet. It returns 0 when the chunk is
    /// not loaded.
    /// </summary>
    public float getBrightness(float _t) {
        int _x = MathUtil.FloorToInt(PosX);
        int _z = MathUtil.FloorToInt(PosZ);

        if (GameWorld.IsChunkLoadedAt(_x, 0, _z)) {
            double _heightOffset = (EntityBox.maxY - EntityBox.minY) * 0.66D;
            int _y = MathUtil.FloorToInt(((double)PosY - (double)yOffset) + _heightOffset);

            return GameWorld.GetLightBrightness(new Vector3i(_x, _y, _z));
        }

        return 0.0f;
    }

    public void IgniteAndDamage() {
        if (!isFireImmune) {
            DamageEntity(DamageSource.Fire, 4, false);
            SetFireTicks(15);
        }
    }

    /// <summary>
    /// Only extends burning and never shortens it. For example, 15 seconds gives 300 ticks.
    /// </summary>
    public void SetFireTicks(int _seconds) {
        int _ticks = _seconds * 20;

        if (fire < _ticks) {
            fire = _ticks;
        }
    }

    public virtual void visiblityCheck(float _distanceSqr, bool _masterIsZooming) {
    }

    public float GetMovementSpeed() {
        return 0f;
    }

    /// <summary>
    /// Inverse of the position derivation in moveEntity: the box bottom is y - yOffset +
    /// VerticalOffset, centred on x and z.
    /// </summary>
    public void setPosition(float _x, float _y, float _z) {
        PosX = _x;
        PosY = _y;
        PosZ = _z;

        float _width = (width / 2f);
        float _depth = (depth / 2f);

        EntityBox.SetBounds(_x - _width, _y - yOffset + VerticalOffset, _z - _depth, _x + _width, _y - yOffset + VerticalOffset + height, _z + _depth);
    }

    public virtual Vector3 getHeadPosition() {
        return new Vector3(PosX, PosY + getEyeHeight(), PosZ);
    }

    public virtual Vector3 getBellyPosition() {
        return new Vector3(PosX, PosY + getEyeHeight() / 2, PosZ);
    }

    public void SetMotion(float _x, float _y, float _z) {
        MotionX = _x;
        MotionY = _y;
        MotionZ = _z;
    }

    public virtual void OnNoiseNearby(Vector3 _position, NoiseManager.Noise _noise) {
    }

    public virtual float GetWeight() {
        return 1.0f;
    }

    public virtual float GetPushFactor() {
        return 1.0f;
    }

    public virtual void OnLoadedFromEntityCache(EntityCreationData _ed) {
    }

    /// <summary>
    /// Loop restarts only when nothing is playing or the clip differs, so repeated calls do not
    /// restart it. LoopEnd stops the loop and plays the closing clip as a one-shot, and End stops
    /// the loop silently.
    /// </summary>
    public void PlayAudio(AudioClip _ac, EnumSoundPlayMode _playMode) {
        if (_playMode == EnumSoundPlayMode.OneShot) {
            audioSource[0].PlayOneShot(_ac);
        } else if (_playMode == EnumSoundPlayMode.Loop) {
            if (!audioSource[1].isPlaying || audioSource[1].clip != _ac) {
                audioSource[1].clip = _ac;
                audioSource[1].loop = true;
                audioSource[1].Play();
            }
        } else if (_playMode == EnumSoundPlayMode.LoopEnd) {
            audioSource[1].loop = false;
            audioSource[1].Stop();
            audioSource[0].PlayOneShot(_ac);
        } else if (_playMode == EnumSoundPlayMode.End) {
            audioSource[1].Stop();
        }
    }

    /// <summary>
    /// In the editor, entities that belong to a dynamic prefab are not saved to the chunk.
    /// </summary>
    public virtual bool IsSavedToChunk() {
        if (GameWorld.IsEditor()) {
            if (gameManager.ChunkProvider.GetDynamicPrefabDecorator().IsEntityInPrefab(EntityId)) {
                return false;
            }
        }

        return true;
    }

    public virtual void SetEntityName(string _name) {
    }

    /// <summary>
    /// Kind falls back to Unknown when the property is absent. Enum.Parse and int.Parse throw on
    /// malformed values. A loot list keeps its previous value when its key is missing.
    /// </summary>
    public virtual void CopyPropertiesFromEntityClass() {
        EntityClass _ec = EntityClass.list[EntityClassId];

        Kind = EntityType.Unknown;

        if (_ec.Properties.Values.ContainsKey(EntityClass.PropEntityType)) {
            Kind = (EntityType)Enum.Parse(typeof(EntityType), _ec.Properties.Values[EntityClass.PropEntityType]);
        } else {
            Kind = EntityType.Unknown;
        }

        if (_ec.Properties.Values.ContainsKey(EntityClass.PropLootListOnDeath)) {
            LootListOnDeath = int.Parse(_ec.Properties.Values[EntityClass.PropLootListOnDeath]);
        }

        if (_ec.Properties.Values.ContainsKey(EntityClass.PropLootListAlife)) {
            LootListAlive = int.Parse(_ec.Properties.Values[EntityClass.PropLootListAlife]);
        }
    }

    public virtual int GetLootList() {
        return LootListAlive;
    }

    public virtual void MarkToUnload() {
        SetDead();
    }

    public virtual bool IsMarkedForUnload() {
        return IsDead;
    }

    public virtual bool IsSpawned() {
        return true;
    }

    /// <summary>
    /// Filling every slot stops Update from interpolating from a stale position.
    /// </summary>
    public void ResetLastTickPos(Vector3 _pos) {
        for (var i = 0; i < LastTickPositions.Length; i++ ) {
            LastTickPositions[i] = _pos;
        }
    }

    /// <summary>
    /// Shifts the history by one, drops the oldest entry and stores the new position at index 0.
    /// </summary>
    public void SetLastTickPos(Vector3 _pos) {
        for (var i = LastTickPositions.Length - 1; i > 0; i--) {
            LastTickPositions[i] = LastTickPositions[i-1];
        }

        LastTickPositions[0] = _pos;
    }

    protected virtual bool isDetailedHeadBodyColliders() {
        return false;
    }

    public virtual string GetModelName() {
        return null;
    }

    public virtual void SetModel(string _currentModelName) {
    }

    public bool IsSneaking() {
        return isSneaking;
    }
}
