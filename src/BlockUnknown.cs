/*
 * Placeholder block named "unknown." plus its id, with air material.
 */
using UnityEngine;

public class BlockUnknown : Block
{
	public override void Register()
	{
		this.SetName("unknown." + this.BlockId);
		this.Material = BlockMaterial.air;
	}
}
