using UnityEngine;

/// <summary>
/// A tree covers its base block plus upwardsCount blocks stacked above it. Meta bit 0 marks those
/// upper filler blocks, and only the base keeps it clear.
/// </summary>
public class BlockModelTree : BlockPlantGrowing
{
  private int upwardsCount;
  private string particleOnDeath; // drawn Particle when destroyed

  public BlockModelTree()
  {
    this.fertileLevel = 1;
  }

  public override void Init()
  {
    base.Init();
    // Any other shape is rejected at load time, so a bad block config fails early.
    if (!(this.shape is BlockShapeModelEntity))
      throw new System.Exception("Block id " + (object) this.blockID + " needs the shape BlockShapeModelEntity");
    // When UpwardsCount is absent it stays 0 and no filler blocks are written. A non-numeric value
    // makes int.Parse throw.
    if (this.Properties.Values.ContainsKey("UpwardsCount"))
      upwardsCount = int.Parse(this.Properties.Values["UpwardsCount"].ToString());
    if (this.Properties.Values.ContainsKey("ParticleOnDeath"))
      particleOnDeath = this.Properties.Values["ParticleOnDeath"].ToString();
    this.tickFunction = true;
    this.tickIfLoaded = true;
    this.updateHeightOnTouchingChunkLayerChange = false;
    this.isFallingAfterHit = false;
  }

  public override bool UpdateTick(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, bool _bRandomTick, ulong _ticksIfLoaded, System.Random _rnd)
  {
    // Filler blocks never tick; only the base grows.
    if ((_blockValue.meta & 1) == 0)
      return base.UpdateTick(_world, _clrIdx, _blockPos, _blockValue, _bRandomTick, _ticksIfLoaded, _rnd);
    return false;
  }

  public override void OnNeighborBlockChange(WorldBase _world, int _clrIdx, Vector3i _myBlockPos, BlockValue _myBlockValue, Vector3i _blockPosThatChanged, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue)
  {
    if ((_myBlockValue.meta >> 0 & 1) != 0)
      return;
    else base.OnNeighborBlockChange(_world, _clrIdx, _myBlockPos, _myBlockValue, _blockPosThatChanged, _newNeighborBlockValue, _oldNeighborBlockValue);
  }

  public override void OnBlockValueChanged(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _oldBlockValue, BlockValue _newBlockValue)
  {
    if ((_newBlockValue.meta & 1) != 0)
      return;
    else base.OnBlockValueChanged(_world, _clrIdx, _blockPos, _oldBlockValue, _newBlockValue);
  }

  public override bool CanPlantStay(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
  {
    // Random-growing trees, and every tree on a remote client, always count as able to stay.
    if (!this.isPlantGrowingRandom && !_world.IsRemote())
      return base.CanPlantStay(_world, _clrIdx, _blockPos, _blockValue);
    return true;
  }

  public override bool CanPlaceBlockAt(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
  {
    // Scans a 7x7 square on the same layer, including the target cell itself. Any tree within 3
    // blocks on x or z blocks placement.
    for (int index1 = _blockPos.x - 3; index1 <= _blockPos.x + 3; ++index1)
    {
      for (int index2 = _blockPos.z - 3; index2 <= _blockPos.z + 3; ++index2)
      {
        if (Block.list[(int) _world.GetBlock(_clrIdx, new Vector3i(index1, _blockPos.y, index2)).type] is BlockModelTree)
          return false;
      }
    }
    return true;
  }

  public override void OnBlockAdded(WorldBase world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
  {
    // Filler copies land here too; returning stops them from stacking more fillers.
    if ((_blockValue.meta >> 0 & 1) != 0)
      return;
    base.OnBlockAdded(world, _chunk, _blockPos, _blockValue);
    _blockValue.meta |= (byte) 1;
    // Base at y=10 with upwardsCount 3 writes fillers at y 11 to 13. toBlockXZ turns world x and z
    // into coordinates inside the chunk.
    for (int worldY = _blockPos.y + 1; worldY < _blockPos.y + this.upwardsCount + 1; ++worldY)
      _chunk.SetBlockRaw(World.toBlockXZ(_blockPos.x), worldY, World.toBlockXZ(_blockPos.z), _blockValue);
  }

  public override void OnBlockRemoved(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
  {
    // Plain removal passes false, so only explosions drop items and play the effect here.
    this.removeBlocks(_world, _chunk, _blockPos, _blockValue, -1, false);
  }

  public override void OnBlockLoaded(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
  {
    if ((_blockValue.meta >> 0 & 1) != 0)
      return;
    base.OnBlockLoaded(_world, _clrIdx, _blockPos, _blockValue);
  }
  
  private void removeBlocks(WorldBase world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue, int _entityId, bool _bUpdateNeighbors)
  {
    if (_chunk == null)
      _chunk = (Chunk) world.GetChunkFromWorldPos(_blockPos);
    if (_chunk == null)
      return;
    if (_bUpdateNeighbors)
    {
      Vector3i vector3i = _blockPos;
      this.dropItems(world, vector3i, _blockValue, _entityId);
      float lightBrightness = world.GetLightBrightness(vector3i);
      this.spawnDestroyParticleEffect(world, _blockValue, vector3i, lightBrightness, Block.GetColorForSide(_blockValue, BlockFace.Top), _entityId);
    }
    // The base clears its own filler column.
    if ((_blockValue.meta >> 0 & 1) == 0)
    {
      this.shape.OnBlockRemoved(world, _chunk, _blockPos, _blockValue);
      for (int worldY = _blockPos.y + 1; worldY < _blockPos.y + this.upwardsCount + 1; ++worldY)
        _chunk.SetBlockRaw(World.toBlockXZ(_blockPos.x), worldY, World.toBlockXZ(_blockPos.z), BlockValue.Empty);
    }
    else
    {
      if (world.IsRemote())
        return;
      // A filler walks down at most upwardsCount blocks, stopping at another block type, and
      // empties the first base it finds. Only the server does this.
      for (int index = _blockPos.y - 1; index >= _blockPos.y - this.upwardsCount && _blockPos.y >= 1; --index)
      {
        BlockValue block = world.GetBlock(_blockPos.x, index, _blockPos.z);
        if ((int) block.type != (int) _blockValue.type)
          break;
        if ((block.meta >> 0 & 1) == 0)
        {
          world.SetBlockRPC(new Vector3i(_blockPos.x, index, _blockPos.z), BlockValue.Empty);
          break;
        }
      }
    }
  }
  
  private void dropItems(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue, int _entityId)
  {
    Block.list[(int) _blockValue.type].dropCardsOnDestroy(_world, _blockValue, EnumDropEvent.Destroy, 1f, World.blockToTransformPos(_blockPos), new Vector3(0.5f, 0.0f, 0.5f), 0.0f, _entityId, true);
  }

  public override void OnBlockDestroyedByExplosion(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _playerThatStartedExpl)
  {
    this.removeBlocks(_world, (Chunk) null, _blockPos, _blockValue, _playerThatStartedExpl, true);
  }

  public override void OnBlockDestroyed(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue)
  {
    float lightBrightness = _world.GetLightBrightness(_blockPos);
    this.spawnDestroyParticleEffect(_world, _blockValue, _blockPos, lightBrightness, Block.GetColorForSide(_blockValue, BlockFace.Top), -1);
    this.dropItems(_world, _blockPos, _blockValue, -1);
  }

  public override void spawnDestroyParticleEffect(WorldBase _world, BlockValue _blockValue, Vector3i _blockPos, float _lightValue, Color _color, int _entityIdThatCaused)
  {
    if (this.particleOnDeath == null)
      base.spawnDestroyParticleEffect(_world, _blockValue, _blockPos, _lightValue, _color, _entityIdThatCaused);
    else
    {
      // The break sound is sent to every client. The particle spawns half a block above the base.
      _world.GetGameManager().GetRPCNetworkView().RPC("RPC_PlaySoundAtPosition", RPCMode.All, (object) _blockPos.ToVector3(), (object) "trunkbreaks", (object) 0, (object) 100);
      _world.GetGameManager().SpawnParticleEffectServer(new ParticleEffect(particleOnDeath, World.blockToTransformPos(_blockPos) + new Vector3(0.0f, 0.5f, 0.0f), _lightValue, _color, this.blockMaterial.surfaceCategory + "destroy", (Transform) null, true), _entityIdThatCaused);
    }
  }

  public override bool ShowModelOnFall()
  {
    return false;
  }

  public override BlockValue OnBlockPlaced(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea, System.Random _rnd)
  {
    // Next(7) gives rotations 0 to 6.
    _blockValue.rotation = (byte) _rnd.Next(7);
    return _blockValue;
  }

  public override BlockValue OnBlockGenerated(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, System.Random _rnd)
  {
    _blockValue.rotation = (byte) _rnd.Next(7);
    return _blockValue;
  }
}
