/*
 * Default placement hook: a shared instance whose OnPlaceBlock returns the block value unchanged.
 */
using UnityEngine;

public class BlockDisplay {
	public static BlockDisplay Instance = new BlockDisplay();
	public virtual BlockValue OnPlaceBlock (BlockValue _blockValue, Vector3 _entityPos, Vector3 _focusedHitPoint, Vector3i _focusedBlockPos, Vector3i _buildBlockPos) {
		return _blockValue;
	}
}
