/*
 * Corn grows in six stages at rate 5. Stages 1 and 2 retexture the block. Stages 3 and 5 turn this
 * cell into the sibling stalk and move the growing block one cell up, but only if that cell is air
 * (type 0). Stages 4 and 6 retexture the stalk below it.
 */
using UnityEngine;

public class BlockCropsCorn : BlockCrops
{
	protected override int getGrowStages()
	{
		return 6;
	}

	protected override void growNextStage(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		BlockValue sibling = this.SiblingValue;
		_blockValue.Meta += 1;
		switch (_blockValue.Meta)
		{
		case 1:
			_blockValue.Texture = 1;
			_world.SetBlockRPC(new Vector3i(_x, _y, _z), _blockValue);
			break;
		case 2:
			_blockValue.Texture = 2;
			_world.SetBlockRPC(new Vector3i(_x, _y, _z), _blockValue);
			break;
		case 3:
			// If the cell above is not air, nothing is written and Meta stays at 2, so stage 3 is
			// tried again on a later tick.
			if (_world.GetBlock(_x, _y + 1, _z).Type == 0)
			{
				sibling.Texture = 0;
				_world.SetBlockRPC(new Vector3i(_x, _y, _z), sibling);
				_blockValue.Texture = 1;
				// The growing block moves up carrying Meta 3, so stages 4 to 6 run from the upper
				// cell and check the stalk beneath it.
				_world.SetBlockRPC(new Vector3i(_x, _y + 1, _z), _blockValue);
			}
			break;
		case 4:
		{
			BlockValue block = _world.GetBlock(_x, _y - 1, _z);
			if (block.Type == sibling.Type)
			{
				block.Texture = 1;
				_world.SetBlockRPC(new Vector3i(_x, _y - 1, _z), block);
				_blockValue.Texture = 2;
				_world.SetBlockRPC(new Vector3i(_x, _y, _z), _blockValue);
			}
			break;
		}
		case 5:
			if (_world.GetBlock(_x, _y + 1, _z).Type == 0 && _world.GetBlock(_x, _y - 1, _z).Type == sibling.Type)
			{
				sibling.Texture = 0;
				_world.SetBlockRPC(new Vector3i(_x, _y, _z), sibling);
				_blockValue.Texture = 1;
				_world.SetBlockRPC(new Vector3i(_x, _y + 1, _z), _blockValue);
			}
			break;
		case 6:
		{
			BlockValue block2 = _world.GetBlock(_x, _y - 1, _z);
			// This needs two sibling cells below. The top then becomes a sibling at texture 2 and
			// the cell under it takes texture 1.
			if (block2.Type == sibling.Type && _world.GetBlock(_x, _y - 2, _z).Type == sibling.Type)
			{
				block2.Texture = 1;
				_world.SetBlockRPC(new Vector3i(_x, _y - 1, _z), block2);
				sibling.Texture = 2;
				_world.SetBlockRPC(new Vector3i(_x, _y, _z), sibling);
			}
			break;
		}
		}
	}

	protected override float getGrowthRate(Chunk2 _world, int _x, int _y, int _z)
	{
		return 5f;
	}
}
