using UnityEngine;

/// <summary>
/// Sign that fills upwardsCount blocks above its base, 1 by default. Meta bit 0 marks the fillers.
/// </summary>
public class BlockSign : Block
{
  private int upwardsCount;

  public BlockSign()
  {
  }

  public override void Init()
  {
    base.Init();
    if (this.Properties.Values.ContainsKey("UpwardsCount"))
      this.upwardsCount = int.Parse(this.Properties.Values["UpwardsCount"].ToString());
    else
      this.upwardsCount = 1;
    this.tickFunction = true;
    this.tickIfLoaded = false;
  }

  public override void OnBlockAdded(WorldBase world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
  {
    // Fillers written below are also added; returning keeps them from adding more.
    if ((_blockValue.meta >> 0 & 1) != 0)
      return;
    this.shape.OnBlockAdded(world, _chunk, _blockPos, _blockValue);
    _blockValue.meta |= (byte) 1;
    for (int worldY = _blockPos.y + 1; worldY < _blockPos.y + this.upwardsCount + 1; ++worldY)
      _chunk.SetBlockRaw(World.toBlockXZ(_blockPos.x), worldY, World.toBlockXZ(_blockPos.z), _blockValue);
  }

  public override void OnBlockRemoved(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
  {
    if (_chunk == null)
      _chunk = (Chunk) _world.GetChunkFromWorldPos(_blockPos);
    if (_chunk == null)
      return;
    if ((_blockValue.meta >> 0 & 1) == 0)
    {
      this.shape.OnBlockRemoved(_world, _chunk, _blockPos, _blockValue);
      for (int worldY = _blockPos.y + 1; worldY < _blockPos.y + this.upwardsCount + 1; ++worldY)
        _chunk.SetBlockRaw(World.toBlockXZ(_blockPos.x), worldY, World.toBlockXZ(_blockPos.z), BlockValue.Empty);
    }
    else
    {
      if (_world.IsRemote())
        return;
      // A removed filler looks down for its base on the server and clears it. The search stops at
      // a different block type or after upwardsCount blocks.
      for (int index = _blockPos.y - 1; index >= _blockPos.y - this.upwardsCount && _blockPos.y >= 1; --index)
      {
        BlockValue block = _world.GetBlock(_blockPos.x, index, _blockPos.z);
        if ((int) block.type != (int) _blockValue.type)
          break;
        if ((block.meta >> 0 & 1) == 0)
        {
          _world.SetBlockRPC(new Vector3i(_blockPos.x, index, _blockPos.z), BlockValue.Empty);
          break;
        }
      }
    }
  }

  public override void RenderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, Block.LightingAround _lightingAround, MeshDescription[] _meshes)
  {
    // Only the base draws decorations, so a tall sign draws them once.
    if ((_blockValue.meta >> 0 & 1) != 0)
      return;
    this.shape.renderDecorations(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
  }
}
