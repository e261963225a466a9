/*
 * Defines the base block type and a static registry of every block kind, indexed by block id, with
 * parallel arrays for light opacity and light shade. Setup runs in order: InitializeBlocks
 * allocates the arrays and fills every slot with BlockUnknown. Each block's Register then
 * overwrites its own slot, and ResolveAllSiblings runs over every slot. ClearBlocks drops the
 * arrays again. Each instance maps a BlockValue's texture slot and face to an atlas texture id,
 * from which UV rects, materials, colours and particle categories are derived. It also supplies
 * collision boxes from its Shape and handles damage, item drops and pickup.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Subclasses override the virtual hooks; the base versions mostly return neutral defaults such as
/// false, true, null or the unchanged value.
/// </summary>
public class Block
{
    #region Constants

    /// <summary>
    /// Constants for determining which sides are being rendered, so as to occlude blocks
    /// </summary>
    public const int BlockFaceDrawn_Top = 1;

    /// <summary>
    /// Each face constant is a distinct power of two, so faces combine with bitwise OR; Top | North
    /// is 5. BlockFaceDrawn_All is 255, which sets all eight bits, not only the six face bits.
    /// </summary>
    public const int BlockFaceDrawn_Bottom = 2;
    public const int BlockFaceDrawn_North = 4;
    public const int BlockFaceDrawn_South = 8;
    public const int BlockFaceDrawn_West = 16;
    public const int BlockFaceDrawn_East = 32;
    public const int BlockFaceDrawn_All = 255;

    #endregion Constants

    public static byte ReservedByte;

    // Main Block Array
    public static Block[] Blocks;

    // Block Light Opacity Array
    public static int[] LightOpacities;

    // Block Light Values Array
    public static byte[] LightShades;

    // This Block's Type Number in the Block Array
    public int BlockId;

    //Custom Properties
    public DynamicProperties Properties;

    // Block Shape - For Custom Block Mesh-Shapes
    public BlockPath Shape;

    /// <summary>
    /// When false, IsMovementBlocked returns false before MovementMode or the Shape is consulted.
    /// </summary>
    public bool HasCollision;

    public bool IsDisplayed;

    /// <summary>
    /// Filled by ResolveSiblingBlock from the "SiblingBlock" property, and BlockValue.Air when that
    /// property is absent.
    /// </summary>
    public BlockValue SiblingValue;

    /// <summary>
    /// HasTag compares this with ==, so it matches a single exact tag value, not a bit within a
    /// combination.
    /// </summary>
    public BlockTags Tags;

    public BlockDisplay Display;

    public float Brightness;

    /// <summary>
    /// Read from the "CanPickup" property during Register; it gates both TryPickup and
    /// GetActivationText.
    /// </summary>
    public bool CanPickup;

    /// <summary>
    /// Used by IsMovementBlocked only when HasCollision is set: 0 defers to the Shape, 1 always
    /// blocks, and any other value never blocks.
    /// </summary>
    public byte MovementMode;

    /// <summary>
    /// Returned by the default IsRandomTicked and set only through SetRandomTicked.
    /// </summary>
    private bool randomTicked;

    /// <summary>
    /// Each Block has a Name for Language Support - the 8 Texture Instances all MUST have a name
    /// </summary>
    private string[] names = new string[8];

    /// <summary>
    /// Starts as BlockMaterial.air in the constructor. Register reads its LightOpacity, and
    /// hardness, explosion resistance and particle categories all come from it.
    /// </summary>
    public BlockMaterial Material;

    /// <summary>
    /// Register overwrites this with 0.6, so a value assigned before registration does not survive
    /// it.
    /// </summary>
    public float Slipperiness;

    /// <summary>
    /// Indexed by BlockValue.Texture in GetTextureIdFor. It has 16 slots while names has 8, and a
    /// slot stays null until SetTextureId or SetTextureIdForSide first touches it.
    /// </summary>
    private TextureInstance[] textureInstances = new TextureInstance[16];

    /// <summary>
    /// One list of DropEntry per drop event, created lazily by AddItemToDrop. GetDroppedItems
    /// treats an event with no list differently from one with a list.
    /// </summary>
    protected Dictionary<EnumDropEvent, List<Block.DropEntry>> itemsToDrop = new Dictionary<EnumDropEvent, List<Block.DropEntry>>();

    /// <summary>
    /// Shape and Properties are set here because Register reads Shape.LightOpacity and
    /// Properties.Values, so both must be non-null before registration.
    /// </summary>
    public Block()
    {
        Shape = new BlockShapeCube();
        Shape.Init(this);
        Properties = new DynamicProperties();
        Material = BlockMaterial.air;
    }

    public static int DefaultCapacity = 4096;
    /// <summary>
    /// Length of Blocks, LightOpacities and LightShades, and the loop bound of InitializeBlocks and
    /// ResolveAllSiblings; a BlockId at or above it makes Register throw on the array index.
    /// </summary>
    public static int BlockCount = 4500;

    public static bool IsEditorMode = false;

    public static float MaxDamageValue = 62.88f;

    public static float ExplosionRadius = 5f;

    public static float ExplosionForce = 30f;

    public static float ItemDropHeight = 15f;

    /// <summary>
    /// Keys looked up in Properties.Values by Register and ResolveSiblingBlock.
    /// </summary>
    protected static string PropCanPickup = "CanPickup";
    protected static string PropSiblingBlock = "SiblingBlock";
    /// <summary>
    /// One scratch list shared by every Block instance. GetCollisionBoxesIntersecting clears and
    /// refills it on each call, so its contents hold only until the next call.
    /// </summary>
    private static List<BoundingBox> collisionBoxes = new List<BoundingBox>();

    /// <summary>
    /// The block's plain value: its type and nothing else.
    /// </summary>
    public BlockValue defaultBlockValue
    {
        get { return new BlockValue((uint)BlockId); }
    }

    /// <summary>
    /// Requires InitializeBlocks to have run, since it indexes the static arrays without a null
    /// check. The warning fires only when the slot already holds a block other than BlockUnknown,
    /// such as a second registration with the same id. It names the previous block by names[0], and
    /// the new block then replaces it.
    /// </summary>
    public virtual void Register()
    {
        if (Block.Blocks[BlockId] != null && !(Block.Blocks[BlockId] is BlockUnknown))
        {
            Debug.LogWarning("Block " + Block.Blocks[BlockId].names[0] + " is overridden");
        }

        Slipperiness = 0.6f;

        Block.Blocks[BlockId] = this;
        // A block's opacity is the larger of its material opacity and Shape.LightOpacity, so the shape can
        // raise the opacity but never lower it below the material's.
        Block.LightOpacities[BlockId] = System.Math.Max(Material.LightOpacity, Shape.LightOpacity);
        // Without the key, CanPickup keeps its current value. With it, bool.TryParse writes false
        // on any text it cannot parse, so "yes" clears a previously set true.
        if (Properties.Values.ContainsKey(Block.PropCanPickup))
        {
            bool.TryParse(Properties.Values[Block.PropCanPickup], out CanPickup);
        }
    }

    /// <summary>
    /// Without a sibling property SiblingValue is BlockValue.Air; with one, a name that resolves to
    /// BlockValue.Air stops loading with an exception instead of leaving the sibling unset.
    /// </summary>
    public virtual void ResolveSiblingBlock()
    {
        if (Properties.Values.ContainsKey(Block.PropSiblingBlock))
        {
            // The property holds an item name; ItemBase.GetItem resolves it and ToBlockValue turns
            // the result into the block value used as sibling.
            SiblingValue = ItemBase.GetItem(Properties.Values[Block.PropSiblingBlock]).ToBlockValue();
            if (SiblingValue.Equals(BlockValue.Air))
            {
                throw new System.Exception("Block with name '" + Properties.Values[Block.PropSiblingBlock] + "' not found!");
            }
        }
        else
        {
            SiblingValue = BlockValue.Air;
        }
    }

    /// <summary>
    /// Allocates fresh arrays, so any blocks registered before this call are lost. Register must
    /// therefore come after it. Every slot ends up with a BlockUnknown whose BlockId is its own
    /// index, and zero opacity and shade.
    /// </summary>
    public static void InitializeBlocks()
    {
        Block.Blocks = new Block[BlockCount];
        Block.LightOpacities = new int[BlockCount];
        Block.LightShades = new byte[BlockCount];

        for (int i = 0; i < BlockCount; i++)
        {
            if (Block.Blocks[i] == null)
            {
                Block.Blocks[i] = new BlockUnknown();
                Block.Blocks[i].BlockId = i;
                Block.LightOpacities[i] = 0;
                Block.LightShades[i] = 0;
            }
        }
    }

    /// <summary>
    /// Visits every slot, BlockUnknown placeholders included, so InitializeBlocks must have run. An
    /// unresolvable sibling name throws out of the loop, and the slots after it keep their previous
    /// SiblingValue.
    /// </summary>
    public static void ResolveAllSiblings()
    {
        for (int i = 0; i < BlockCount; i++)
        {
            Blocks[i].ResolveSiblingBlock();
        }
    }

    /// <summary>
    /// Afterwards every static method that indexes Blocks, LightOpacities or LightShades throws
    /// until InitializeBlocks runs again.
    /// </summary>
    public static void ClearBlocks()
    {
        Block.Blocks = null;
        Block.LightOpacities = null;
        Block.LightShades = null;
    }

    public virtual BlockFace GetDefaultFace()
    {
        return BlockFace.North;
    }

    /// <summary>
    /// Scales a 0..1 fraction onto the shade range and truncates. With 16 shades, 0.5 gives 15 *
    /// 0.5 = 7.5, stored as 7. The method returns this so setup calls can be chained.
    /// </summary>
    public virtual Block SetLightValue(float _lightValueInPercent)
    {
        Block.LightShades[this.BlockId] = (byte)((Chunk2.NumberOfLightShades - 1) * _lightValueInPercent);
        return this;
    }

    public virtual string GetDescriptionKey()
    {
        return null;
    }

    public virtual bool IsMovementBlocked(Vector3i _blockPos, BlockValue _blockValue, EntityBase _entity)
    {
        if (!HasCollision)
        {
            return false;
        }
        // With a collider, MovementMode 0 lets the Shape decide per position, value and entity;
        // any other mode gives a fixed answer.
        if (MovementMode == 0)
        {
            return Shape.IsMovementBlocked(_blockPos, _blockValue, _entity);
        }
        else
        {
            return MovementMode == 1;
        }
    }

    /// <summary>
    /// Hardness depends only on the material, never on the block value or position.
    /// </summary>
    public virtual float GetHardness()
    {
        return Material.Hardness;
    }

    /// <summary>
    /// Should this block get list-random updates; base behavior can be overwritten in subclasses.
    /// </summary>
    public virtual bool IsRandomTicked()
    {
        return randomTicked;
    }

    /// <summary>
    /// Enabled the random ticks
    /// </summary>
    protected Block SetRandomTicked(bool _b)
    {
        randomTicked = _b;
        return this;
    }

    /// <summary>
    /// The face's texture id indexes uvMapping of the atlas for _meshIndex with no bounds check, so
    /// the id must exist in that atlas. An entry one tile wide and one tile high returns its rect
    /// directly. A larger entry covers blockW by blockH tiles, and one tile of size uv.width by
    /// uv.height is picked from it.
    /// </summary>
    public virtual Rect GetUvRect(int _meshIndex, BlockFace _side, Vector3[] _vertices, BlockValue _blockValue)
    {
        int textureId = GetTextureIdFor(_blockValue, _side);
        UVRectWidthHeight uVRectWidthHeight = BlockDescriptions.descriptionsList[_meshIndex].textureAtlas.uvMapping[textureId];
        if (uVRectWidthHeight.blockW == 1 && uVRectWidthHeight.blockH == 1)
        {
            return uVRectWidthHeight.uv;
        }
        // When UvEnabled is set, the tile comes from UvX and UvY instead of the position, identically
        // for every face. With blockW = 3 and UvX = 7 the column is 7 % 3 = 1, so x moves by one
        // tile width.
        if (_blockValue.UvEnabled)
        {
            switch (_side)
            {
                case BlockFace.North:
                    return new Rect(uVRectWidthHeight.uv.x + (_blockValue.UvX % uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + (_blockValue.UvY % uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

                case BlockFace.South:
                    return new Rect(uVRectWidthHeight.uv.x + (_blockValue.UvX % uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + (_blockValue.UvY % uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

                case BlockFace.West:
                    return new Rect(uVRectWidthHeight.uv.x + (_blockValue.UvX % uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + (_blockValue.UvY % uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

                case BlockFace.East:
                    return new Rect(uVRectWidthHeight.uv.x + (_blockValue.UvX % uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + (_blockValue.UvY % uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

                case BlockFace.Top:
                    return new Rect(uVRectWidthHeight.uv.x + (_blockValue.UvX % uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + (_blockValue.UvY % uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

                case BlockFace.Bottom:
                    return new Rect(uVRectWidthHeight.uv.x + (_blockValue.UvX % uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + (_blockValue.UvY % uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

                default:
                    return new Rect(0f, 0f, 0f, 0f);
            }
        }
        // Without UvEnabled, the tile comes from the world position of the face's first vertex, so
        // neighbouring blocks continue the pattern across a wall or floor. South, East and Top
        // count columns forward: with blockW = 2 and FloorMod(x, 2) returning 1, South shifts x by
        // one tile width. Side faces pick the row from y; Top and Bottom pick it from z.
        float x = _vertices[0].x;
        float y = _vertices[0].y;
        float z = _vertices[0].z;
        switch (_side)
        {
            // North, West and Bottom count columns from the last one (blockW - 1) downwards,
            // mirroring the texture so it reads the same way from outside. With blockW = 4 and
            // GamePaths.FloorMod giving 1, the column is 4 - 1 - 1 = 2.
            case BlockFace.North:
                return new Rect(uVRectWidthHeight.uv.x + uVRectWidthHeight.uv.width * (uVRectWidthHeight.blockW - 1) - GamePaths.FloorMod(x, uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + GamePaths.FloorMod(y, uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

            case BlockFace.South:
                return new Rect(uVRectWidthHeight.uv.x + GamePaths.FloorMod(x, uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + GamePaths.FloorMod(y, uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

            case BlockFace.West:
                return new Rect(uVRectWidthHeight.uv.x + uVRectWidthHeight.uv.width * (uVRectWidthHeight.blockW - 1) - GamePaths.FloorMod(z, uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + GamePaths.FloorMod(y, uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

            case BlockFace.East:
                return new Rect(uVRectWidthHeight.uv.x + GamePaths.FloorMod(z, uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + GamePaths.FloorMod(y, uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

            case BlockFace.Top:
                return new Rect(uVRectWidthHeight.uv.x + GamePaths.FloorMod(x, uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + GamePaths.FloorMod(z, uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

            case BlockFace.Bottom:
                return new Rect(uVRectWidthHeight.uv.x + uVRectWidthHeight.uv.width * (uVRectWidthHeight.blockW - 1) - GamePaths.FloorMod(x, uVRectWidthHeight.blockW) * uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.y + GamePaths.FloorMod(z, uVRectWidthHeight.blockH) * uVRectWidthHeight.uv.height, uVRectWidthHeight.uv.width, uVRectWidthHeight.uv.height);

            // Any face value other than the six named ones falls through to an empty rect.
            default:
                break;
        }
        return new Rect(0f, 0f, 0f, 0f);
    }

    //Collision:
    public virtual void GetCollisionBoxesIntersecting(BlockValue _blockValue, int _x, int _y, int _z, float _distortedAddY, BoundingBox _aabb, List<BoundingBox> _aabbList)
    {
        if (_aabb == null)
        {
            return;
        }
        Block.collisionBoxes.Clear();
        AddCollisionBoxes(_blockValue, _x, _y, _z, _distortedAddY, Block.collisionBoxes);
        foreach (BoundingBox current in Block.collisionBoxes)
        {
            if (_aabb.Intersects(current))
            {
                _aabbList.Add(current);
            }
        }
    }

    //Get Block Collider Box Bounds
    public virtual void AddCollisionBoxes(BlockValue _blockValue, int _x, int _y, int _z, float _distortedAddY, List<BoundingBox> _result)
    {
        BoundingBox[] array = Shape.GetBounds(_blockValue);
        for (int i = 0; i < array.Length; i++)
        {
            _result.Add(BoundingBox.Create(_x + array[i].minX, _y + array[i].minY, _z + array[i].minZ, _x + array[i].maxX, _y + array[i].maxY + _distortedAddY, _z + array[i].maxZ));
        }
    }

    public virtual void UpdateTick(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
    {
    }

    public virtual void RandomDisplayTick(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
    {
    }

    public virtual void OnNeighborChanged(World world, Vector3i _myBlockPos, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue, Vector3i _blockPosThatChanged)
    {
    }

    /// <summary>
    /// Type 0 below counts as free, and so does any block whose material is liquid; any other block
    /// below counts as occupied.
    /// </summary>
    public static bool IsBelowFree(Chunk2 _world, int _x, int _y, int _z)
    {
        int blockID = _world.GetBlock(_x, _y - 1, _z).Type;
        if (blockID == 0)
            return true;  // air
        BlockMaterial material = Block.Blocks[blockID].Material;
        if (material.IsLiquid)
            return true;

        return false;
    }

    public virtual int GetTickRate()
    {
        return 10;
    }

    //Interaction:
    public virtual void OnBlockAddedToChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
    {
    }

    public virtual void OnBlockRemovedFromChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
    {
    }

    /// <summary>
    /// The block keeps its type and changes its value: it leaves the chunk as it was and comes
    /// back as it is.
    /// </summary>
    public virtual void OnBlockValueChanged(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _oldBlockValue, BlockValue _newBlockValue)
    {
        OnBlockRemovedFromChunk(_world, _chunk, _x, _y, _z, _oldBlockValue);
        OnBlockAddedToChunk(_world, _chunk, _x, _y, _z, _newBlockValue);
    }

    /// <summary>
    /// An entity is in the block's cell, walking on or through it: the block may fall.
    /// </summary>
    public virtual void OnEntityWalking(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _entity)
    {
        // CheckFalling calls GetWeight on the entity whenever it runs its physics test, so _entity
        // must be non-null there.
        CheckFalling(_world, _x, _y, _z, _blockValue, _entity);
    }

    /// <summary>
    /// The light the block gives, 0..15.
    /// </summary>
    public virtual byte GetLightValue(BlockValue _blockValue)
    {
        // The shade is per block type: _blockValue is ignored, and the value is whatever
        // SetLightValue stored, 0 by default.
        return Block.LightShades[BlockId];
    }

    /// <summary>
    /// Set: an entity in the block climbs, as on a ladder.
    /// </summary>
    public virtual bool IsElevator()
    {
        return false;
    }

    /// <summary>
    /// What one can do with the block, in the order of the index OnBlockActivated takes.
    /// </summary>
    public virtual BlockActivationCommand[] GetBlockActivationCommands(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _entityFocusing)
    {
        return new BlockActivationCommand[0];
    }

    /// <summary>
    /// The index refers to the array returned by GetBlockActivationCommands. The base block has no
    /// commands and handles none.
    /// </summary>
    public virtual bool OnBlockActivated(int _indexInBlockActivationCommands, Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _player)
    {
        return false;
    }

    /// <summary>
    /// How much an attack on these faces of the block bites: 1 for a block that stands in the
    /// way, 0 for one that does not.
    /// </summary>
    public virtual float CanGrowByAttack(BlockValue _blockValue, BlockFaceFlag _faces)
    {
        // The check is made at Vector3i.zero with a null entity, so the Shape's IsMovementBlocked
        // must cope with both. _faces is not consulted.
        return IsMovementBlocked(Vector3i.zero, _blockValue, null) ? 1f : 0f;
    }

    /// <summary>
    /// Damage accumulates in Damage. Once the running total reaches Constants.cMaxBlockDamage the
    /// block is destroyed and the cap is returned; otherwise the total is stored truncated to a
    /// byte, e.g. Damage 10 plus 2.7 stores 12. Zero or negative damage changes nothing.
    /// </summary>
    public virtual int DamageBlock(Chunk2 _world, Vector3i _blockPos, BlockValue _blockValue, float _damagePoints, int _entityId)
    {
        if (_damagePoints <= 0f)
        {
            return _blockValue.Damage;
        }
        float totalDamage = _blockValue.Damage;
        totalDamage += _damagePoints;
        // On destruction the order matters. OnBlockDestroyedBy sees the block while it is still in
        // place. The cell is then set to air, and light is read from the emptied cell for the
        // particles. Drops come last and are skipped in the editor.
        if (totalDamage >= Constants.cMaxBlockDamage)
        {
            this.OnBlockDestroyedBy(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue, _entityId);
            _world.SetBlockRPC(_blockPos, BlockValue.Air);
            float lightBrightness = _world.GetLightBrightness(_blockPos);
            this.SpawnDestroyParticles(_world.GetGameManager(), _blockValue, _blockPos, lightBrightness, this.GetTextureColor(_blockValue, BlockFace.Top), _entityId);
            if (!_world.IsEditor())
            {
                // Drops come from the block registered for the value's type, which may differ from
                // this instance. Every stack is dropped at the block's transform position with
                // that item's lifetime.
                List<ItemStack> list = Block.Blocks[_blockValue.Type].GetDroppedItems(EnumDropEvent.Destroy, _blockValue, true);
                using (List<ItemStack>.Enumerator enumerator = list.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ItemStack current = enumerator.Current;
                        Vector3 pos = World.blockToTransformPos(_blockPos);
                        _world.GetGameManager().DropEntityItemServer((int)current.itemValue.rawData, current.count, pos, new Vector3(1f, 0f, 1f), ItemBase.itemsList[current.itemValue.type].GetLifetimeOnDrop(), _entityId);
                    }
                }
            }
            return Constants.cMaxBlockDamage;
        }
        // The byte cast drops the fraction on each hit, so a hit below one point on its own stores
        // the old value again; 10 + 0.5 stores 10.
        _blockValue.Damage = (byte)totalDamage;
        _world.SetBlockRPC(_blockPos, _blockValue);
        return _blockValue.Damage;
    }

    //Drops:
    public void AddItemToDrop(EnumDropEvent _eEvent, string _name, int _minCount, int _maxCount, float _prob)
    {
        List<Block.DropEntry> list = itemsToDrop.ContainsKey(_eEvent) ? itemsToDrop[_eEvent] : null;
        if (list == null)
        {
            list = new List<Block.DropEntry>();
            itemsToDrop[_eEvent] = list;
        }
        list.Add(new Block.DropEntry(_name, _minCount, _maxCount, _prob));
    }

    /// <summary>
    /// With no list for the event, the result is either one item of the block itself or empty,
    /// depending on _bGetSameItemIfNoneFound. An event that exists but has an empty list returns
    /// empty even when the flag is set.
    /// </summary>
    public List<ItemStack> GetDroppedItems(EnumDropEvent _eEvent, BlockValue _blockValue, bool _bGetSameItemIfNoneFound)
    {
        List<ItemStack> list = new List<ItemStack>();
        List<Block.DropEntry> list2;
        if (!this.itemsToDrop.TryGetValue(_eEvent, out list2))
        {
            if (_bGetSameItemIfNoneFound)
            {
                ItemValue itemValue = _blockValue.ToItemValue();
                list.Add(new ItemStack(itemValue, 1));
            }
            return list;
        }
        foreach (Block.DropEntry current in list2)
        {
            // The integer Random.Range excludes its upper bound, hence the + 1; min 1 and max 3
            // give 1, 2 or 3. A count of 0 or less skips the entry, so a minimum of 0 gives a
            // chance of dropping nothing.
            int count = UnityEngine.Random.Range(current.minCount, current.maxCount + 1);
            if (count > 0)
            {
                // The name "*" stands for the block's own item. Any other name is looked up, and a
                // lookup giving ItemValue.None is skipped.
                ItemValue itemValue = (!current.name.Equals("*")) ? ItemBase.GetItem(current.name) : _blockValue.ToItemValue();
                // The probability test runs after the count is drawn. With prob 0 the entry never
                // drops, and with prob 0.25 it drops when Random.value falls below 0.25.
                if (!itemValue.Equals(ItemValue.None) && current.prob > UnityEngine.Random.value)
                {
                    list.Add(new ItemStack(itemValue, count));
                }
            }
        }
        return list;
    }

    public virtual float GetExplosionResistance(EntityBase _entity)
    {
        // Resistance is the material's value divided by 5, so a material resistance of 30 gives 6.
        // The entity is not consulted.
        return Material.Resistance / 5f;
    }

    public virtual void OnExploded(Chunk2 _world, int _x, int _y, int _z, int _playerThatStartedExpl)
    {
    }

    /// <summary>
    /// The clicked face is ignored by default and the decision is passed on to CanPlaceBlockAt.
    /// </summary>
    public virtual bool CanPlaceAt(Chunk2 _world, int _x, int _y, int _z, BlockFace _side, BlockValue _blockValue)
    {
        return CanPlaceBlockAt(_world, _x, _y, _z, _blockValue);
    }

    /// <summary>
    /// Placement is allowed when the target cell is type 0, or its current block's material is
    /// ground cover or liquid. The value being placed is not consulted.
    /// </summary>
    public virtual bool CanPlaceBlockAt(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
    {
        int type = _world.GetBlock(_x, _y, _z).Type;
        return type == 0 || ((Blocks[type].Material.IsGroundCover ||
                    Blocks[type].Material.IsLiquid));
    }

    /// <summary>
    /// Turns the block into a falling block when its stability is too low for the weight of the entity and nothing solid is below it
    /// </summary>
    /// <param name="_world"></param>
    /// <param name="_x"></param>
    /// <param name="_y"></param>
    /// <param name="_z"></param>
    /// <param name="_blockValue"></param>
    /// <param name="entity">Entity whose weight is checked against the stability</param>
    public virtual void CheckFalling(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase entity)
    {
        // Only runs where the world is not remote and physics is active. Stability is compared to
        // a tenth of the weight: a weight of 70 gives 7.0, so stability 6 can fall and stability 7
        // cannot. The block falls only when IsBelowFree also holds.
        if (!_world.IsRemote() && GameManager.bPhysicsActive)
        {
            byte stability = _world.GetStability(_x, _y, _z);

            if (stability < entity.GetWeight() / 10.0f)
            {
                if (IsBelowFree(_world, _x, _y, _z))
                {
                    _world.AddFallingBlock(_x, _y, _z, true);
                }
            }
        }
    }

    public virtual BlockValue OnBlockPlaced(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
    {
        return _blockValue;
    }

    public virtual BlockValue OnEntityPlaced(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, LivingEntity _entityAlive)
    {
        return _blockValue;
    }

    public virtual void OnBlockDestroyedBy(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, int _entityId)
    {
    }

    /// <summary>
    /// Creates one item of the block's value. The bag is tried only when the inventory refuses it,
    /// because || stops at the first true. On success the sound plays and the cell becomes air; if
    /// both refuse, the world is left unchanged.
    /// </summary>
    public virtual bool TryPickup(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityPlayer _player)
    {
        if (!CanPickup)
        {
            return false;
        }
        ItemStack itemStack = new ItemStack(_blockValue.ToItemValue(), 1);
        if (_player.inventory.AddItem(itemStack) || _player.bag.AddItem(itemStack))
        {
            GameManager gameManager = _world.GetGameManager();
            gameManager.PlaySoundAtEntity(_player.EntityId, EnumAudioClip.ItemCollected, false);
            _world.SetBlockRPC(new Vector3i(_x, _y, _z), BlockValue.Air);
            return true;
        }
        return false;
    }

    public virtual bool OnBlockActivated(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase entity)
    {
        return false;
    }

    /// <summary>
    /// Whether the player may take the block away.
    /// </summary>
    public virtual bool CanBlockBeRemoved(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _player)
    {
        return true;
    }

    public virtual bool CanBlockStay(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
    {
        return true;
    }

    /// <summary>
    /// Sets a name (internal name, not language key) to a texture index in [0..7]
    /// </summary>
    public Block SetName(string _blockName)
    {
        SetName((byte)0, _blockName);
        return this;
    }

    public Block SetName(byte _metadata, string _blockName)
    {
        // The index is masked with & 7, so metadata 9 writes slot 1. An existing name in that slot
        // is replaced without warning.
        names[_metadata & 7] = _blockName;
        return this;
    }

    public string GetName()
    {
        return names[0];
    }

    /// <summary>
    /// Gets the internal block's name (not the language key) for the given texture index
    /// </summary>
    public virtual string GetVariantName(byte _textureInstance)
    {
        // Uses the same & 7 mask as SetName, so indices 8 and above wrap onto slots 0 to 7.
        return names[_textureInstance & 7];
    }

    // set one texture
    public void SetTextureId(int _instance, int _textureId)
    {
        if (textureInstances[_instance] == null)
            textureInstances[_instance] = new TextureInstance();

        textureInstances[_instance].SetTextureId(_textureId);
    }

    // set individual texture by side
    public void SetTextureIdForSide(int _instance, BlockFace _side, int _textureId)
    {
        if (textureInstances[_instance] == null)
            textureInstances[_instance] = new TextureInstance();

        textureInstances[_instance].SetTextureId(_side, _textureId);
    }

    /// <summary>
    /// BlockValue.Texture picks the slot. A slot that was never set yields texture id 0 rather than
    /// failing.
    /// </summary>
    public virtual int GetTextureIdFor(BlockValue _blockValue, BlockFace _side)
    {
        TextureInstance textureInstance = textureInstances[_blockValue.Texture];
        if (textureInstance != null)
        {
            return textureInstance.GetTextureId(_blockValue, _side);
        }
        return 0;
    }

    /// <summary>
    /// The material comes from the atlas entry of this block's mesh for the face's texture id. It
    /// falls back to the material of the block registered for the value's type when the id lies
    /// past the atlas or the entry has no material.
    /// </summary>
    public BlockMaterial GetMaterialFor(BlockValue _blockValue, BlockFace _side)
    {
        BlockMaterial result = null;
        int _index = GetTextureIdFor(_blockValue, _side);
        if (BlockDescriptions.descriptionsList[Shape.MeshIndex].textureAtlas.uvMapping.Length > _index)
        {
            result = BlockDescriptions.descriptionsList[Shape.MeshIndex].textureAtlas.uvMapping[_index].material;
        }
        if (result == null)
        {
            result = Block.Blocks[_blockValue.Type].Material;
        }
        return result;
    }

    //Get Texture's Category (ground, clay, wood etc...)
    public string GetParticleCategory(BlockValue _blockValue, BlockFace _side)
    {
        BlockMaterial material = GetMaterialFor(_blockValue, _side);
        if (material != null && material.ParticleCategory != null)
        {
            return material.ParticleCategory;
        }
        if (material != null && material.SurfaceCategory != null)
        {
            return material.SurfaceCategory;
        }
        return null;
    }

    /// <summary>
    /// Uses only this block's own Material and ignores the value and its texture; the order is
    /// destroy category, then particle, then surface.
    /// </summary>
    public string GetDestroyParticleCategory(BlockValue _blockValue)
    {
        if (Material.ParticleDestroyCategory != null)
        {
            return Material.ParticleDestroyCategory;
        }
        if (Material.ParticleCategory != null)
        {
            return Material.ParticleCategory;
        }
        if (Material.SurfaceCategory != null)
        {
            return Material.SurfaceCategory;
        }
        return null;
    }

    /// <summary>
    /// Resolves the block by the value's type rather than using this instance, and uses that
    /// block's mesh atlas. It returns gray when the texture id lies past the atlas.
    /// </summary>
    public Color GetTextureColor(BlockValue _blockValue, BlockFace _side)
    {
        Block block = Block.Blocks[_blockValue.Type];
        TextureAtlas textureAtlas = BlockDescriptions.descriptionsList[block.Shape.MeshIndex].textureAtlas;
        int textureId = block.GetTextureIdFor(_blockValue, _side);
        if (textureAtlas.uvMapping.Length > textureId)
        {
            return textureAtlas.uvMapping[textureId].color;
        }
        return Color.gray;
    }

    //Get Textures List
    /// <summary>
    /// Generates an array of textures being used. Maximum of 8 textures.
    /// </summary>
    /// <returns>An array containing the indices of all the textures being used.</returns>
    public virtual byte[] GetVariantIndices()
    {
        int textureInstancesCount = 0;
        foreach (string s in names)
        {
            if (s != null)
                textureInstancesCount++;
        }

        byte[] tarray = new byte[textureInstancesCount];

        textureInstancesCount = 0;
        for (byte i = 0; i < names.Length; i++)
        {
            if (names[i] != null)
                tarray[textureInstancesCount++] = i;
        }

        return tarray;
    }

    /// <summary>
    /// Range-checks before indexing, so an out-of-range index returns false here, while
    /// GetVariantName masks the index instead.
    /// </summary>
    public bool HasVariant(int _texInst)
    {
        return _texInst >= 0 && _texInst < names.Length && names[_texInst] != null;
    }

    protected Block disableStats()
    {
        return this;
    }

    //Not made virtual, to save virtual calls that do nothing
    public void OnEntityCollide(Chunk2 _world, int _x, int _y, int _z, EntityBase _entity, float _f)
    {
    }

    //Some things this block can do
    public static bool IsNotAir(BlockValue _blockValue)
    {
        return !_blockValue.Equals(BlockValue.Air);
    }

    public static bool IsSolidType(int _type)
    {
        return false;
    }

    public static bool IsFlammable(int _type)
    {
        return false;
    }

    public static bool IsTransparent(int _type)
    {
        return false;
    }

    public static void PlayEffect(System.Nullable<int> type, World world, int i, int j, int k, EntityBase entity, Vector3 _vector)
    {
    }

    public virtual bool HasBlockEntity()
    {
        return false;
    }

    public bool HasTag(BlockTags _tag)
    {
        return Tags == _tag;
    }

    /// <summary>
    /// Returns a format string whose {0} the caller fills with the key to press; null means the
    /// block offers no pickup text.
    /// </summary>
    public virtual string GetActivationText(BlockValue _blockValue)
    {
        if (!CanPickup)
        {
            return null;
        }
        return "Press <{0}> to pick up";
    }

    /// <summary>
    /// Spawns only when both a destroy category and a Top-face surface category exist. The effect
    /// name is "blockdestroy_" plus the category. It is placed half a block above the block's
    /// transform position, and a second name is built from the surface category plus "destroy".
    /// </summary>
    public virtual void SpawnDestroyParticles(IGameManager _gameManager, BlockValue _blockValue, Vector3i _blockPos, float _lightValue, Color _color, int _entityIdThatCaused)
    {
        BlockMaterial material = GetMaterialFor(_blockValue, BlockFace.Top);
        string category = GetDestroyParticleCategory(_blockValue);
        if (category != null && material.SurfaceCategory != null)
        {
            _gameManager.SpawnParticleEffect(new ParticleEffect("blockdestroy_" + category, World.blockToTransformPos(_blockPos) + new Vector3( 0f, 0.5f, 0f ), _lightValue, _color, material.SurfaceCategory + "destroy", null, true), false, _entityIdThatCaused);
        }
    }

    /// <summary>
    /// One possible drop for an event. "*" as name means the block's own item. The count is drawn
    /// from minCount to maxCount inclusive, and the entry drops only when prob exceeds
    /// Random.value.
    /// </summary>
    protected struct DropEntry
    {
        public string name;
        public int minCount;
        public int maxCount;
        public float prob;

        public DropEntry(string _name, int _minCount, int _maxCount, float _prob)
        {
            this.name = _name;
            this.minCount = _minCount;
            this.maxCount = _maxCount;
            this.prob = _prob;
        }
    }
}
