/*
 * Builds the render geometry for chunks of blocks. Each public entry point picks a block range and
 * flags, then hands them to BuildChunkRange. BuildChunkRange walks XZ columns from the top down,
 * gets the eight corners of each cell from CalculateCubeVertices, and asks each neighbouring block
 * to render its face toward that cell, with corner colours from AverageLightColor. Corner offsets,
 * average Y offsets and column heights are written back into the chunks during the walk, so a
 * lights-only pass fills those caches without emitting faces. RebuildChunkMeshes clears the meshes
 * before refilling them; the other entry points clear nothing.
 */
using System;

public class ChunkMeshBuilder
{
	/// <summary>
	/// World access used to find chunks by block position and to check that neighbouring chunks are
	/// loaded; it is also handed to every neighbour-chunk cache built in BuildChunkRange.
	/// </summary>
	private Chunk2 world;

	public ChunkMeshBuilder(Chunk2 world)
	{
		this.world = world;
	}

	/// <summary>
	/// Clears every mesh first, because BuildChunkRange only adds faces, then rebuilds the whole
	/// chunk with ambient light at the chunk's local coordinates (zero offset).
	/// </summary>
	public void RebuildChunkMeshes(Chunk chunk)
	{
		foreach (ChunkMesh mesh in chunk.Meshes)
		{
			mesh.ClearMesh();
		}
		BuildChunkRange(UnityEngine.Vector3.zero, chunk, chunk.Meshes, Vector3i.zero, new Vector3i(Chunk2.ChunkBlockXDimM1, Chunk2.ChunkBlockYDimM1, Chunk2.ChunkBlockZDimM1), _bCalcAmbientLight: true, _bOnlyCalculateLights: false);
	}

	/// <summary>
	/// Runs the full range in lights-only mode: each visible cell's vertex offsets and average Y
	/// offset are cached and every column height is rewritten, but no face reaches the meshes,
	/// which are left as they are.
	/// </summary>
	public void UpdateChunkHeights(Chunk chunk)
	{
		BuildChunkRange(UnityEngine.Vector3.zero, chunk, chunk.Meshes, Vector3i.zero, new Vector3i(Chunk2.ChunkBlockXDimM1, Chunk2.ChunkBlockYDimM1, Chunk2.ChunkBlockZDimM1), _bCalcAmbientLight: false, _bOnlyCalculateLights: true);
	}

	/// <summary>
	/// Builds a cube of 2*_radius+1 blocks per side around _worldPos into _meshes, with draw
	/// positions relative to _worldPos. The XZ square may span several chunks, while Y stays inside
	/// one chunk's vertical range. Nothing is built if the starting chunk or its neighbours aren't
	/// loaded, and a missing later chunk stops the walk with earlier parts already built.
	/// </summary>
	public void BuildMeshesAroundPosition(UnityEngine.Vector3 _worldPos, int _radius, ChunkMesh[] _meshes, bool _bCalcAmbientLight)
	{
		Vector3i startBlockPos = World.worldToBlockPos(_worldPos) - new Vector3i(_radius, _radius, _radius);
		Chunk chunk = world.GetChunkFromWorldPos(startBlockPos);
		if (chunk == null || !world.NeighbourChunksLoaded(chunk))
		{
			return;
		}
		UnityEngine.Vector3 chunkWorldPos = chunk.GetWorldPos().ToVector3();
		// offset makes the first chunk's local block coordinates relative to _worldPos; drawX and
		// drawZ then add each later chunk's distance from that first chunk.
		UnityEngine.Vector3 offset = chunkWorldPos - _worldPos;
		int size = _radius * 2 + 1;
		int drawX = 0;
		int drawZ = 0;
		int row = 0;
		while (row < size)
		{
			drawX = 0;
			Vector3i from = Vector3i.zero;
			Vector3i to = Vector3i.zero;
			int column = 0;
			// Each pass covers the part of the remaining row that lies in one chunk. For radius 2
			// (size 5) starting three blocks before the chunk's last X index L: to.x = min(from.x
			// + 4, L) = L, so 4 columns come from this chunk and the next pass takes the last one
			// from the neighbour.
			while (column < size)
			{
				Vector3i blockWorldPos = new Vector3i(startBlockPos.x + column, startBlockPos.y, startBlockPos.z + row);
				chunk = world.GetChunkFromWorldPos(blockWorldPos);
				if (chunk == null)
				{
					return;
				}
				from = new Vector3i(World.toBlockXZ(blockWorldPos.x), World.toBlockY(blockWorldPos.y), World.toBlockXZ(blockWorldPos.z));
				// Each axis is clipped to the chunk's last index; the Y span is 2*_radius+1 blocks
				// up from the starting height, cut at the top of the chunk.
				to = new Vector3i(Math.Min(from.x + (size - column) - 1, Chunk2.ChunkBlockXDimM1), Math.Min(from.y + _radius * 2 + 1 - 1, Chunk2.ChunkBlockYDimM1), Math.Min(from.z + (size - row) - 1, Chunk2.ChunkBlockZDimM1));
				BuildChunkRange(new UnityEngine.Vector3(drawX, 0f, drawZ) + offset, chunk, _meshes, from, to, _bCalcAmbientLight, _bOnlyCalculateLights: false);
				column += to.x - from.x + 1;
				// Steps by a whole chunk width rather than the columns used, because the next
				// chunk's local coordinates restart at 0; drawX + offset + local x then lands on
				// that chunk's origin relative to _worldPos.
				drawX += Chunk2.ChunkBlockXDim;
			}
			// All chunks in a row share the same starting Z, so the Z span of the last chunk
			// visited is the span of the whole row.
			row += to.z - from.z + 1;
			drawZ += Chunk2.ChunkBlockZDim;
		}
	}

	/// <summary>
	/// Averages four light samples per channel with integer division by four (the sum is shifted
	/// right by 2, so 15+15+14+0 = 44 gives 11), then Lighting.ToColor mixes in shade and
	/// stability.
	/// </summary>
	private UnityEngine.Color AverageLightColor(Lighting light0, Lighting light1, Lighting light2, Lighting light3, float shade, byte stability, Block block)
	{
		int blockLight = light0.block + light1.block + light2.block + light3.block >> 2;
		int sunLight = light0.sun + light1.sun + light2.sun + light3.sun >> 2;
		return Lighting.ToColor(sunLight, blockLight, shade, stability);
	}

	/// <summary>
	/// Fills the eight corners of the cell at local blockPos into vertices, moved to drawPos.
	/// Corner 0 is at (x,y,z), 1 at y+1, 2 at x+1,y+1, 3 at x+1, and 4 to 7 repeat these at z+1.
	/// With vertex distortion on, each corner also gets an offset cached in the centre chunk under
	/// that corner's block coordinate, so neighbouring cells that share a corner reuse one value.
	/// </summary>
	private void CalculateCubeVertices(ChunkCacheNeighborChunks neighborChunks, ChunkCacheNeighborBlocks neighborBlocks, UnityEngine.Vector3 worldPos, UnityEngine.Vector3 drawPos, Vector3i blockPos, UnityEngine.Vector3[] vertices)
	{
		if (Constants.bEnableVertexDistortion)
		{
			UnityEngine.Vector3 offset;
			float averageYOffset = 0f;
			// The cache is read only when the corner's X and Z both lie in 1..last index;
			// otherwise the offset is recomputed from neighborBlocks and worldPos. It is written
			// whenever the corner's X and Z are at most the last index, so corners one past the
			// chunk's end are never stored.
			if (blockPos.x == 0 || blockPos.z == 0 || !neighborChunks[0, 0].GetVertexOffset(blockPos.x, blockPos.y, blockPos.z, out offset))
			{
				offset = VertexOffsetCalculator.CalculateOffset(neighborBlocks, worldPos, BlockShapeCube.Cube[0]);
				neighborChunks[0, 0].SetVertexOffset(blockPos.x, blockPos.y, blockPos.z, offset);
			}
			// Only the four bottom corners (0, 3, 4 and 7) add to averageYOffset.
			averageYOffset += offset.y;
			vertices[0] = BlockShapeCube.Cube[0] + offset + drawPos;
			if (blockPos.x == 0 || blockPos.z == 0 || !neighborChunks[0, 0].GetVertexOffset(blockPos.x, blockPos.y + 1, blockPos.z, out offset))
			{
				offset = VertexOffsetCalculator.CalculateOffset(neighborBlocks, worldPos, BlockShapeCube.Cube[1]);
				neighborChunks[0, 0].SetVertexOffset(blockPos.x, blockPos.y + 1, blockPos.z, offset);
			}
			vertices[1] = BlockShapeCube.Cube[1] + offset + drawPos;
			if (blockPos.x >= Chunk2.ChunkBlockXDimM1 || blockPos.z == 0 || !neighborChunks[0, 0].GetVertexOffset(blockPos.x + 1, blockPos.y + 1, blockPos.z, out offset))
			{
				offset = VertexOffsetCalculator.CalculateOffset(neighborBlocks, worldPos, BlockShapeCube.Cube[2]);
				if (blockPos.x < Chunk2.ChunkBlockXDimM1)
				{
					neighborChunks[0, 0].SetVertexOffset(blockPos.x + 1, blockPos.y + 1, blockPos.z, offset);
				}
			}
			vertices[2] = BlockShapeCube.Cube[2] + offset + drawPos;
			if (blockPos.x >= Chunk2.ChunkBlockXDimM1 || blockPos.z == 0 || !neighborChunks[0, 0].GetVertexOffset(blockPos.x + 1, blockPos.y, blockPos.z, out offset))
			{
				offset = VertexOffsetCalculator.CalculateOffset(neighborBlocks, worldPos, BlockShapeCube.Cube[3]);
				if (blockPos.x < Chunk2.ChunkBlockXDimM1)
				{
					neighborChunks[0, 0].SetVertexOffset(blockPos.x + 1, blockPos.y, blockPos.z, offset);
				}
			}
			averageYOffset += offset.y;
			vertices[3] = BlockShapeCube.Cube[3] + offset + drawPos;
			if (blockPos.x == 0 || blockPos.z >= Chunk2.ChunkBlockZDimM1 || !neighborChunks[0, 0].GetVertexOffset(blockPos.x, blockPos.y, blockPos.z + 1, out offset))
			{
				offset = VertexOffsetCalculator.CalculateOffset(neighborBlocks, worldPos, BlockShapeCube.Cube[4]);
				if (blockPos.z < Chunk2.ChunkBlockZDimM1)
				{
					neighborChunks[0, 0].SetVertexOffset(blockPos.x, blockPos.y, blockPos.z + 1, offset);
				}
			}
			averageYOffset += offset.y;
			vertices[4] = BlockShapeCube.Cube[4] + offset + drawPos;
			if (blockPos.x == 0 || blockPos.z >= Chunk2.ChunkBlockZDimM1 || !neighborChunks[0, 0].GetVertexOffset(blockPos.x, blockPos.y + 1, blockPos.z + 1, out offset))
			{
				offset = VertexOffsetCalculator.CalculateOffset(neighborBlocks, worldPos, BlockShapeCube.Cube[5]);
				if (blockPos.z < Chunk2.ChunkBlockZDimM1)
				{
					neighborChunks[0, 0].SetVertexOffset(blockPos.x, blockPos.y + 1, blockPos.z + 1, offset);
				}
			}
			vertices[5] = BlockShapeCube.Cube[5] + offset + drawPos;
			if (blockPos.x >= Chunk2.ChunkBlockXDimM1 || blockPos.z >= Chunk2.ChunkBlockZDimM1 || !neighborChunks[0, 0].GetVertexOffset(blockPos.x + 1, blockPos.y + 1, blockPos.z + 1, out offset))
			{
				offset = VertexOffsetCalculator.CalculateOffset(neighborBlocks, worldPos, BlockShapeCube.Cube[6]);
				if (blockPos.x < Chunk2.ChunkBlockXDimM1 && blockPos.z < Chunk2.ChunkBlockZDimM1)
				{
					neighborChunks[0, 0].SetVertexOffset(blockPos.x + 1, blockPos.y + 1, blockPos.z + 1, offset);
				}
			}
			vertices[6] = BlockShapeCube.Cube[6] + offset + drawPos;
			if (blockPos.x >= Chunk2.ChunkBlockXDimM1 || blockPos.z >= Chunk2.ChunkBlockZDimM1 || !neighborChunks[0, 0].GetVertexOffset(blockPos.x + 1, blockPos.y, blockPos.z + 1, out offset))
			{
				offset = VertexOffsetCalculator.CalculateOffset(neighborBlocks, worldPos, BlockShapeCube.Cube[7]);
				if (blockPos.x < Chunk2.ChunkBlockXDimM1 && blockPos.z < Chunk2.ChunkBlockZDimM1)
				{
					neighborChunks[0, 0].SetVertexOffset(blockPos.x + 1, blockPos.y, blockPos.z + 1, offset);
				}
			}
			averageYOffset += offset.y;
			vertices[7] = BlockShapeCube.Cube[7] + offset + drawPos;
			// Mean Y shift of the bottom corners; for example, 0.1, 0.2, 0 and -0.1 give 0.05. It
			// is stored against the block below, at blockY - 1.
			averageYOffset /= 4f;
			neighborChunks[0, 0].SetVertexYOffset(blockPos.x, blockPos.y - 1, blockPos.z, averageYOffset);
			return;
		}
		// Without distortion the corners are the plain cube corners, and the offset caches are
		// neither read nor written.
		for (int j = 0; j < vertices.Length; j++)
		{
			vertices[j] = BlockShapeCube.Cube[j] + drawPos;
		}
	}

	/// <summary>
	/// Emits geometry for the local block range from..to of chunk into meshes, at local position
	/// plus offset. A face is rendered by the neighbouring block that owns it, using this cell's
	/// corners and light samples. That happens only when this cell's shape leaves the bit for that
	/// side clear and the neighbour's shape agrees to render the face.
	/// </summary>
	private void BuildChunkRange(UnityEngine.Vector3 offset, Chunk chunk, ChunkMesh[] meshes, Vector3i from, Vector3i to, bool _bCalcAmbientLight, bool _bOnlyCalculateLights)
	{
		ChunkCacheNeighborChunks neighborChunks = new ChunkCacheNeighborChunks(world, chunk);
		// Chunk's world origin: chunk indices shifted by the per-axis size powers, that is,
		// multiplied by the chunk dimensions.
		UnityEngine.Vector3 chunkWorldPos = new UnityEngine.Vector3(chunk.X << Chunk2.ChunkBlockXPow, chunk.Y << Chunk2.ChunkBlockYPow, chunk.Z << Chunk2.ChunkBlockZPow);
		// One corner array and one lighting cache are reused for every cell, so their contents
		// hold only for the cell being processed.
		UnityEngine.Vector3[] vertices = new UnityEngine.Vector3[8];
		UnityEngine.Vector3 drawPos = UnityEngine.Vector3.zero;
		Vector3i blockPos = Vector3i.zero;
		UnityEngine.Vector3 worldPos = UnityEngine.Vector3.zero;
		Lighting3DArray lights = new Lighting3DArray(_bCalcAmbientLight);
		for (int blockX = from.x; blockX <= to.x; blockX++)
		{
			for (int blockZ = from.z; blockZ <= to.z; blockZ++)
			{
				// Reset per column; once a liquid block is met, isLiquid stays true for every
				// lower cell of the same column.
				bool isLiquid = false;
				bool foundSolid = false;
				ChunkCacheNeighborBlocks neighborBlocks = new ChunkCacheNeighborBlocks(neighborChunks, blockX, blockZ);
				// Stored heights of this column and its four side neighbours; WrapToOffset and
				// Chunk(dx,dz) resolve coordinates that step into a neighbouring chunk.
				int height = neighborBlocks.Chunk(0, 0).GetHeight(ChunkData.WrapToOffset(blockX, blockZ));
				int heightXPos = neighborBlocks.Chunk(1, 0).GetHeight(ChunkData.WrapToOffset(blockX + 1, blockZ));
				int heightZNeg = neighborBlocks.Chunk(0, -1).GetHeight(ChunkData.WrapToOffset(blockX, blockZ - 1));
				int heightXNeg = neighborBlocks.Chunk(-1, 0).GetHeight(ChunkData.WrapToOffset(blockX - 1, blockZ));
				int heightZPos = neighborBlocks.Chunk(0, 1).GetHeight(ChunkData.WrapToOffset(blockX, blockZ + 1));
				// Y 0 is never visited. The scan starts one above the tallest of the five columns,
				// capped at 254 and at to.y, so that neighbour faces higher than this column's own
				// top are still reached.
				int minY = Math.Max(from.y, 1);
				int maxY = Math.Min(Math.Max(height, Math.Max(heightXPos, Math.Max(heightZNeg, Math.Max(heightXNeg, heightZPos)))) + 1, 254);
				maxY = Math.Min(to.y, maxY);
				// Walks downward so that height ends one above the topmost non-empty block: if the
				// first non-zero type is at 64, the cell at 65 sets height to 65 and nothing later
				// changes it. If no cell is non-empty, height ends at minY; if the first cell
				// visited is non-empty, the stored value is kept.
				for (int blockY = maxY; blockY >= minY; blockY--)
				{
					BlockValue blockValue = neighborBlocks[0, blockY, 0];
					// This check comes before the invisibility skip, so invisible blocks with a
					// non-zero type also end the height search.
					if (blockValue.Type != 0)
					{
						foundSolid = true;
					}
					if (!foundSolid)
					{
						height = blockY;
					}
					Block block = Block.Blocks[blockValue.Type];
					if (block.Shape.IsInvisible)
					{
						continue;
					}
					if (block.Material.IsLiquid)
					{
						isLiquid = true;
					}
					drawPos = new UnityEngine.Vector3(blockX, blockY, blockZ) + offset;
					blockPos = new Vector3i(blockX, blockY, blockZ);
					worldPos = chunkWorldPos + new UnityEngine.Vector3(blockX, blockY, blockZ);
					CalculateCubeVertices(neighborChunks, neighborBlocks, worldPos, drawPos, blockPos, vertices);
					// Lights-only mode stops here, after the vertices (and so the offset caches)
					// and the height tracking are done.
					if (_bOnlyCalculateLights)
					{
						continue;
					}
					// Moves the shared lighting cache to this cell; the lights[dx,dy,dz] indices
					// below are relative to it.
					lights.SetBlockCacheAndPosition(neighborBlocks, blockPos);
					// The centre sample plus its six axis neighbours, handed to the decoration
					// renderers.
					LightingAround lightingAround = new LightingAround(lights[0, 0, 0], lights[-1, 0, 0], lights[1, 0, 0], lights[0, 0, -1], lights[0, 0, 1], lights[0, -1, 0], lights[0, 1, 0]);
					int facesDrawn = block.Shape.getFacesDrawnFullBitfield(blockValue);
					// Each corner colour below averages the centre light with the three samples
					// sharing that corner in the face's plane. A neighbour with a non-zero
					// LightShades entry is drawn fully bright, with white corners and the top
					// shade.
					if ((facesDrawn & Block.BlockFaceDrawn_South) == 0)
					{
						BlockValue neighbor = neighborBlocks[0, blockY, -1];
						Block neighborBlock = Block.Blocks[neighbor.Type];
						if (neighborBlock.Shape.isRenderFace(neighbor, BlockFace.North, blockValue))
						{
							bool fullBright = Block.LightShades[neighbor.Type] > 0;
							float shade = fullBright ? ChunkMesh.COLOR_TOP : ChunkMesh.COLOR_NORTH;
							// Stability comes from the chunk that holds the neighbour, with its Z
							// wrapped into that chunk.
							byte stability = neighborBlocks.Chunk(0, -1).GetStability(blockX, blockY, World.toBlockXZ(blockZ - 1));
							neighborBlock.Shape.renderFace(neighbor, drawPos, BlockFace.North, new UnityEngine.Vector3[4]
							{
								vertices[3],
								vertices[0],
								vertices[1],
								vertices[2]
							}, new UnityEngine.Color[4]
							{
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[1, 0, 0], lights[1, -1, 0], lights[0, -1, 0], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[-1, 0, 0], lights[0, -1, 0], lights[-1, -1, 0], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[-1, 1, 0], lights[0, 1, 0], lights[-1, 0, 0], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 1, 0], lights[1, 1, 0], lights[1, 0, 0], shade, stability, neighborBlock)
							}, meshes, isLiquid);
						}
					}
					if ((facesDrawn & Block.BlockFaceDrawn_North) == 0)
					{
						BlockValue neighbor = neighborBlocks[0, blockY, 1];
						Block neighborBlock = Block.Blocks[neighbor.Type];
						if (neighborBlock.Shape.isRenderFace(neighbor, BlockFace.South, blockValue))
						{
							bool fullBright = Block.LightShades[neighbor.Type] > 0;
							float shade = fullBright ? ChunkMesh.COLOR_TOP : ChunkMesh.COLOR_SOUTH;
							byte stability = neighborBlocks.Chunk(0, 1).GetStability(blockX, blockY, World.toBlockXZ(blockZ + 1));
							neighborBlock.Shape.renderFace(neighbor, drawPos, BlockFace.South, new UnityEngine.Vector3[4]
							{
								vertices[4],
								vertices[7],
								vertices[6],
								vertices[5]
							}, new UnityEngine.Color[4]
							{
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[-1, 0, 0], lights[0, -1, 0], lights[-1, -1, 0], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[1, 0, 0], lights[1, -1, 0], lights[0, -1, 0], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 1, 0], lights[1, 1, 0], lights[1, 0, 0], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[-1, 1, 0], lights[0, 1, 0], lights[-1, 0, 0], shade, stability, neighborBlock)
							}, meshes, isLiquid);
						}
					}
					if ((facesDrawn & Block.BlockFaceDrawn_West) == 0)
					{
						BlockValue neighbor = neighborBlocks[-1, blockY, 0];
						Block neighborBlock = Block.Blocks[neighbor.Type];
						if (neighborBlock.Shape.isRenderFace(neighbor, BlockFace.East, blockValue))
						{
							bool fullBright = Block.LightShades[neighbor.Type] > 0;
							float shade = fullBright ? ChunkMesh.COLOR_TOP : ChunkMesh.COLOR_EAST;
							byte stability = neighborBlocks.Chunk(-1, 0).GetStability(World.toBlockXZ(blockX - 1), blockY, blockZ);
							neighborBlock.Shape.renderFace(neighbor, drawPos, BlockFace.East, new UnityEngine.Vector3[4]
							{
								vertices[0],
								vertices[4],
								vertices[5],
								vertices[1]
							}, new UnityEngine.Color[4]
							{
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 0, -1], lights[0, -1, 0], lights[0, -1, -1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 0, 1], lights[0, -1, 0], lights[0, -1, 1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 1, 0], lights[0, 1, 1], lights[0, 0, 1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 1, 0], lights[0, 1, -1], lights[0, 0, -1], shade, stability, neighborBlock)
							}, meshes, isLiquid);
						}
					}
					if ((facesDrawn & Block.BlockFaceDrawn_East) == 0)
					{
						BlockValue neighbor = neighborBlocks[1, blockY, 0];
						Block neighborBlock = Block.Blocks[neighbor.Type];
						if (neighborBlock.Shape.isRenderFace(neighbor, BlockFace.West, blockValue))
						{
							bool fullBright = Block.LightShades[neighbor.Type] > 0;
							float shade = fullBright ? ChunkMesh.COLOR_TOP : ChunkMesh.COLOR_WEST;
							byte stability = neighborBlocks.Chunk(1, 0).GetStability(World.toBlockXZ(blockX + 1), blockY, blockZ);
							neighborBlock.Shape.renderFace(neighbor, drawPos, BlockFace.West, new UnityEngine.Vector3[4]
							{
								vertices[7],
								vertices[3],
								vertices[2],
								vertices[6]
							}, new UnityEngine.Color[4]
							{
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 0, 1], lights[0, -1, 0], lights[0, -1, 1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 0, -1], lights[0, -1, 0], lights[0, -1, -1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 1, 0], lights[0, 1, -1], lights[0, 0, -1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 1, 0], lights[0, 1, 1], lights[0, 0, 1], shade, stability, neighborBlock)
							}, meshes, isLiquid);
						}
					}
					if ((facesDrawn & Block.BlockFaceDrawn_Top) == 0)
					{
						BlockValue neighbor = neighborBlocks[0, blockY + 1, 0];
						Block neighborBlock = Block.Blocks[neighbor.Type];
						if (neighborBlock.Shape.isRenderFace(neighbor, BlockFace.Bottom, blockValue))
						{
							bool fullBright = Block.LightShades[neighbor.Type] > 0;
							float shade = fullBright ? ChunkMesh.COLOR_TOP : ChunkMesh.COLOR_BOTTOM;
							byte stability = neighborBlocks.Chunk(0, 0).GetStability(blockX, blockY + 1, blockZ);
							neighborBlock.Shape.renderFace(neighbor, drawPos, BlockFace.Bottom, new UnityEngine.Vector3[4]
							{
								vertices[2],
								vertices[1],
								vertices[5],
								vertices[6]
							}, new UnityEngine.Color[4]
							{
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[1, 0, 0], lights[0, 0, -1], lights[1, 0, -1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 0, -1], lights[-1, 0, 0], lights[-1, 0, -1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[-1, 0, 0], lights[0, 0, 1], lights[-1, 0, 1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[1, 0, 0], lights[0, 0, 1], lights[1, 0, 1], shade, stability, neighborBlock)
							}, meshes, isLiquid);
						}
					}
					if ((facesDrawn & Block.BlockFaceDrawn_Bottom) == 0)
					{
						BlockValue neighbor = neighborBlocks[0, blockY - 1, 0];
						Block neighborBlock = Block.Blocks[neighbor.Type];
						if (neighborBlock.Shape.isRenderFace(neighbor, BlockFace.Top, blockValue))
						{
							bool fullBright = Block.LightShades[neighbor.Type] > 0;
							// Both branches give COLOR_TOP, so an upward face has the same shade
							// whether or not it is fully bright.
							float shade = fullBright ? ChunkMesh.COLOR_TOP : ChunkMesh.COLOR_TOP;
							byte stability = neighborBlocks.Chunk(0, 0).GetStability(blockX, blockY - 1, blockZ);
							neighborBlock.Shape.renderFace(neighbor, drawPos, BlockFace.Top, new UnityEngine.Vector3[4]
							{
								vertices[0],
								vertices[3],
								vertices[7],
								vertices[4]
							}, new UnityEngine.Color[4]
							{
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[0, 0, -1], lights[-1, 0, 0], lights[-1, 0, -1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[1, 0, 0], lights[0, 0, -1], lights[1, 0, -1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[1, 0, 0], lights[0, 0, 1], lights[1, 0, 1], shade, stability, neighborBlock),
								fullBright ? UnityEngine.Color.white : AverageLightColor(lights[0, 0, 0], lights[-1, 0, 0], lights[0, 0, 1], lights[-1, 0, 1], shade, stability, neighborBlock)
							}, meshes, isLiquid);
							// Top decorations of the block below are drawn only together with its
							// visible top face.
							if (neighborBlock.Shape.isRenderTopDecorations())
							{
								neighborBlock.Shape.renderTopDecorations(neighbor, drawPos, vertices, lightingAround, meshes);
							}
						}
					}
					// Inner decorations of this block are drawn regardless of its faces, using its
					// own value and the shared corners.
					if (block.Shape.isRenderInnerDecoration())
					{
						block.Shape.renderInnerDecorations(blockValue, drawPos, vertices, lightingAround, meshes);
					}
				}
				// Height is written after the column walk, and only when the range is the whole
				// column: a slice of it, such as BuildMeshesAroundPosition's, may start in an air
				// pocket below the surface. The cast to byte keeps it within the 254 cap.
				if (from.y == 0 && to.y == Chunk2.ChunkBlockYDimM1)
				{
					neighborBlocks.Chunk(0, 0).SetHeight(blockX, blockZ, (byte)height);
				}
			}
		}
	}
}
