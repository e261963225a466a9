/*
 * Billboard drawn as two crossed quads that extend past one cell, turned by the block's Rotation.
 * Rotate cycles the value through 1 to 9. GetRotation and RotateY handle 1–4 and 6–9, so 0 and 5
 * keep the identity rotation and are left unchanged.
 */
using UnityEngine;

public class BlockShapeBillboardScaled : BlockShapeBillboardRotatedAbstract
{
	private const float heightOverhang = 0.9f;

	private const float widthOverhang = 0.2f;

	protected override void createVertices()
	{
		// The corners reach 0.2 past each x side and 0.9 past each y side, matching the two
		// constants, and span z from -0.5 to 1.5. Indices 0–3 lie on the z=-0.5 face and 4–7 on
		// the z=1.5 face, and the x=1.2 corners are raised by 0.01.
		this.vertices = new Vector3[]
		{
			new Vector3(-0.2f, -0.9f, -0.5f),
			new Vector3(-0.2f, 1.9f, -0.5f),
			new Vector3(1.2f, 1.91f, -0.5f),
			new Vector3(1.2f, -0.89f, -0.5f),
			new Vector3(-0.2f, -0.9f, 1.5f),
			new Vector3(-0.2f, 1.9f, 1.5f),
			new Vector3(1.2f, 1.91f, 1.5f),
			new Vector3(1.2f, -0.89f, 1.5f)
		};
	}

	public override Quaternion GetRotation(BlockValue _blockValue)
	{
		Quaternion result = Quaternion.identity;
		switch (_blockValue.Rotation)
		{
		case 1:
			// Each case first tips the shape 270° about the forward axis. Cases 2–4 then turn it
			// about up by 180, 270 or 90 degrees, and cases 6–9 by the diagonals 135, 45, 315 and
			// 225.
			result = Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 2:
			result = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 3:
			result = Quaternion.AngleAxis(270f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 4:
			result = Quaternion.AngleAxis(90f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 6:
			result = Quaternion.AngleAxis(135f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 7:
			result = Quaternion.AngleAxis(45f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 8:
			result = Quaternion.AngleAxis(315f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 9:
			result = Quaternion.AngleAxis(225f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		}
		return result;
	}

	public override void renderInnerDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, ChunkMesh[] _meshes)
	{
		// Both quads are lit from the middle sample only.
		byte sun = _lightingAround[LightingAround.Pos.Middle].sun;
		byte block = _lightingAround[LightingAround.Pos.Middle].block;
		Vector3[] array = base.rotateVertices(this.vertices, _drawPos, _blockValue);
		ChunkMesh chunkMesh = _meshes[this.MeshIndex];
		// First diagonal quad, from the x=-0.2, z=-0.5 edge to the x=1.2, z=1.5 edge. The next
		// call repeats its corners in reverse order so the face shows from both sides.
		chunkMesh.AddBlockSide(array[7], array[0], array[1], array[6], _blockValue, ChunkMesh.COLOR_TOP, BlockFace.Top, sun, block, this.MeshIndex);
		chunkMesh.AddBlockSide(array[0], array[7], array[6], array[1], _blockValue, ChunkMesh.COLOR_TOP, BlockFace.Top, sun, block, this.MeshIndex);
		// Second diagonal, crossing the first, also drawn twice with opposite winding.
		chunkMesh.AddBlockSide(array[3], array[4], array[5], array[2], _blockValue, ChunkMesh.COLOR_TOP, BlockFace.Top, sun, block, this.MeshIndex);
		chunkMesh.AddBlockSide(array[4], array[3], array[2], array[5], _blockValue, ChunkMesh.COLOR_TOP, BlockFace.Top, sun, block, this.MeshIndex);
	}

	public override byte Rotate(byte _rotation)
	{
		_rotation += 1;
		// 9 wraps to 1, so after the first call the value cycles through 1 to 9.
		if (_rotation > 9)
		{
			_rotation = 1;
		}
		return _rotation;
	}

	public override BlockValue RotateY(bool _bLeft, BlockValue _blockValue)
	{
		byte b = _blockValue.Rotation;
		switch (b)
		{
		case 1:
			// Each left step lowers the up-axis angle by 90°, giving the cycle 1→3→2→4→1 and, for
			// the diagonals, 6→7→8→9→6. Right steps run both cycles backwards.
			b = (byte)(_bLeft ? 3 : 4);
			break;
		case 2:
			b = (byte)(_bLeft ? 4 : 3);
			break;
		case 3:
			b = (byte)(_bLeft ? 2 : 1);
			break;
		case 4:
			b = (byte)(_bLeft ? 1 : 2);
			break;
		case 6:
			b = (byte)(_bLeft ? 7 : 9);
			break;
		case 7:
			b = (byte)(_bLeft ? 8 : 6);
			break;
		case 8:
			b = (byte)(_bLeft ? 9 : 7);
			break;
		case 9:
			b = (byte)(_bLeft ? 6 : 8);
			break;
		}
		_blockValue.Rotation = b;
		return _blockValue;
	}
}
