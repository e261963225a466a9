using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opening and closing only forward to the NGUI keypad window.
/// </summary>
public class GUIWindowKeypad : GUIWindow
{
    public static string ID = typeof(GUIWindowKeypad).Name;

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
    /// Entries come in pairs: a type at each even index, then its encoded name as a char array.
    /// Instantiate walks the table two at a time, so the type-then-name order must hold.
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
        typeof(BlockPlant), "GjQ3OzMINDk2LA==".ToCharArray(),
        typeof(BlockPlantGrowing), "GjQ3OzMINDk2LB8qNy8xNj8=".ToCharArray(),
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
        // A name that resolves directly to a type is created without consulting the table.
        Type type = Type.GetType(_className);
        if ((object)type != null)
            return Activator.CreateInstance(type);
        object[] objArray = this.getTable();
        // Half the length is the pair count, so an odd trailing entry is never reached.
        for (int index = 0; index < objArray.Length / 2; ++index)
        {
            // Names are decrypted at each comparison, which costs one decryption per pair until a
            // match is found.
            if (_className.Equals(Helpers.DecryptString((char[])objArray[index * 2 + 1])))
            {
                try
                {
                    return Activator.CreateInstance((Type)objArray[index * 2]);
                }
                catch (Exception ex)
                {
                    // A creation failure is rethrown with the decoded name. Only the original
                    // message is carried over, not the inner exception.
                    throw new Exception("Class '" + Helpers.DecryptString((char[])objArray[index * 2 + 1]) + "' not found! Msg: " + ex.Message);
                }
            }
        }
        // When there is neither a direct type nor a table match, the caller gets null rather than
        // an exception.
        return (object)null;
    }
}

public class BlockForge : BlockParticle
{
    public bool firing = false;
    protected int lootList;
    private BlockActivationCommand[] cmds = new BlockActivationCommand[1]
    {
      new BlockActivationCommand("open", "fire", true)
    };

    public override void OnBlockEntityTransformAfterActivated(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
    {
    }

    public override void OnBlockAdded(WorldBase world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        base.OnBlockAdded(world, _chunk, _blockPos, _blockValue);
        // Each forge block gets one TileEntityForge at its chunk-local position, and
        // OnBlockRemoved removes it at that same position.
        TileEntityForge forgeEntity = new TileEntityForge(_chunk);
        forgeEntity.localChunkPos = World.toBlock(_blockPos);
        _chunk.AddTileEntity(forgeEntity);
    }

    public override void OnBlockRemoved(WorldBase world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        base.OnBlockRemoved(world, _chunk, _blockPos, _blockValue);
        _chunk.RemoveTileEntityAt<TileEntityForge>((World)world, World.toBlock(_blockPos));
    }

    public override byte GetLightValue(BlockValue _blockValue)
    {
        return (byte)0;
    }

    public override void OnBlockValueChanged(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, BlockValue _newBlockValue)
    {
        base.OnBlockValueChanged(_world, _clrIdx, _blockPos, _blockValue, _newBlockValue);
        this.checkParticles(_world, _clrIdx, _blockPos, _newBlockValue);
    }

    public override bool OnBlockActivated(WorldBase _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
    {
        // With no tile entity at this position there is nothing to open, so activation reports
        // false.
        TileEntityForge blockEntity = (TileEntityForge)_world.GetTileEntity(_cIdx, _blockPos);
        if (blockEntity == null)
            return false;
        _player.AimingGun = false;
        // Asks the game manager for a server lock on this tile entity on behalf of the player.
        _world.GetGameManager().TELockServer(_cIdx, blockEntity.ToWorldPos(), blockEntity.entityId, _player.EntityId);
        return true;
    }

    protected override void checkParticles(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        bool flag = _world.GetGameManager().HasBlockParticleEffect(_blockPos);
        // Nonzero meta wants particles. The effect is added only when missing and removed only
        // when present, so repeated value changes never stack effects.
        if (((_blockValue.meta != (byte)0)) && !flag)
            this.addParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
        else if ((_blockValue.meta == (byte)0) && flag)
            this.removeParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
    }

    public override string GetActivationText(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
    {
        return "Press <{0}> to use";
    }

    public override bool OnBlockActivated(int _indexInBlockActivationCommands, WorldBase _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
    {
        int num = _indexInBlockActivationCommands;
        // Only command 0 ("open") does anything. Any other index returns false.
        if (num != 0)
        {
        }
        else
            return this.OnBlockActivated(_world, _cIdx, _blockPos, _blockValue, _player);
        return false;
    }

    public override BlockActivationCommand[] GetBlockActivationCommands(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
    {
        return this.cmds;
    }
}

public class BlockGore : BlockUpgradeRated
{
    public override bool IsMovementBlocked(IBlockAccess _world, Vector3i _blockPos, BlockValue _blockValue, BlockFaceFlag _sides)
    {
        return false;
    }
}

public class BlockHay : Block
{
    public override void GetCollisionAABB(BlockValue _blockValue, int _x, int _y, int _z, float _distortedY, List<Bounds> _result)
    {
        // The box sits on the bottom face but is inset by 1/16 on the sides and top. At x=10 it
        // spans 10.0625 to 10.9375.
        float inset = 0.0625f;
        _result.Add(BoundsUtils.BoundsForMinMax(_x + inset, _y, _z + inset, _x + 1 - inset, _y + 1 - inset, _z + 1 - inset));
    }

    public override IList<Bounds> GetClipBoundsList(BlockValue _blockValue, Vector3 _blockPos)
    {
        // The shared static list is cleared and then returned, so callers must use the result
        // before the next call refills it.
        Block.staticList_IntersectRayWithBlockList.Clear();
        this.GetCollisionAABB(_blockValue, (int)_blockPos.x, (int)_blockPos.y, (int)_blockPos.z, 0.0f, Block.staticList_IntersectRayWithBlockList);
        return Block.staticList_IntersectRayWithBlockList;
    }

    public override bool OnEntityCollidedWithBlockImpl(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, Entity _e)
    {
        // Each collision takes 5 off the fall distance, floored at zero. For example, 12 becomes 7
        // and 3 becomes 0.
        _e.fallDistance = Mathf.Max(_e.fallDistance - 5f, 0.0f);
        return true;
    }
}

public class BlockJumpPad : Block
{
    public override void OnEntityWalking(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue, Entity entity)
    {
        // Upward speed is set outright rather than added, so every step on the pad gives the same
        // 3.
        entity.motion.y = 3f;
    }

    public override BlockFace GetFacePriority()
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
    private BlockEntityData blockEntityData;
    private Vector3 localPos;
    private BlockActivationCommand[] cmds = new BlockActivationCommand[1]
    {
      new BlockActivationCommand("light", "fire", true)
    };

    public override byte GetLightValue(BlockValue _blockValue)
    {
        // Bit value 2 of meta is the on/off switch. With it clear the block gives no light.
        return (_blockValue.meta & 2) == 0 ? (byte)0 : base.GetLightValue(_blockValue);
    }

    public override string GetActivationText(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
    {
        return _world.IsEditor() ? ((_blockValue.meta & 2) == 0 ? "Switch light on" : "Switch light off") : (string)null;
    }

    public override bool OnBlockActivated(WorldBase _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
    {
        // Switching lights works only in the editor. Elsewhere activation does nothing and no
        // commands are offered.
        if (!_world.IsEditor())
            return false;
        ChunkCluster chunkCluster = _world.ChunkClusters[_cIdx];
        if (chunkCluster == null)
            return false;
        IChunk chunk = chunkCluster.GetChunkSync(World.toChunkXZ(_blockPos.x), World.toChunkY(_blockPos.y), World.toChunkXZ(_blockPos.z));
        if (chunk == null)
            return false;
        BlockEntityData blockEntity = chunk.GetBlockEntity(_blockPos);
        if ((blockEntity == null) || !blockEntity.bHasTransform)
            return false;
        // Flips bit value 2: num is 1 when the bit was clear and 0 when it was set, and 253 clears
        // just that bit before num is put back. For example, meta 6 becomes 4 and meta 4 becomes
        // 6.
        byte num = (byte)(1 - (((int)_blockValue.meta & 2) >> 1));
        _blockValue.meta = (byte)((uint)_blockValue.meta & 253U);
        _blockValue.meta = (byte)((uint)_blockValue.meta | (uint)((int)num << 1));
        // The light component is switched locally before SetBlockRPC sends the new meta to the
        // world.
        blockEntity.transform.Find("Light").GetComponent<LightLOD>().SwitchOnOff((_blockValue.meta & 2) != 0);
        _world.SetBlockRPC(_cIdx, _blockPos, _blockValue);
        return true;
    }

    public override BlockActivationCommand[] GetBlockActivationCommands(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
    {
        return !_world.IsEditor() ? new BlockActivationCommand[0] : this.cmds;
    }
}

public abstract class BlockLiquid : Block
{
    protected BlockLiquid()
    {
        this.isAllSidedFaces = true;
    }

    public override bool ShouldSideBeRendered(IBlockAccess _world, Vector3i _blockPos, BlockValue _blockValue, BlockFace crossingFace)
    {
        return false;
    }

    public int GetLiquidHeight(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue)
    {
        // Meta counts as liquid height only when the block's type shares this material. Otherwise
        // the result is -1.
        return (object)Block.list[(int)_blockValue.type].blockMaterial != (object)this.blockMaterial ? -1 : (int)_blockValue.meta;
    }

    public override ulong GetTickRate()
    {
        // Flowing liquids get a tick rate of 40, and non-flowing ones get 0.
        return this.blockMaterial.isFlowing ? 40UL : 0UL;
    }
}
