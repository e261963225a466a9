/*
 * Crop blocks advance on random ticks: after the base stay check, a crop that is still in place,
 * has light 9 or more in the cell above and is below its last stage grows one stage by chance.
 */
using UnityEngine;

public abstract class BlockCrops : BlockGrowing
{
	private Vector3 cropSize = new Vector3(0.8f, 0.9f, 0.8f);

	protected abstract int getGrowStages();

	protected abstract void growNextStage(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue);

	protected abstract float getGrowthRate(Chunk2 _world, int _x, int _y, int _z);

	public BlockCrops()
	{
		this.SetRandomTicked(true);
		this.Tags = BlockTags.GrowablePlant;
	}

	protected override bool canPlantGrowOn(BlockValue _blockValue, int _blockID)
	{
		return Block.Blocks[_blockID].Material.FertileLevel >= 5 || Block.Blocks[_blockID].Material.IsPlant;
	}

	public override void UpdateTick(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.UpdateTick(_world, _x, _y, _z, _blockValue);
		// The base tick may have replaced this block with air, so growth stops unless the world
		// still holds this exact value.
		if (!_world.GetBlock(new Vector3i(_x, _y, _z)).Equals(_blockValue))
		{
			return;
		}
		if (_world.GetBlockLightValue(_x, _y + 1, _z) >= 9 && _blockValue.Meta < this.getGrowStages())
		{
			float rate = this.getGrowthRate(_world, _x, _y, _z);
			// The chance is 1 in (int)(30/rate)+1, so rate 5 gives 1 in 7 and rate 3 gives 1 in
			// 11.
			if (_world.GetRand().Next((int)(30f / rate) + 1) == 0)
			{
				this.growNextStage(_world, _x, _y, _z, _blockValue);
			}
		}
	}
}
