/*
 * Block with a partner block that is cleared when this one is removed. The partner's offset comes
 * from the "SiblingDirection" property, rotated by the block's rotation. Without that property,
 * the first adjacent horizontal block equal to this block's default value is cleared.
 */
using System;
using UnityEngine;

public class BlockSiblingRemove : Block
{
	/// <summary>
	/// Zero means no direction is configured.
	/// </summary>
	protected Vector3i siblingDirection = Vector3i.zero;

	public BlockSiblingRemove()
	{
	}

	public override void Register()
	{
		base.Register();
		if (Properties.Values.ContainsKey("SiblingDirection"))
		{
			siblingDirection = new Vector3i(Helpers.ParseVector3(Properties.Values["SiblingDirection"]));
        }
    }

	public override void OnBlockRemovedFromChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockRemovedFromChunk(_world, _chunk, _x, _y, _z, _blockValue);
		Vector3i _blockPos = new Vector3i(_x, _y, _z);
		Vector3i offset = siblingDirection;
		// Checks +x, +z, -x and -z in that order and clears only the first match, ignoring
		// rotation.
		if (offset.Equals(Vector3i.zero))
		{
			if (_world.GetBlock(new Vector3i(_blockPos.x + 1, _blockPos.y, _blockPos.z)).Equals(defaultBlockValue))
			{
				offset = new Vector3i(1, 0, 0);
			}
			else if (_world.GetBlock(new Vector3i(_blockPos.x, _blockPos.y, _blockPos.z + 1)).Equals(defaultBlockValue))
			{
				offset = new Vector3i(0, 0, 1);
			}
			else if (_world.GetBlock(new Vector3i(_blockPos.x - 1, _blockPos.y, _blockPos.z)).Equals(defaultBlockValue))
			{
				offset = new Vector3i(-1, 0, 0);
			}
			else if (_world.GetBlock(new Vector3i(_blockPos.x, _blockPos.y, _blockPos.z - 1)).Equals(defaultBlockValue))
			{
				offset = new Vector3i(0, 0, -1);
			}
			// With no neighbour of this kind there is no sibling to clear.
			if (!offset.Equals(Vector3i.zero))
			{
				_world.SetBlock(_blockPos + offset, BlockValue.Air, false);
			}
		}
		else
		{
			Vector3 toRotate = offset.ToVector3();
			// Rotation 2 is the reference; the other rotations turn the configured offset about
			// the vertical axis. For example, (1,0,0) at rotation 0 is turned 180° to (-1,0,0).
			switch (_blockValue.Rotation)
			{
				case 0:
					toRotate = Quaternion.AngleAxis(180F, Vector3.up) * toRotate;
					break;
				case 1:
					toRotate = Quaternion.AngleAxis(270F, Vector3.up) * toRotate;
					break;
				case 2:
					//no rotation needed
					break;
				case 3:
					toRotate = Quaternion.AngleAxis(90F, Vector3.up) * toRotate;
					break;
			}
			// Rounding removes the floating-point error left by the rotation.
			offset = new Vector3i(Mathf.RoundToInt(toRotate.x), Mathf.RoundToInt(toRotate.y), Mathf.RoundToInt(toRotate.z));
			if (!offset.Equals(Vector3i.zero))
			{
				// The configured path clears the target only if it holds this block's default
				// value.
				if (_world.GetBlock(_blockPos + offset).Equals(defaultBlockValue))
				{
					_world.SetBlock(_blockPos + offset, BlockValue.Air, false);
				}
			}
		}
	}
}
