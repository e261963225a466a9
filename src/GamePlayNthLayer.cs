/*
 * Block behaviours and a lookup that builds block objects from class names.
 * ClassFactory.Instantiate first tries to resolve a name as a loaded type and otherwise scans the
 * type/name pairs supplied by a subclass such as BlockClassFactory. The block classes override
 * Block hooks that the world calls. Placing or removing a forge adds or drops a TileEntityForge at
 * the same chunk-local position. Forge and light activation go through command arrays and
 * index-based dispatch, while hay, jump pads, gore and ladders change collision or entity motion.
 * A keypad window just opens and closes its NGUI counterpart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindowKeypad : GUIWindow
{
    /// <summary>
    /// Holds the class name, which is passed to the base constructor as the window's identifier.
    /// </summary>
    public static string ID = typeof(GUIWindowKeypad).Name;

    /// <summary>
    /// _gm is not used; the base receives ID, two zeros and false.
    /// </summary>
    public GUIWindowKeypad(GameManager _gm)
      : base(ID, 0, 0, false)
    {
    }

    public override void OnOpen()
    {
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.Keypad);
    }

    public override void OnClose()
    {
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.Keypad);
    }
}

public class BlockClassFactory : ClassFactory
{
    /// <summary>
    /// Flat array of alternating entries: even slots hold the Type to create, odd slots an
    /// encrypted char array that Helpers.DecryptString turns into the name Instantiate matches
    /// against. BlockGrowing appears twice, so two names lead to the same type.
    /// </summary>
    private static object[] table = new object[]
    {
        typeof(BlockBarbed), "GjQ3OzMaOSo6PTw=".ToCharArray(),
        typeof(BlockBackpack), "GjQ3OzMaOTszKDk7Mw==".ToCharArray(),
        typeof(BlockCropsGrown), "GjQ3OzMbKjcoKx8qNy82".ToCharArray(),
        typeof(BlockDamage), "GjQ3OzMcOTU5Pz0=".ToCharArray(),
        typeof(BlockDeadgrass), "GjQ3OzMcPTk8Pyo5Kys=".ToCharArray(),
        typeof(BlockDoor), "GjQ3OzMcNzcq".ToCharArray(),
        typeof(BlockDoorSecure), "GjQ3OzMcNzcqCz07LSo9".ToCharArray(),
        typeof(BlockForge), "GjQ3OzMeNyo/PQ==".ToCharArray(),
        typeof(BlockGore), "GjQ3OzMfNyo9".ToCharArray(),
        typeof(BlockHay), "GjQ3OzMQOSE=".ToCharArray(),
        typeof(BlockJumpPad), "GjQ3OzMSLTUoCDk8".ToCharArray(),
        typeof(BlockLadder), "GjQ3OzMUOTw8PSo=".ToCharArray(),
        typeof(BlockLight), "GjQ3OzMUMT8wLA==".ToCharArray(),
        typeof(BlockLiquid), "GjQ3OzMUMSktMTw=".ToCharArray(),
        typeof(BlockLiquidMoving), "GjQ3OzMUMSktMTwVNy4xNj8=".ToCharArray(),
        typeof(BlockLiquidMovingBucket), "GjQ3OzMUMSktMTwVNy4xNj8aLTszPSw=".ToCharArray(),
        typeof(BlockLiquidStatic), "GjQ3OzMUMSktMTwLLDksMTs=".ToCharArray(),
        typeof(BlockLoot), "GjQ3OzMUNzcs".ToCharArray(),
        typeof(BlockMine), "GjQ3OzMVMTY9".ToCharArray(),
        typeof(BlockMusic), "GjQ3OzMVLSsxOw==".ToCharArray(),
        typeof(BlockGrowing), "GjQ3OzMINDk2LA==".ToCharArray(),
        typeof(BlockGrowing), "GjQ3OzMINDk2LB8qNy8xNj8=".ToCharArray(),
        typeof(BlockSiblingRemove), "GjQ3OzMLMTo0MTY/Cj01Ny49".ToCharArray(),
        typeof(BlockSleepingBag), "GjQ3OzMLND09KDE2Pxo5Pw==".ToCharArray(),
        typeof(BlockParticle), "GjQ3OzMIOSosMTs0PQ==".ToCharArray(),
        typeof(BlockSpikes), "GjQ3OzMLKDEzPSs=".ToCharArray(),
        typeof(BlockTallgrass), "GjQ3OzMMOTQ0Pyo5Kys=".ToCharArray(),
        typeof(BlockTNT), "GjQ3OzMMFgw=".ToCharArray(),
        typeof(BlockTorch), "GjQ3OzMMNyo7MA==".ToCharArray(),
        typeof(BlockTrunk), "GjQ3OzMMKi02Mw==".ToCharArray(),
        typeof(BlockCampfire), "GjQ3OzMbOTUoPjEqPQ==".ToCharArray(),
        typeof(BlockModelTree), "GjQ3OzMVNzw9NAwqPT0=".ToCharArray(),
        typeof(BlockSecureLoot), "GjQ3OzMLPTstKj0UNzcs".ToCharArray(),
        typeof(BlockCactus), "GjQ3OzMbOTssLSs=".ToCharArray(),
        typeof(BlockSign), "GjQ3OzMLMT82".ToCharArray(),
        typeof(BlockUpgradeRated), "GjQ3OzMNKD8qOTw9CjksPTw=".ToCharArray()
    };

    public BlockClassFactory()
    {
    }

    protected override object[] getTable()
    {
        return table;
    }
}

public abstract class ClassFactory
{
    protected abstract object[] getTable();

    protected ClassFactory()
    {
    }

    public object Instantiate(string _className)
    {
        // A name that resolves to a loaded type wins over the table, so the table is only
        // consulted when Type.GetType returns null.
        Type type = Type.GetType(_className);
        if (type != null)
            return Activator.CreateInstance(type);
        object[] objArray = this.getTable();
        // Walks the pairs: for index 3 the type sits in slot 6 and its name in slot 7; halving the
        // length skips any unpaired trailing entry.
        for (int index = 0; index < objArray.Length / 2; ++index)
        {
            // Names are decrypted on each comparison, and the first matching pair returns.
            if (_className.Equals(Helpers.DecryptString((char[])objArray[index * 2 + 1])))
            {
                try
                {
                    return Activator.CreateInstance((Type)objArray[index * 2]);
                }
                catch (Exception ex)
                {
                    // A creation failure is rethrown with the decrypted name and the original
                    // message, without the original exception attached as inner.
                    throw new Exception("Class '" + Helpers.DecryptString((char[])objArray[index * 2 + 1]) + "' not found! Msg: " + ex.Message);
                }
            }
        }
        // An unknown name returns null rather than throwing, so callers must check the result.
        return null;
    }
}

public class BlockForge : BlockParticle
{
    public bool firing = false;
    protected int lootList;
    /// <summary>
    /// One command at index 0, which the indexed OnBlockActivated maps to opening the forge.
    /// </summary>
    private BlockActivationCommand[] cmds = new BlockActivationCommand[1]
    {
      new BlockActivationCommand("open", "fire", true)
    };

    public override void OnBlockAddedToChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
    {
        base.OnBlockAddedToChunk(world, _chunk, _x, _y, _z, _blockValue);
        TileEntityForge forgeEntity = new TileEntityForge(_chunk);
        // The tile entity is keyed by chunk-local coordinates: x and z pass through
        // World.toBlockXZ and y is kept. Removal builds the key the same way so it finds the same
        // entity.
        forgeEntity.localChunkPos = new Vector3i(World.toBlockXZ(_x), _y, World.toBlockXZ(_z));
        _chunk.AddTileEntity(forgeEntity);
    }

    public override void OnBlockRemovedFromChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
    {
        base.OnBlockRemovedFromChunk(world, _chunk, _x, _y, _z, _blockValue);
        _chunk.RemoveTileEntityAt<TileEntityForge>((World)world, new Vector3i(World.toBlockXZ(_x), _y, World.toBlockXZ(_z)));
    }

    public override byte GetLightValue(BlockValue _blockValue)
    {
        // Always 0, whatever the meta.
        return 0;
    }

    public override void OnBlockValueChanged(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue, BlockValue _newBlockValue)
    {
        base.OnBlockValueChanged(_world, _chunk, _x, _y, _z, _blockValue, _newBlockValue);
        // Particles are checked against the new value, so they follow the state after the change.
        this.checkParticles(_world, new Vector3i(_x, _y, _z), _newBlockValue);
    }

    public override bool OnBlockActivated(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _player)
    {
        TileEntityForge blockEntity = (TileEntityForge)((World)_world).GetTileEntity(new Vector3i(_x, _y, _z));
        // Without a forge tile entity at the position nothing is locked and activation reports
        // false.
        if (blockEntity == null)
            return false;
        if (_player is EntityPlayer)
            ((EntityPlayer)_player).AimingGun = false;
        // Asks the game manager to lock this tile entity for the player's entity id; true is
        // returned without waiting for the lock result.
        _world.GetGameManager().TELockServer(blockEntity.ToWorldPos(), blockEntity.entityId, _player.EntityId);
        return true;
    }

    protected override void checkParticles(Chunk2 _world, Vector3i _blockPos, BlockValue _blockValue)
    {
        bool bHasEffect = _world.GetGameManager().HasBlockParticleEffect(_blockPos);
        // Nonzero meta wants particles. They are only added when missing and only removed when
        // present, so repeated calls with the same meta change nothing.
        if (((_blockValue.Meta != 0)) && !bHasEffect)
            this.addParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
        else if ((_blockValue.Meta == 0) && bHasEffect)
            this.removeParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
    }

    public override string GetActivationText(BlockValue _blockValue)
    {
        // The {0} placeholder is left for the caller to fill.
        return "Press <{0}> to use";
    }

    public override bool OnBlockActivated(int _indexInBlockActivationCommands, Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _player)
    {
        // Only index 0 activates; any other index returns false.
        if (_indexInBlockActivationCommands != 0)
        {
        }
        else
            return this.OnBlockActivated(_world, _x, _y, _z, _blockValue, _player);
        return false;
    }

    public override BlockActivationCommand[] GetBlockActivationCommands(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _entityFocusing)
    {
        return this.cmds;
    }
}

public class BlockGore : BlockUpgradeRated
{
    public override bool IsMovementBlocked(Vector3i _blockPos, BlockValue _blockValue, EntityBase _entity)
    {
        return false;
    }
}

public class BlockHay : Block
{
    public override void AddCollisionBoxes(BlockValue _blockValue, int _x, int _y, int _z, float _distortedY, List<BoundingBox> _result)
    {
        // The box is inset on the four sides and the top but sits flush at the bottom. For a block
        // at (3,5,7) it spans (3.0625,5,7.0625) to (3.9375,5.9375,7.9375).
        float inset = 0.0625f;
        _result.Add(BoundingBox.Create(_x + inset, _y, _z + inset, _x + 1 - inset, _y + 1 - inset, _z + 1 - inset));
    }

    public override void OnEntityWalking(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _e)
    {
        // Each walking call lowers fall distance by 5 and clamps at zero, so 12 becomes 7 and 3
        // becomes 0.
        _e.FallDistance = Mathf.Max(_e.FallDistance - 5f, 0.0f);
    }
}

public class BlockJumpPad : Block
{
    public override void OnEntityWalking(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase entity)
    {
        // Vertical motion is set, not added, so each walking call gives the same launch speed.
        entity.MotionY = 3f;
    }

    public override BlockFace GetDefaultFace()
    {
        return BlockFace.Top;
    }
}

public class BlockLadder : Block
{
    public override bool IsElevator()
    {
        return true;
    }
}

public class BlockLight : Block
{
    private BlockActivationCommand[] cmds = new BlockActivationCommand[1]
    {
      new BlockActivationCommand("light", "fire", true)
    };

    public override byte GetLightValue(BlockValue _blockValue)
    {
        // Bit value 2 of Meta is the on switch. Meta 6 has it set and returns the base light
        // value, while meta 4 has it clear and returns 0.
        return (_blockValue.Meta & 2) == 0 ? (byte)0 : base.GetLightValue(_blockValue);
    }

    public override string GetActivationText(BlockValue _blockValue)
    {
        // Outside editor mode no activation text is shown.
        return Block.IsEditorMode ? ((_blockValue.Meta & 2) == 0 ? "Switch light on" : "Switch light off") : null;
    }

    public override bool OnBlockActivated(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _player)
    {
        // Toggling only happens in the editor; in play activation returns false.
        if (!_world.IsEditor())
            return false;
        // Flips bit value 2: switchOn is 1 when the bit was clear and 0 when it was set, and 253
        // clears just that bit before switchOn is put back. For example, meta 6 becomes 4 and meta 4
        // becomes 6.
        byte switchOn = (byte)(1 - ((_blockValue.Meta & 2) >> 1));
        _blockValue.Meta = (byte)(_blockValue.Meta & 253);
        _blockValue.Meta = (byte)(_blockValue.Meta | (switchOn << 1));
        // Writes the toggled value back to the block position through SetBlockRPC.
        _world.SetBlockRPC(new Vector3i(_x, _y, _z), _blockValue);
        return true;
    }

    public override BlockActivationCommand[] GetBlockActivationCommands(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _entityFocusing)
    {
        // Outside the editor an empty array is returned, so no command is offered.
        return !_world.IsEditor() ? new BlockActivationCommand[0] : this.cmds;
    }
}

public abstract class BlockLiquid : Block
{
    protected BlockLiquid()
    {
    }

    /// <summary>
    /// The liquid's own block type.
    /// </summary>
    protected int liquidID
    {
        get { return BlockId; }
    }

    public int GetLiquidHeight(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
    {
        // The block at this value's type must share this liquid's material, otherwise -1. For a
        // matching block with meta 5 the height is 5.
        return Block.Blocks[_blockValue.Type].Material != this.Material ? -1 : _blockValue.Meta;
    }

    public override int GetTickRate()
    {
        // Liquids get a tick rate of 40, other materials 0.
        return this.Material.IsLiquid ? 40 : 0;
    }
}
