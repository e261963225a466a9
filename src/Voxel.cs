using UnityEngine;

/// <summary>
/// Casts rays through the world's blocks. The last hit is kept in voxelRayHitInfo.
/// </summary>
public class Voxel
{
	/// <summary>
	/// Where the last ray hit: the point on the block's face, the block and the face.
	/// </summary>
	public class HitInfo
	{
		public Vector3 point;

		public Vector3i blockPos;

		public BlockFace blockFace = BlockFace.None;

		public string tag = "WorldMesh";
	}

	public static HitInfo voxelRayHitInfo = new HitInfo();

	public static bool Raycast(World _world, Ray _ray, float _distance)
	{
		return Raycast(_world, _ray.origin, _ray.direction, _distance, false, false);
	}

	/// <summary>
	/// The blocks along the ray, as below, and, with _bHitEntities, the colliders in the scene, such
	/// as a zombie's bone colliders: a collider nearer than the block is the hit, with its tag.
	/// </summary>
	public static bool Raycast(World _world, Ray _ray, float _distance, bool _bOnlyCollidable, bool _bHitEntities, bool _bHitLiquid)
	{
		bool hitBlock = Raycast(_world, _ray.origin, _ray.direction, _distance, _bOnlyCollidable, _bHitLiquid);
		RaycastHit hit;
		if (!_bHitEntities || !Physics.Raycast(_ray, out hit, hitBlock ? Vector3.Distance(_ray.origin, voxelRayHitInfo.point) : _distance))
		{
			return hitBlock;
		}
		voxelRayHitInfo = new HitInfo { point = hit.point, blockPos = World.worldToBlockPos(hit.point), tag = hit.collider.tag };
		return true;
	}

	/// <summary>
	/// Walks the blocks along the ray, cell by cell, up to _distance and stops at the first block
	/// that is not air. Blocks without collision, such as plants, are passed when
	/// _bOnlyCollidable is set; liquids only stop the ray when _bHitLiquid is set.
	/// </summary>
	public static bool Raycast(World _world, Vector3 _origin, Vector3 _direction, float _distance, bool _bOnlyCollidable, bool _bHitLiquid)
	{
		Vector3 dir = _direction.normalized;
		int x = Mathf.FloorToInt(_origin.x), y = Mathf.FloorToInt(_origin.y), z = Mathf.FloorToInt(_origin.z);
		int stepX = dir.x > 0f ? 1 : -1, stepY = dir.y > 0f ? 1 : -1, stepZ = dir.z > 0f ? 1 : -1;
		// The ray length at which it crosses the next cell border on each axis, and between borders.
		float nextX = Border(_origin.x, x, dir.x), nextY = Border(_origin.y, y, dir.y), nextZ = Border(_origin.z, z, dir.z);
		float deltaX = Mathf.Abs(1f / dir.x), deltaY = Mathf.Abs(1f / dir.y), deltaZ = Mathf.Abs(1f / dir.z);
		float t = 0f;
		BlockFace face = BlockFace.None;
		while (t <= _distance)
		{
			if (y >= 0 && y < Chunk2.ChunkBlockYDim)
			{
				BlockValue blockValue = _world.GetBlock(x, y, z);
				Block block = Block.Blocks[blockValue.Type];
				if (blockValue.Type != 0 && (!_bOnlyCollidable || block.HasCollision) && (_bHitLiquid || !block.Material.IsLiquid))
				{
					voxelRayHitInfo = new HitInfo { point = _origin + dir * t, blockPos = new Vector3i(x, y, z), blockFace = face };
					return true;
				}
			}
			if (nextX <= nextY && nextX <= nextZ)
			{
				t = nextX;
				nextX += deltaX;
				x += stepX;
				face = stepX > 0 ? BlockFace.West : BlockFace.East;
			}
			else if (nextY <= nextZ)
			{
				t = nextY;
				nextY += deltaY;
				y += stepY;
				face = stepY > 0 ? BlockFace.Bottom : BlockFace.Top;
			}
			else
			{
				t = nextZ;
				nextZ += deltaZ;
				z += stepZ;
				face = stepZ > 0 ? BlockFace.South : BlockFace.North;
			}
		}
		return false;
	}

	private static float Border(float _origin, int _cell, float _dir)
	{
		if (_dir == 0f)
		{
			return float.PositiveInfinity;
		}
		return ((_dir > 0f ? _cell + 1 : _cell) - _origin) / _dir;
	}
}
