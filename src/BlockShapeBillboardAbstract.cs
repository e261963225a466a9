using UnityEngine;

/// <summary>
/// A shape drawn as two crossed quads through its cell, corner to corner, from both sides; it
/// covers no face of its neighbours.
/// </summary>
public abstract class BlockShapeBillboardAbstract : BlockPath
{
	/// <summary>
	/// The eight corners, in the order of BlockShapeCube.Cube.
	/// </summary>
	protected Vector3[] vertices;

	public override void Init(Block _block)
	{
		base.Init(_block);
		createVertices();
	}

	protected virtual void createVertices()
	{
		vertices = BlockShapeCube.Cube;
	}

	public override int getFacesDrawnFullBitfield(BlockValue _blockValue)
	{
		return 0;
	}

	public override bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
	{
		return false;
	}

	public override bool isRenderInnerDecoration()
	{
		return true;
	}

	public override void renderInnerDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, ChunkMesh[] _meshes)
	{
		byte sun = _lightingAround[LightingAround.Pos.Middle].sun;
		byte block = _lightingAround[LightingAround.Pos.Middle].block;
		ChunkMesh chunkMesh = _meshes[this.MeshIndex];
		Vector3[] v = new Vector3[8];
		for (int i = 0; i < 8; i++)
		{
			v[i] = vertices[i] + _drawPos;
		}
		chunkMesh.AddBlockSide(v[7], v[0], v[1], v[6], _blockValue, ChunkMesh.COLOR_TOP, BlockFace.Top, sun, block, this.MeshIndex);
		chunkMesh.AddBlockSide(v[0], v[7], v[6], v[1], _blockValue, ChunkMesh.COLOR_TOP, BlockFace.Top, sun, block, this.MeshIndex);
		chunkMesh.AddBlockSide(v[3], v[4], v[5], v[2], _blockValue, ChunkMesh.COLOR_TOP, BlockFace.Top, sun, block, this.MeshIndex);
		chunkMesh.AddBlockSide(v[4], v[3], v[2], v[5], _blockValue, ChunkMesh.COLOR_TOP, BlockFace.Top, sun, block, this.MeshIndex);
	}
}
