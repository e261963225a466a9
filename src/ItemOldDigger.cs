/*
 * Digger item with an empty action: it reports the base class's last focused block as its focus
 * target and turns off the entity's attack arm animation when it is put away.
 */
using UnityEngine;
using System;

public class ItemOldDigger: ItemOld
{
    public int hitPointsEnemy = 12;

	Vector3i					lastBlockPos;
	float						lastBlockDmg;
	float						lastBlockDmgTotal;
	DateTime					dtActionClick;
	Ray							rRange;
    Vector3                     dirItem;

    public ItemOldDigger()
    {
    }

    public override void Awake()
	{
		base.Awake();

    }

    public override void ExecuteAction()
    {
    }

    public override void StopHolding()
    {
		entity.RightArmAnimationAttack = false;
    }

    public override RenderCubeType GetFocusType()
    {
        return RenderCubeType.FullBlockBothSides;
    }

    public override Vector3i GetFocusedBlock(bool _bAlternativePosition)
    {
        return lastFocusedBlockPos;
    }
}
