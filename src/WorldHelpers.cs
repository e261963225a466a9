/// <summary>
/// Static helpers keep no fields, so they can be called in any order. They cover world-related
/// work: building a collider from chunk geometry, handling physics and hit objects on models,
/// drawing debug paths, setting up world save files under Data/Worlds, and turning a world tick
/// count into a day, an hour and a minute.
/// </summary>
public class WorldHelpers {
    /// <summary>
    /// When no GameObject is given, a new one is made at _position; a given one is used without
    /// being moved. A positive _lifetime attaches a TemporaryObject with that life. The collider
    /// mesh gets only vertices and indices, and the whole object tree is put on the ignore-raycast
    /// layer.
    /// </summary>
    public static UnityEngine.GameObject BuildChunkColliderObject(
      Chunk2 _world,
      UnityEngine.Vector3 _position,
      int _radius,
      float _lifetime,
      UnityEngine.GameObject _gameObject)
    {
        if (_gameObject == null)
        {
            _gameObject = new UnityEngine.GameObject();
            _gameObject.transform.position = _position;
        }
        if (_lifetime > 0f)
        {
            _gameObject.AddComponent<TemporaryObject>().life = _lifetime;
        }
        UnityEngine.MeshCollider meshCollider = _gameObject.AddComponent<UnityEngine.MeshCollider>();
        ChunkMesh colliderMesh = new ChunkMesh();
        ChunkMesh unusedMesh = new ChunkMesh();
        ChunkMesh[] chunkMeshArray = new ChunkMesh[BlockDescriptions.MESH_TOTAL];
        // Grass, leaves, decals and water go into unusedMesh, which is thrown away, so only the
        // remaining solid meshes in colliderMesh end up in the collider.
        for (int index = 0; index < chunkMeshArray.Length; ++index)
            chunkMeshArray[index] = index != BlockDescriptions.MESH_GRASS && index != BlockDescriptions.MESH_LEAVES && (index != BlockDescriptions.MESH_DECALS && index != BlockDescriptions.MESH_WATER) ? colliderMesh : unusedMesh;
        new ChunkMeshBuilder(_world).BuildMeshesAroundPosition(_position, _radius, chunkMeshArray, false);
        UnityEngine.Mesh mesh = new UnityEngine.Mesh();
        mesh.vertices = colliderMesh.Vertices.ToArray();
        mesh.triangles = colliderMesh.Indices.ToArray();
        meshCollider.sharedMesh = mesh;
        GamePaths.SetLayerRecursively(_gameObject, Constants.cLayerIgnoreRaycast);
        return _gameObject;
    }
    /// <summary>
    /// Disabling makes every child rigidbody kinematic and turns off every child collider; gravity
    /// follows _bUseGravity either way.
    /// </summary>
    public static void SetRigidbodiesEnabled(
      UnityEngine.GameObject _model,
      bool _bEnable,
      bool _bUseGravity)
    {
        foreach (UnityEngine.Rigidbody rigidbody in _model.GetComponentsInChildren<UnityEngine.Rigidbody>()) {
            rigidbody.isKinematic = !_bEnable;
            rigidbody.useGravity = _bUseGravity;
        }
        foreach (UnityEngine.Collider collider in _model.GetComponentsInChildren<UnityEngine.Collider>())
            collider.enabled = _bEnable;
    }
    /// <summary>
    /// Tags not starting with E_BP_ return the hit transform itself. Otherwise a
    /// RootTransformReference gives the root, and without one the fourth ancestor is used, so such
    /// objects need that depth.
    /// </summary>
    public static UnityEngine.Transform ResolveHitTransform(
      string _tag,
      UnityEngine.Transform _hitTransform)
    {
        if (!_tag.StartsWith("E_BP_"))
            return _hitTransform;
        RootTransformReference component = _hitTransform.GetComponent<RootTransformReference>();
        if (component != null)
            return component.RootTransform;
        return _hitTransform.parent.parent.parent.parent;
    }
    /// <summary>
    /// A 0.4-radius sphere at the block's position, raised half a unit, is tested; any collider not
    /// tagged WorldMesh or Item counts as an obstruction.
    /// </summary>
    public static bool IsBlockObstructed(
      Vector3i _focusedPos)
    {
        UnityEngine.Vector3 pos = World.blockToTransformPos(_focusedPos) + new UnityEngine.Vector3(0.0f, 0.5f, 0.0f);
        foreach (UnityEngine.Collider collider in UnityEngine.Physics.OverlapSphere(pos, 0.4f)) {
            if (!collider.CompareTag("WorldMesh") && !collider.CompareTag("Item"))
                return true;
        }
        return false;
    }
    /// <summary>
    /// In non-release builds, chained lines run from the entity through each path point for five
    /// seconds, with points shifted 0.5 on x and z to block centres.
    /// </summary>
    public static void DrawPathDebug(
      EntityBase _entity,
      PathFollower _path,
      UnityEngine.Color _color) {
        if (_path == null)
            return;
        if (Constants.IS_RELEASE)
            return;
        UnityEngine.Vector3 start = new UnityEngine.Vector3(_entity.PosX, _entity.PosY, _entity.PosZ);
        for (int index = 0; index < _path.GetPointCount(); ++index) {
            UnityEngine.Vector3 end = new UnityEngine.Vector3(_path.GetPoint(index).X + 0.5f, _path.GetPoint(index).Y, _path.GetPoint(index).Z + 0.5f);
            UnityEngine.Debug.DrawLine(start, end, _color, 5f);
            start = end;
        }
    }
    public static void PrepareWorldSave(
      string _levelName,
      string _gameName,
      bool _bSpawnBiomeEntities,
      bool _bSpawnPOIEntites,
      bool _bSpawnDynamicEntities) {
        // The template world lives in worldDir and this save in saveDir under its Saves folder. An
        // existing save is deleted outright before a fresh header is written.
        string worldDir = GamePaths.GetPath("Data/Worlds") + "/" + _levelName;
        string saveDir = worldDir + "/Saves/" + _gameName;
        if (System.IO.Directory.Exists(saveDir)) {
            System.IO.Directory.Delete(saveDir, true);
            System.Threading.Thread.Sleep(500);
        }
        if (!System.IO.Directory.Exists(worldDir))
            System.IO.Directory.CreateDirectory(worldDir);
        if (!System.IO.Directory.Exists(saveDir))
            System.IO.Directory.CreateDirectory(saveDir);
        // The header is read from the template's main.ttw, gets the three spawn flags and next
        // entity id 270, and is written as the save's main.ttw.
        WorldFileHeader worldFileHeader = new WorldFileHeader();
        worldFileHeader.Load(worldDir + "/main.ttw");
        worldFileHeader.bSpawnBiomeEntities = _bSpawnBiomeEntities;
        worldFileHeader.bSpawnPOIEntites = _bSpawnPOIEntites;
        worldFileHeader.bSpawnDynamicEntites = _bSpawnDynamicEntities;
        worldFileHeader.nextEntityID = 270;
        worldFileHeader.Save(saveDir + "/main.ttw");
    }
    public static void GenerateFlatWorld(
      string _levelName,
      int _dim)
    {
        World world = new World(null, new WorldChunkCache(), null, true);
        // Bounds are in chunks and centred on zero. For example, _dim 8 gives -4..4 on each axis,
        // and the loops below include both ends, so 9 x 9 chunks are made.
        world.posWorldMin.x = -_dim / 2;
        world.posWorldMin.y = -_dim / 2;
        world.posWorldMax.x = _dim / 2;
        world.posWorldMax.y = _dim / 2;
        // The header is saved first. Then every chunk in the bounds is requested from the flat
        // provider, with posWorldMin.y and posWorldMax.y bounding z, before MakePersistent is
        // called.
        IChunkProvider chunkProvider = new ChunkProviderGenerateFlat(_dim, _levelName, "Default");
        chunkProvider.Init(world);
        WorldFileHeader worldFileHeader = new WorldFileHeader();
        worldFileHeader.SetFrom(world, chunkProvider);
        worldFileHeader.Save(GamePaths.GetPath("Data/Worlds") + "/" + _levelName + "/main.ttw");
        for (int x = world.posWorldMin.x; x <= world.posWorldMax.x; ++x) {
            for (int z = world.posWorldMin.y; z <= world.posWorldMax.y; ++z)
                chunkProvider.GetChunk(x, z);
        }
        chunkProvider.MakePersistent();
    }
    /// <summary>
    /// A day is 24000 ticks, offset by 8000, so tick 0 is day 1 at hour 8, and tick 16000 starts
    /// day 2.
    /// </summary>
    public static int GetWorldDay(
      ulong _worldTime)
    {
        return (int)(((long)_worldTime + 8000L) / 24000L + 1L);
    }
    /// <summary>
    /// Tick 5500 gives (5500 + 8000) % 24000 / 1000 = 13.
    /// </summary>
    public static int GetWorldHour(
      ulong _worldTime)
    {
        return (int)(((long)_worldTime + 8000L) % 24000L / 1000L);
    }
    /// <summary>
    /// The ticks left within the hour are scaled to 60: tick 5500 gives 13500 % 1000 = 500, which
    /// is 30 minutes.
    /// </summary>
    public static int GetWorldMinute(
      ulong _worldTime)
    {
        return (int)((double)((long)_worldTime + 8000L) % 1000.0 / 1000.0 * 60.0);
    }
}
