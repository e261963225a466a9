/*
 * Stacks a sign over several cells the same way the tree block does. The base, with Meta bit 0
 * clear, writes flagged copies into the cells above it, and removing either the base or a filler
 * clears the other. Unlike the tree, it has no growth, placement limits, drops or particles.
 */
using UnityEngine;

public class BlockSign : Block
{
  private int upwardsCount;

  public BlockSign()
  {
  }

  public override void Register()
  {
    base.Register();
    // When the property is absent the count defaults to 1, so a sign covers two cells.
    if (this.Properties.Values.ContainsKey("UpwardsCount"))
      this.upwardsCount = int.Parse(this.Properties.Values["UpwardsCount"].ToString());
    else
      this.upwardsCount = 1;
  }

  public override void OnBlockAddedToChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
  {
    Vector3i _blockPos = new Vector3i(_x, _y, _z);
    // A filler copy entering a chunk returns early, so copies never spread further.
    if ((_blockValue.Meta >> 0 & 1) != 0)
      return;
    _blockValue.Meta |= (byte) 1;
    for (int worldY = _blockPos.y + 1; worldY < _blockPos.y + this.upwardsCount + 1; ++worldY)
      _chunk.SetBlock(World.toBlockXZ(_blockPos.x), worldY, World.toBlockXZ(_blockPos.z), _blockValue);
  }

  public override void OnBlockRemovedFromChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
  {
    Vector3i _blockPos = new Vector3i(_x, _y, _z);
    if (_chunk == null)
      _chunk = _world.GetChunkFromWorldPos(_blockPos);
    if (_chunk == null)
      return;
    // Base removal clears the fillers in the chunk. Filler removal on the non-remote side walks
    // down at most upwardsCount cells and turns the first same-type base into Air.
    if ((_blockValue.Meta >> 0 & 1) == 0)
    {
      for (int worldY = _blockPos.y + 1; worldY < _blockPos.y + this.upwardsCount + 1; ++worldY)
        _chunk.SetBlock(World.toBlockXZ(_blockPos.x), worldY, World.toBlockXZ(_blockPos.z), BlockValue.Air);
    }
    else
    {
      if (_world.IsRemote())
        return;
      for (int index = _blockPos.y - 1; index >= _blockPos.y - this.upwardsCount && index >= 0; --index)
      {
        BlockValue block = _world.GetBlock(_blockPos.x, index, _blockPos.z);
        if (block.Type != _blockValue.Type)
          break;
        if ((block.Meta >> 0 & 1) == 0)
        {
          _world.SetBlockRPC(new Vector3i(_blockPos.x, index, _blockPos.z), BlockValue.Air);
          break;
        }
      }
    }
  }
}
