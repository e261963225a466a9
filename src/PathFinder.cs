/// <summary>
/// Finds a walking route between blocks with an A* search and returns it as a PathFollower.
/// CreatePathToPosition turns the entity and the target into block coordinates and a size box.
/// FindPath expands nodes from the open set, and FindNeighbors and GetSafePoint pick the four
/// horizontal moves, with a step up of one block or a drop of at most three. GetPassability tests
/// every block of the box against the door, window and water settings. Nodes come from nodeMap, so
/// each coordinate has one node per search, and CreatePathToPosition clears both the map and the
/// open set at the start of each call.
/// </summary>
public class PathFinder
{
    private IBlockAccess blockAccess;

    /// <summary>
    /// Priority queue of nodes still to expand; each node enters with its TotalCost, and
    /// ChangeDistance lowers that value when a cheaper route is found.
    /// </summary>
    private PathPointHeap openSet = new PathPointHeap();

    /// <summary>
    /// Maps packed coordinates to nodes, so the Parent, Cost and Visited values set on a node are
    /// found again when the same block is reached from another side.
    /// </summary>
    private IntObjectMap nodeMap = new IntObjectMap();

    /// <summary>
    /// Scratch buffer reused by every FindNeighbors call; only its first four slots are ever
    /// filled, and FindPath reads them before the next call overwrites them.
    /// </summary>
    private PathNode[] neighbors = new PathNode[32];

    /// <summary>
    /// When false, any block tagged Door makes GetPassability return 0.
    /// </summary>
    private bool isWoodenDoorAllowed;

    /// <summary>
    /// Lets doors and windows pass GetPassability even when they block movement.
    /// </summary>
    private bool isMovementBlockAllowed;

    /// <summary>
    /// Makes liquid in the box fail GetPassability and makes GetSafePoint refuse a fall onto
    /// liquid.
    /// </summary>
    private bool avoidsWater;

    /// <summary>
    /// Enables raising the start above liquid in CreatePathToPosition.
    /// </summary>
    private bool canEntityDrown;

    public PathFinder(IBlockAccess _blockAccess, bool _isWoodenDoorAllowed, bool _isMovementBlockAllowed, bool _avoidsWater, bool _canEntityDrown)
    {
        blockAccess = _blockAccess;
        isWoodenDoorAllowed = _isWoodenDoorAllowed;
        isMovementBlockAllowed = _isMovementBlockAllowed;
        avoidsWater = _avoidsWater;
        canEntityDrown = _canEntityDrown;
    }

    public PathFollower CreatePathTo(EntityBase _fromEntity, EntityBase _toEntity, float _distance)
    {
        // Targets the other entity's feet: its X and Z position and the bottom of its box.
        return CreatePathToPosition(_fromEntity, _toEntity.PosX, _toEntity.EntityBox.minY, _toEntity.PosZ, _distance);
    }

    public PathFollower CreatePathTo(EntityBase _entity, int _x, int _y, int _z, float _distance)
    {
        // Adds 0.5 to aim at the centre of block (x, y, z); CreatePathToPosition floors it back
        // after shifting by half the entity's size.
        return CreatePathToPosition(_entity, _x + 0.5f, _y + 0.5f, _z + 0.5f, _distance);
    }

    private PathFollower CreatePathToPosition(EntityBase entity, double x, double y, double z, float distance)
    {
        openSet.Clear();
        nodeMap.Clear();
        bool wasAvoidingWater = avoidsWater;
        int startY;
        // An entity that can drown and is in water starts from the first non-liquid block above it
        // in its column, and water avoidance is lifted for this one search so the route can leave
        // the water; the old setting is restored after FindPath.
        if (canEntityDrown && entity.IsInWater())
        {
            startY = (int) entity.EntityBox.minY;
            int blockType = blockAccess.GetBlock(MathUtil.FloorToInt(entity.PosX), startY, MathUtil.FloorToInt(entity.PosZ)).Type;
            while (Block.Blocks[blockType].Material.IsLiquid)
            {
                startY++;
                blockType = blockAccess.GetBlock(MathUtil.FloorToInt(entity.PosX), startY, MathUtil.FloorToInt(entity.PosZ)).Type;
            }
            wasAvoidingWater = avoidsWater;
            avoidsWater = false;
        }
        else
        {
            // Rounds the box bottom to the nearest block: minY 64.4 gives 64, and 64.6 gives 65.
            startY = MathUtil.FloorToInt(entity.EntityBox.minY + 0.5);
        }
        PathNode startNode = GetNode(MathUtil.FloorToInt(entity.EntityBox.minX), startY, MathUtil.FloorToInt(entity.EntityBox.minZ));
        // Shifts the target by half the entity's width and depth, so the end node is the corner
        // the box would occupy; target X 5.5 with width 0.6 gives floor(5.2) = 5.
        PathNode endNode = GetNode(MathUtil.FloorToInt(x - entity.width / 2f), MathUtil.FloorToInt(y), MathUtil.FloorToInt(z - entity.depth / 2f));
        // Uses a PathNode as a size box in blocks, each dimension plus one and floored: width 0.6
        // gives 1, height 1.8 gives 2, width 1.0 gives 2.
        PathNode entitySize = new PathNode(MathUtil.FloorToInt(entity.width + 1f), MathUtil.FloorToInt(entity.height + 1f), MathUtil.FloorToInt(entity.depth + 1f));
        PathFollower path = FindPath(entity, startNode, endNode, entitySize, distance);
        avoidsWater = wasAvoidingWater;
        return path;
    }

    /// <summary>
    /// Cost is the distance travelled, Heuristic the straight distance to end, and TotalCost their
    /// sum. When end is never dequeued, the result leads to the expanded node that came closest to
    /// end instead.
    /// </summary>
    private PathFollower FindPath(EntityBase entity, PathNode start, PathNode end, PathNode size, float maxDistance)
    {
        start.Cost = 0f;
        start.Heuristic = start.DistanceTo(end);
        start.TotalCost = start.Heuristic;
        openSet.Clear();
        openSet.AddPoint(start);
        PathNode closest = start;
        while (!openSet.IsEmpty())
        {
            PathNode current = openSet.Dequeue();
            // When start and end are the same block, the first dequeue ends the search with a
            // one-node path.
            if (current.Equals(end))
            {
                return BuildPath(start, end);
            }
            // The comparison is strict, so the first node found at a given distance is kept.
            if (current.DistanceTo(end) < closest.DistanceTo(end))
            {
                closest = current;
            }
            // Marking the node here keeps FindNeighbors from returning it again; the start is
            // marked before any neighbor is processed, so its Parent is never set and BuildPath
            // stops there.
            current.Visited = true;
            int count = FindNeighbors(entity, current, size, end, maxDistance);
            int index = 0;
            while (index < count)
            {
                PathNode neighbor = neighbors[index];
                // Example: current Cost 3 and a neighbor 1 block away give 4; a queued neighbor
                // with Cost 5 is then re-parented and lowered to 4.
                float cost = current.Cost + current.DistanceTo(neighbor);
                // Nodes for which IsIndexed is false go in with AddPoint; indexed ones are only
                // re-parented through ChangeDistance when this route is cheaper.
                if (!neighbor.IsIndexed() || cost < neighbor.Cost)
                {
                    neighbor.Parent = current;
                    neighbor.Cost = cost;
                    neighbor.Heuristic = neighbor.DistanceTo(end);
                    if (neighbor.IsIndexed())
                    {
                        openSet.ChangeDistance(neighbor, neighbor.Cost + neighbor.Heuristic);
                    }
                    else
                    {
                        neighbor.TotalCost = neighbor.Cost + neighbor.Heuristic;
                        openSet.AddPoint(neighbor);
                    }
                }
                index++;
            }
        }
        // Null means no expanded node got closer to end than the start did.
        if (ReferenceEquals(closest, start))
        {
            return null;
        }
        return BuildPath(start, closest);
    }

    /// <summary>
    /// Keeps a move only if GetSafePoint finds a node to stand on, that node is not yet expanded,
    /// and it lies within maxDistance of the target rather than of the start.
    /// </summary>
    private int FindNeighbors(EntityBase entity, PathNode node, PathNode size, PathNode target, float maxDistance)
    {
        int count = 0;
        int stepUp = 0;
        // A step up is allowed only when the box one block above the current node is fully open
        // and dry; a liquid result of 2 gives no step.
        if (GetPassability(entity, node.X, node.Y + 1, node.Z, size) == 1)
        {
            stepUp = 1;
        }
        PathNode south = GetSafePoint(entity, node.X, node.Y, node.Z + 1, size, stepUp);
        PathNode west = GetSafePoint(entity, node.X - 1, node.Y, node.Z, size, stepUp);
        PathNode east = GetSafePoint(entity, node.X + 1, node.Y, node.Z, size, stepUp);
        PathNode north = GetSafePoint(entity, node.X, node.Y, node.Z - 1, size, stepUp);
        if (south != null && !south.Visited && south.DistanceTo(target) < maxDistance)
        {
            neighbors[count++] = south;
        }
        if (west != null && !west.Visited && west.DistanceTo(target) < maxDistance)
        {
            neighbors[count++] = west;
        }
        if (east != null && !east.Visited && east.DistanceTo(target) < maxDistance)
        {
            neighbors[count++] = east;
        }
        if (north != null && !north.Visited && north.DistanceTo(target) < maxDistance)
        {
            neighbors[count++] = north;
        }
        return count;
    }

    /// <summary>
    /// Turns a horizontal move to (x, y, z) into the node the entity ends up on, after any step up
    /// or fall, or null.
    /// </summary>
    private PathNode GetSafePoint(EntityBase entity, int x, int y, int z, PathNode size, int stepUp)
    {
        PathNode node = null;
        int passability = GetPassability(entity, x, y, z, size);
        // A box containing liquid is returned at once, without the step-up or fall checks below.
        if (passability == 2)
        {
            return GetNode(x, y, z);
        }
        if (passability == 1)
        {
            node = GetNode(x, y, z);
        }
        // When the box at the same height is not open, tries it stepUp blocks higher if that box
        // is fully open.
        if (node == null && stepUp > 0 && passability != -3 && passability != -4 && GetPassability(entity, x, y + stepUp, z, size) == 1)
        {
            node = GetNode(x, y + stepUp, z);
            y += stepUp;
        }
        if (node != null)
        {
            // Falls while the box below is open: from y 10, with open boxes at 9, 8 and 7 and a
            // blocked one at 6, the node ends at 7; a fourth open box below returns null, so drops
            // of at most three blocks are kept.
            int fallDistance = 0;
            int below = 0;
            while (y > 0)
            {
                below = GetPassability(entity, x, y - 1, z, size);
                // With avoidsWater set, a move that would land or fall into liquid is refused.
                if (avoidsWater && below == -1)
                {
                    return null;
                }
                if (below != 1)
                {
                    break;
                }
                if (++fallDistance >= 4)
                {
                    return null;
                }
                // At y 0 no node is taken, so the node stays at y 1.
                if (--y > 0)
                {
                    node = GetNode(x, y, z);
                }
            }
            if (below == -2)
            {
                return null;
            }
        }
        return node;
    }

    /// <summary>
    /// Returns the one node for these coordinates and creates it on first request; nodes and their
    /// search state last until the next CreatePathToPosition clears the map.
    /// </summary>
    private PathNode GetNode(int x, int y, int z)
    {
        int key = PathNode.PackCoordinates(x, y, z);
        PathNode node = (PathNode) nodeMap.Lookup(key);
        if (node == null)
        {
            node = new PathNode(x, y, z);
            nodeMap.Put(key, node);
        }
        return node;
    }

    /// <summary>
    /// Checks every cell of the size box from the corner (x, y, z). Returns 1 when all are open, 2
    /// when open but some cell is liquid, 0 on the first blocking cell, and -1 on liquid while
    /// avoidsWater is set.
    /// </summary>
    private int GetPassability(EntityBase entity, int x, int y, int z, PathNode size)
    {
        // Set when liquid is passed while avoidsWater is off; the scan still goes on, so a later
        // blocking block can still give 0.
        bool inLiquid = false;
        for (int bx = x; bx < x + size.X; bx++)
        {
            for (int by = y; by < y + size.Y; by++)
            {
                for (int bz = z; bz < z + size.Z; bz++)
                {
                    BlockValue blockValue = blockAccess.GetBlock(bx, by, bz);
                    int type = blockValue.Type;
                    Block block = Block.Blocks[type];
                    // Type 0 or below counts as empty and is skipped.
                    if (type <= 0)
                    {
                        continue;
                    }
                    // After setting the flag, a liquid block still goes through the movement test
                    // below, so liquid that blocks movement gives 0.
                    if (block.Material.IsLiquid)
                    {
                        if (!avoidsWater)
                        {
                            inLiquid = true;
                        }
                        else
                        {
                            return -1;
                        }
                    } else if (!isWoodenDoorAllowed && Block.Blocks[type].HasTag(BlockTags.Door))
                    {
                        return 0;
                    }
                    // A block passes when it does not block movement, or when
                    // isMovementBlockAllowed is set and it is a door or window; with wooden doors
                    // disallowed, any door has already returned 0.
                    if (!block.IsMovementBlocked(new Vector3i(bx, by, bz), blockValue, entity) || isMovementBlockAllowed && (Block.Blocks[type].HasTag(BlockTags.Door) || Block.Blocks[type].HasTag(BlockTags.Window)))
                    {
                        continue;
                    }
                    return 0;
                }
            }
        }
        return inLiquid ? 2 : 1;
    }

    /// <summary>
    /// First counts the nodes from end back along Parent, then fills the array from its last slot
    /// down, so it runs start to end: end with parent a, and a with parent start, give [start, a,
    /// end].
    /// </summary>
    private PathFollower BuildPath(PathNode start, PathNode end)
    {
        int length = 1;
        for (PathNode node = end; node.Parent != null; node = node.Parent)
        {
            length++;
        }
        PathNode[] nodes = new PathNode[length];
        PathNode current = end;
        nodes[--length] = current;
        while (current.Parent != null)
        {
            current = current.Parent;
            nodes[--length] = current;
        }
        return new PathFollower(nodes);
    }
}
