/*
 * Two-stage crop at growth rate 5: stage 1 only changes the texture, and stage 2 swaps in the
 * sibling block at texture 0.
 */
using UnityEngine;

public class BlockCropsBlueberry : BlockCrops
{
	protected override int getGrowStages()
	{
		return 2;
	}

	protected override void growNextStage(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		// Meta holds the stage, and BlockCrops stops calling this once Meta reaches 2.
		_blockValue.Meta += 1;
		switch (_blockValue.Meta)
		{
		case 1:
			_blockValue.Texture = 1;
			_world.SetBlockRPC(new Vector3i(_x, _y, _z), _blockValue);
			break;
		case 2:
			_blockValue = this.SiblingValue;
			_blockValue.Texture = 0;
			_world.SetBlockRPC(new Vector3i(_x, _y, _z), _blockValue);
			break;
		}
	}

	protected override float getGrowthRate(Chunk2 _world, int _x, int _y, int _z)
	{
		return 5f;
	}
}
