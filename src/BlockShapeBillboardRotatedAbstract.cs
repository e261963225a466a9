using UnityEngine;

/// <summary>
/// A billboard that turns with its block's rotation about the middle of its cell.
/// </summary>
public abstract class BlockShapeBillboardRotatedAbstract : BlockShapeBillboardAbstract
{
	protected Vector3[] rotateVertices(Vector3[] _vertices, Vector3 _drawPos, BlockValue _blockValue)
	{
		Quaternion rotation = GetRotation(_blockValue);
		Vector3 middle = new Vector3(0.5f, 0.5f, 0.5f);
		Vector3[] result = new Vector3[_vertices.Length];
		for (int i = 0; i < _vertices.Length; i++)
		{
			result[i] = rotation * (_vertices[i] - middle) + middle + _drawPos;
		}
		return result;
	}
}
