/*
 * Moving liquid that grows 3 levels per sideways step, so a full cell spreads at 3, then 6, and
 * stops at 9.
 */
using UnityEngine;

public class BlockLiquidMovingBucket : BlockLiquidMoving
{
    public BlockLiquidMovingBucket()
	{
	}
	public override byte LiquidMovementDecreaseAmount()
			{
        return 3;
			}
}
