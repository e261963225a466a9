/*
 * A tree block that fills several vertical cells. The base block keeps Meta bit 0 clear; when it
 * enters a chunk it writes copies of itself with that bit set into the upwardsCount cells above
 * it. These filler copies skip ticking, neighbour changes and value-change handling. Removing the
 * base clears the fillers above it, and removing a filler on the non-remote side turns the base
 * below it into Air. Explosions and destruction also drop the block's items and spawn particles,
 * using the named particle effect when one is configured.
 */
using UnityEngine;

public class BlockModelTree : BlockGrowing
{
  /// <summary>
  /// Number of filler cells above the base, read from the UpwardsCount property. It stays 0 when
  /// the property is absent, and then no fillers are written or cleared.
  /// </summary>
  private int upwardsCount;
  private string particleOnDeath; // drawn Particle when destroyed

  public BlockModelTree()
  {
  }

  public override void Register()
  {
    base.Register();
    // Registration fails with an exception for any shape other than BlockShapeModelEntity.
    if (!(this.Shape is BlockShapeModelEntity))
      throw new System.Exception("Block id " + this.BlockId + " needs the shape BlockShapeModelEntity");
    if (this.Properties.Values.ContainsKey("UpwardsCount"))
      upwardsCount = int.Parse(this.Properties.Values["UpwardsCount"].ToString());
    if (this.Properties.Values.ContainsKey("ParticleOnDeath"))
      particleOnDeath = this.Properties.Values["ParticleOnDeath"].ToString();
  }

  public override void UpdateTick(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
  {
    // Bit 0 of Meta marks a filler copy, so only the base block runs the growing tick.
    if ((_blockValue.Meta & 1) == 0)
      base.UpdateTick(_world, _x, _y, _z, _blockValue);
  }

  public override void OnNeighborChanged(World _world, Vector3i _myBlockPos, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue, Vector3i _blockPosThatChanged)
  {
    // The flag is read from the block stored in the world rather than from a passed value, and a
    // filler ignores neighbour changes.
    if ((_world.GetBlock(_myBlockPos).Meta >> 0 & 1) != 0)
      return;
    else base.OnNeighborChanged(_world, _myBlockPos, _newNeighborBlockValue, _oldNeighborBlockValue, _blockPosThatChanged);
  }

  public override void OnBlockValueChanged(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _oldBlockValue, BlockValue _newBlockValue)
  {
    // The check uses the new value, so a block that becomes a filler skips the base handling.
    if ((_newBlockValue.Meta & 1) != 0)
      return;
    else base.OnBlockValueChanged(_world, _chunk, _x, _y, _z, _oldBlockValue, _newBlockValue);
  }

  public override bool CanBlockStay(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
  {
    // Every tree on a remote client always counts as able to stay.
    if (!_world.IsRemote())
      return base.CanBlockStay(_world, _x, _y, _z, _blockValue);
    return true;
  }

  public override bool CanPlaceBlockAt(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
  {
    // Scans a 7x7 square at the same height (x and z from -3 to +3, including the target cell).
    // Any tree block there, base or filler, refuses the placement.
    for (int index1 = _x - 3; index1 <= _x + 3; ++index1)
    {
      for (int index2 = _z - 3; index2 <= _z + 3; ++index2)
      {
        if (Block.Blocks[_world.GetBlock(index1, _y, index2).Type] is BlockModelTree)
          return false;
      }
    }
    return true;
  }

  public override void OnBlockAddedToChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
  {
    Vector3i _blockPos = new Vector3i(_x, _y, _z);
    // A filler copy entering a chunk returns here, so it never writes copies of its own.
    if ((_blockValue.Meta >> 0 & 1) != 0)
      return;
    base.OnBlockAddedToChunk(world, _chunk, _x, _y, _z, _blockValue);
    // With upwardsCount 2 and the base at y 10, cells 11 and 12 receive the flagged copy. X and z
    // are converted to chunk-local coordinates, while y is used unchanged.
    _blockValue.Meta |= (byte) 1;
    for (int worldY = _blockPos.y + 1; worldY < _blockPos.y + this.upwardsCount + 1; ++worldY)
      _chunk.SetBlock(World.toBlockXZ(_blockPos.x), worldY, World.toBlockXZ(_blockPos.z), _blockValue);
  }

  public override void OnBlockRemovedFromChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
  {
    // Passing false means chunk removal does only the base/filler cleanup, with no drops or
    // particles.
    this.removeBlocks(_world, _chunk, new Vector3i(_x, _y, _z), _blockValue, -1, false);
  }

  private void removeBlocks(Chunk2 world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue, int _entityId, bool _bUpdateNeighbors)
  {
    // When the caller has no chunk it is looked up from the position; if none is found, nothing is
    // removed.
    if (_chunk == null)
      _chunk = world.GetChunkFromWorldPos(_blockPos);
    if (_chunk == null)
      return;
    // This flag gates only the drops and particles, not the cleanup below.
    if (_bUpdateNeighbors)
    {
      this.dropItems(world, _blockPos, _blockValue, _entityId);
      float lightBrightness = world.GetLightBrightness(_blockPos);
      this.SpawnDestroyParticles(world.GetGameManager(), _blockValue, _blockPos, lightBrightness, this.GetTextureColor(_blockValue, BlockFace.Top), _entityId);
    }
    if ((_blockValue.Meta >> 0 & 1) == 0)
    {
      // Removing the base clears its fillers directly in the chunk.
      for (int worldY = _blockPos.y + 1; worldY < _blockPos.y + this.upwardsCount + 1; ++worldY)
        _chunk.SetBlock(World.toBlockXZ(_blockPos.x), worldY, World.toBlockXZ(_blockPos.z), BlockValue.Air);
    }
    else
    {
      // Removing a filler walks down at most upwardsCount cells, never below y 0, and stops at the
      // first block of another type. The first same-type block with bit 0 clear is the base and
      // becomes Air through SetBlockRPC. For example, with count 2 and the base at 10, removing 12
      // checks 11 (a filler, so it continues) and then 10, which is cleared.
      if (world.IsRemote())
        return;
      for (int index = _blockPos.y - 1; index >= _blockPos.y - this.upwardsCount && index >= 0; --index)
      {
        BlockValue block = world.GetBlock(_blockPos.x, index, _blockPos.z);
        if (block.Type != _blockValue.Type)
          break;
        if ((block.Meta >> 0 & 1) == 0)
        {
          world.SetBlockRPC(new Vector3i(_blockPos.x, index, _blockPos.z), BlockValue.Air);
          break;
        }
      }
    }
  }

  private void dropItems(Chunk2 _world, Vector3i _blockPos, BlockValue _blockValue, int _entityId)
  {
    // Drops one entity per Destroy stack at the block's transform position, offset by (0.5, 0,
    // 0.5), using the item's own lifetime.
    foreach (ItemStack stack in Block.Blocks[_blockValue.Type].GetDroppedItems(EnumDropEvent.Destroy, _blockValue, true))
      _world.GetGameManager().DropEntityItemServer((int) stack.itemValue.rawData, stack.count, World.blockToTransformPos(_blockPos), new Vector3(0.5f, 0.0f, 0.5f), ItemBase.itemsList[stack.itemValue.type].GetLifetimeOnDrop(), _entityId);
  }

  public override void OnExploded(Chunk2 _world, int _x, int _y, int _z, int _playerThatStartedExpl)
  {
    // The block is read from the world and the chunk is passed as null so removeBlocks looks it
    // up. Passing true adds drops and particles credited to the exploding player.
    this.removeBlocks(_world, null, new Vector3i(_x, _y, _z), _world.GetBlock(_x, _y, _z), _playerThatStartedExpl, true);
  }

  public override void OnBlockDestroyedBy(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, int _entityId)
  {
    Vector3i _blockPos = new Vector3i(_x, _y, _z);
    float lightBrightness = _world.GetLightBrightness(_blockPos);
    // The particle and the drops use -1 as the causing entity, not _entityId.
    this.SpawnDestroyParticles(_world.GetGameManager(), _blockValue, _blockPos, lightBrightness, this.GetTextureColor(_blockValue, BlockFace.Top), -1);
    this.dropItems(_world, _blockPos, _blockValue, -1);
  }

  public override void SpawnDestroyParticles(IGameManager _gameManager, BlockValue _blockValue, Vector3i _blockPos, float _lightValue, Color _color, int _entityIdThatCaused)
  {
    // With no ParticleOnDeath property the inherited particles are used. Otherwise the named
    // effect plays with the material's surface category followed by "destroy".
    if (this.particleOnDeath == null)
      base.SpawnDestroyParticles(_gameManager, _blockValue, _blockPos, _lightValue, _color, _entityIdThatCaused);
    else
    {
      // The particle spawns half a block above the base.
      _gameManager.SpawnParticleEffect(new ParticleEffect(particleOnDeath, World.blockToTransformPos(_blockPos) + new Vector3(0.0f, 0.5f, 0.0f), _lightValue, _color, this.Material.SurfaceCategory + "destroy", null, true), false, _entityIdThatCaused);
    }
  }

  public override BlockValue OnBlockPlaced(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
  {
    // Next(7) yields a rotation from 0 to 6, and the changed copy is returned.
    _blockValue.Rotation = (byte) _world.GetRand().Next(7);
    return _blockValue;
  }
}
