using UnityEngine;

/// <summary>
/// The shape of a block: its bounds, which faces it covers and how its faces are drawn into the
/// chunk meshes. The base is a solid unit cube; other shapes override.
/// </summary>
public class BlockPath
{
	/// <summary>
	/// The light opacity the shape adds, 0..15; a block is as opaque as the larger of this and
	/// its material's.
	/// </summary>
	public byte LightOpacity;

	/// <summary>
	/// The index of the mesh the faces go into.
	/// </summary>
	public int MeshIndex;

	/// <summary>
	/// Set when the shape fills its cell: entities stuck in it are pushed out.
	/// </summary>
	public bool IsSolidCube = true;

	protected Block block;

	public virtual void Init(Block _block)
	{
		block = _block;
	}

	/// <summary>
	/// A block that is there but never drawn; the mesh builder skips it. Air is walked: it is
	/// where the faces of the blocks around it are drawn.
	/// </summary>
	public virtual bool IsInvisible
	{
		get { return false; }
	}

	public virtual BoundingBox[] GetBounds(BlockValue _blockValue)
	{
		return new BoundingBox[] { new BoundingBox(0f, 0f, 0f, 1f, 1f, 1f) };
	}

	public virtual bool IsMovementBlocked(Vector3i _blockPos, BlockValue _blockValue, EntityBase _entity)
	{
		return block.BlockId != 0;
	}

	/// <summary>
	/// How high an entity steps to get onto the block: the top of its bounds, nothing for a block
	/// without collision.
	/// </summary>
	public virtual float GetStepHeight(Vector3i _blockPos, BlockValue _blockValue, Vector3 _entityPos)
	{
		float top = 0f;
		foreach (BoundingBox bounds in block.HasCollision ? GetBounds(_blockValue) : new BoundingBox[0])
		{
			top = Mathf.Max(top, bounds.maxY);
		}
		return top;
	}

	/// <summary>
	/// The Block.BlockFaceDrawn_* bits of the faces the shape covers completely.
	/// </summary>
	public virtual int getFacesDrawnFullBitfield(BlockValue _blockValue)
	{
		return block.BlockId == 0 ? 0 : Block.BlockFaceDrawn_All;
	}

	/// <summary>
	/// The face toward the block in front, which covers none of it: air has no faces, and a liquid
	/// shows none toward the same liquid.
	/// </summary>
	public virtual bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
	{
		return block.BlockId != 0 && !(block.Material.IsLiquid && _adjBlockValue.Type == block.BlockId);
	}

	/// <summary>
	/// Adds the quad of one face, with its corner colours and the texture tile of the face.
	/// </summary>
	public virtual void renderFace(BlockValue _blockValue, Vector3 _drawPos, BlockFace _face, Vector3[] _vertices, Color[] _colors, ChunkMesh[] _meshes, bool _bIsLiquid)
	{
		_meshes[MeshIndex].AddQuad(_vertices, _colors, block.GetUvRect(MeshIndex, _face, _vertices, _blockValue));
	}

	/// <summary>
	/// Set for a shape that is one part of a prefab of several blocks.
	/// </summary>
	public virtual bool Prefab_IsPartOfLargerPrefab
	{
		get { return false; }
	}

	/// <summary>
	/// The rotation after _rotation when the block is turned; a shape that does not turn keeps it.
	/// </summary>
	public virtual byte Rotate(byte _rotation)
	{
		return _rotation;
	}

	public virtual BlockValue RotateY(bool _bLeft, BlockValue _blockValue)
	{
		return _blockValue;
	}

	public virtual Quaternion GetRotation(BlockValue _blockValue)
	{
		return Quaternion.identity;
	}

	public virtual bool isRenderTopDecorations()
	{
		return false;
	}

	public virtual void renderTopDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, ChunkMesh[] _meshes)
	{
	}

	public virtual bool isRenderInnerDecoration()
	{
		return false;
	}

	public virtual void renderInnerDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, ChunkMesh[] _meshes)
	{
	}
}
