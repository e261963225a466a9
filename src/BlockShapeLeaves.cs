/*
 * Leaf shape that chooses one of four leaf billboards for each cell from the cell's position, and
 * uses the same index as the texture.
 */
using UnityEngine;

public class BlockShapeLeaves : BlockShapeBillboardAbstract
{
	/// <summary>
	/// Holds four variants, one for each value of the 0–3 pattern index computed in
	/// renderInnerDecorations.
	/// </summary>
	private BlockPath[] leafShapes = new BlockPath[]
	{
		new BlockShapeBillboardLeaves1(0.5f),
		new BlockShapeBillboardLeaves1(0.5f),
		new BlockShapeBillboardLeaves1(),
		new BlockShapeBillboardLeaves1(0.2f)
	};

	public BlockShapeLeaves()
	{
		// Opacity 0 lets light pass through leaf cells.
		this.LightOpacity = 0;
	}

	public override void Init(Block _block)
	{
		base.Init(_block);
		for (int i = 0; i < this.leafShapes.Length; i++)
		{
			// The inner shapes take this shape's mesh index before their own Init runs.
			this.leafShapes[i].MeshIndex = this.MeshIndex;
		}
		foreach (BlockPath shape in this.leafShapes)
		{
			shape.Init(_block);
		}
	}

	public override void renderInnerDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, ChunkMesh[] _meshes)
	{
		int x = (int)_drawPos.x;
		int y = (int)_drawPos.y;
		int z = (int)_drawPos.z;
		// & binds looser than +, so the sum of the remainders is masked to 0–3. For example,
		// (4,1,5) gives 1+1+2=4, and 4&3=0. Negative remainders still mask into 0–3.
		uint variant = (uint)(x % 3 + z % 3 + y % 3 & 3);
		_blockValue.Texture = (byte)variant;
		this.leafShapes[(int)variant].renderInnerDecorations(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
	}
}
