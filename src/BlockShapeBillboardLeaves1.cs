using UnityEngine;

/// <summary>
/// One look of leaves: a billboard reaching _overhang past its cell on every side.
/// </summary>
public class BlockShapeBillboardLeaves1 : BlockShapeBillboardAbstract
{
	private float overhang;

	public BlockShapeBillboardLeaves1() : this(0f)
	{
	}

	public BlockShapeBillboardLeaves1(float _overhang)
	{
		overhang = _overhang;
	}

	protected override void createVertices()
	{
		vertices = new Vector3[8];
		for (int i = 0; i < 8; i++)
		{
			Vector3 corner = BlockShapeCube.Cube[i];
			vertices[i] = corner + (corner - new Vector3(0.5f, 0.5f, 0.5f)) * 2f * overhang;
		}
	}
}
