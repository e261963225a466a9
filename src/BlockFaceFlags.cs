using UnityEngine;

/// <summary>
/// Helpers for sets of block faces.
/// </summary>
public class BlockFaceFlags
{
	/// <summary>
	/// The faces of the block that are turned toward the position.
	/// </summary>
	public static BlockFaceFlag FrontSidesFromPosition(Vector3i _blockPos, Vector3 _pos)
	{
		BlockFaceFlag faces = BlockFaceFlag.None;
		faces |= _pos.y >= _blockPos.y + 1 ? BlockFaceFlag.Top : _pos.y < _blockPos.y ? BlockFaceFlag.Bottom : BlockFaceFlag.None;
		faces |= _pos.z >= _blockPos.z + 1 ? BlockFaceFlag.North : _pos.z < _blockPos.z ? BlockFaceFlag.South : BlockFaceFlag.None;
		faces |= _pos.x >= _blockPos.x + 1 ? BlockFaceFlag.East : _pos.x < _blockPos.x ? BlockFaceFlag.West : BlockFaceFlag.None;
		return faces;
	}
}
