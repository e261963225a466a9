/*
 * Same two stages as blueberry, but grows slower at rate 3.
 */
using UnityEngine;

public class BlockCropsPotatoe : BlockCropsBlueberry
{
	protected override float getGrowthRate(Chunk2 _world, int _x, int _y, int _z)
	{
		return 3f;
	}
}
