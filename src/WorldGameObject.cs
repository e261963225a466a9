/*
 * Finds the scene's sun, moon, sky, cloud, horizon and border objects by name in Awake, so Start
 * can use the game manager it stores there. Start does nothing on a dedicated server. Otherwise it
 * scales the border box to the world, builds sky and ground planes, and surrounds the world with
 * four water strips, each with a ground plane beneath it. Update runs its work at most once per
 * 0.8-second timer. Each time, it shows or hides every loaded chunk's water, grass, decal and
 * leaves meshes by the chunk's squared distance from the local player.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldGameObject : MonoBehaviour {

    public Transform prefabWorldPlane;
    public Transform prefabSkyPlane;
    public Material materialWaterPlane;
    public Material materialGroundPlane;
    public Transform m_GroundPlane;
    public Transform m_SkyPlane;
    public Transform m_CloudPlane;
    public Transform m_Horizon;
    public Transform m_SunAndMoonPlane;
    public Transform m_LightSun;
    public Transform m_Moon;
    public Transform m_SunAndMoonLight;
    public Transform m_PlaneMoon;
    public Transform m_PlaneSun;
    public Transform m_LevelBorderBox;
    public Chunk chunk;
    public List<Transform> m_WaterPlanes = new List<Transform>();

    private GameManager m_GameManager;

    private CountdownTimer m_UpdateTimer = new CountdownTimer(0.8f);

    protected void Awake()
    {
        // If any object named below is absent, GameObject.Find returns null and reading its
        // transform throws, so the scene must hold all of them.
        m_GameManager = (GameManager)FindObjectOfType(typeof(GameManager));

        m_SunAndMoonPlane = GameObject.Find("SunAndMoon").transform;
        m_PlaneMoon = m_SunAndMoonPlane.Find("PlaneMoon").transform;
        m_PlaneSun = m_SunAndMoonPlane.Find("PlaneSun").transform;
        m_SunAndMoonLight = GameObject.Find("SunAndMoonLight").transform;
        m_LightSun = m_SunAndMoonLight.Find("LightSun").transform;
        m_Moon = m_SunAndMoonLight.Find("LightMoon").transform;
        m_CloudPlane =  GameObject.Find("Sky/Clouds").transform;
        m_Horizon =  GameObject.Find("Sky/Horizon").transform;
        m_LevelBorderBox = GameObject.Find("BorderCube").transform;
    }

    /// <summary>
    /// A game with a screen shows the world: the level border box, the sky and ground planes,
    /// and the water planes round the world as far as the chunks are seen (8 chunks).
    /// </summary>
    protected void Start()
    {
        World world = m_GameManager.World;
        if (GameManager.IsDedicatedServer)
        {
            return;
        }
        // posWorldMin and posWorldMax are inclusive chunk coordinates, hence the +1: min 0 and max
        // 3 give 4 chunks times the chunk width in blocks; the Z extent comes from the vector's y.
        float worldXDim = (world.posWorldMax.x - world.posWorldMin.x + 1) * Chunk2.ChunkBlockXDim;
        float worldZDim = (world.posWorldMax.y - world.posWorldMin.y + 1) * Chunk2.ChunkBlockZDim;
        float waterSize = 8 * Chunk2.ChunkBlockXDim;
        CreateLevelBorderBox(world);
        // The plane covers the larger world side plus a water strip on each side, divided by 10: a
        // largest side of 64 with water 128 gives a scale of (64 + 256) / 10 = 32.
        CreateSkyAndGroundPlane((Mathf.Max(worldXDim, worldZDim) + 2 * waterSize) / 10f);
        // The world's origin in blocks is its minimum chunk coordinate times the chunk dimension.
        SetColliders(world.posWorldMin.x * Chunk2.ChunkBlockXDim, world.posWorldMin.y * Chunk2.ChunkBlockZDim, worldXDim, worldZDim, waterSize, waterSize);
    }

    public void CreateLevelBorderBox(World _world)
    {
        RenderCube renderCube = m_LevelBorderBox.GetComponent<RenderCube>();
        if(renderCube != null)
        {
            // When both corners are zero the box keeps its scene scale; only the scale is changed
            // here, never the position.
            if (_world.posWorldMin != Vector2i.zero || _world.posWorldMax != Vector2i.zero)
            {
                float worldSizeX = (_world.posWorldMax.x - _world.posWorldMin.x + 1) * Chunk2.ChunkBlockXDim;
                float worldSizeZ = (_world.posWorldMax.y - _world.posWorldMin.y + 1) * Chunk2.ChunkBlockZDim;
                m_LevelBorderBox.localScale = new Vector3(worldSizeX - 0.01f, 500f, worldSizeZ - 0.01f);
            }
        }
    }
    public void CreateSkyAndGroundPlane(float _size)
    {
        // Each call instantiates new planes; the ground is placed at the origin, not centred on
        // the world.
        m_GroundPlane= Instantiate(prefabWorldPlane, new Vector3(0 , 0, 0), Quaternion.identity) as Transform;
        m_GroundPlane.name = "PlaneGround";
        m_GroundPlane.localScale = new Vector3(_size, 1, _size);

        m_SkyPlane= Instantiate(prefabSkyPlane, new Vector3(0, 330, 0 ), Quaternion.identity) as Transform;
        m_SkyPlane.name = "PlaneSky";
        m_SkyPlane.parent = GameObject.Find("Sky").transform;
        m_SkyPlane.localScale = new Vector3(_size, 1, _size);
        // Turned 180 degrees about X so the plane at height 330 faces downward.
        m_SkyPlane.eulerAngles = new Vector3(180, 0, 0);

    }

    /// <summary>
    /// West and east strips run the world's Z length plus both strip widths, so they cover the
    /// corners; north and south span only the world's X width, so corners are not covered twice.
    /// With world 64 by 32 and water 128, west and east are 128 by 288, north and south 64 by 128.
    /// </summary>
    public void SetColliders (float _worldX , float _worldZ , float _worldXDim , float _worldZDim, float _waterSize , float _bDistance )
    {

        float hSize = _waterSize;
        float hDim = 2 * _waterSize + _worldZDim;
        // Centred half a strip west of the world's west edge and at the world's Z midpoint.
        AddCollider(_worldX - 0.5f * hSize, _worldZ + _worldZDim / 2, (hSize / 10), (hDim / 10), hSize, hDim, "WaterPlaneW");

        hSize = _waterSize;
        hDim = 2 * _waterSize + _worldZDim;
        AddCollider(_worldX + _worldXDim + 0.5f * hSize, _worldZ + _worldZDim / 2, (hSize / 10), (hDim / 10), hSize, hDim, "WaterPlaneE");

        hSize = _worldXDim;
        hDim = _waterSize;
        AddCollider(_worldX + _worldXDim / 2, _worldZ + _worldZDim + _waterSize / 2, (hSize / 10), (hDim / 10), hSize, hDim, "WaterPlaneN");

        hSize = _worldXDim;
        hDim = _waterSize;
        AddCollider(_worldX + _worldXDim / 2, _worldZ - _waterSize / 2, (hSize / 10), (hDim / 10), hSize, hDim, "WaterPlaneS");


    }


    /// <summary>
    /// Builds two planes for one strip: a water plane at water level with a MeshCollider, kept in
    /// m_WaterPlanes, and a plain ground plane 12 units below it, without a collider. Both are
    /// scaled by the block size over 10, and their textures repeat hSize by hDim times across each
    /// plane.
    /// </summary>
    void AddCollider( float _x , float _z , float _px , float _pz , float hSize , float hDim , string _name)
    {

        Transform borderPlanesT  = GameObject.Find("BorderPlanes").transform;
        
        Transform WPlaneT = Instantiate(prefabWorldPlane, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        WPlaneT.localScale = new Vector3(_px, 1, _pz);
        WPlaneT.position = new Vector3(_x, Chunk2.WaterLevel , _z);
        // Reading renderer.material gives this plane its own material copy, so the texture scale
        // set next affects only this plane.
        WPlaneT.renderer.material = materialWaterPlane;
        WPlaneT.renderer.material.mainTextureScale = new Vector2(hSize, hDim);
        WPlaneT.name = _name;
        WPlaneT.gameObject.AddComponent<MeshCollider>();
        WPlaneT.parent = borderPlanesT;
        m_WaterPlanes.Add(WPlaneT);

        Transform PlaneT = Instantiate(prefabWorldPlane, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        PlaneT.localScale = new Vector3(_px, 1, _pz);
        PlaneT.position = new Vector3(_x, Chunk2.WaterLevel - 12f, _z);
        PlaneT.renderer.material = materialGroundPlane;
        PlaneT.renderer.material.mainTextureScale = new Vector2(hSize, hDim);
        PlaneT.name = _name + "Ground";
        PlaneT.parent = borderPlanesT;
    }

    void SetBoxTransform(Transform box, Vector3 pos, Vector3 dim)
    {
        // pos is the box's minimum corner and the box is centred at pos plus half of dim: pos
        // (0,0,0) with dim (10,4,6) puts the centre at (5,2,3).
        box.position = new Vector3(pos.x + dim.x / 2, pos.y + dim.y / 2, pos.z + dim.z / 2);
        box.localScale = new Vector3(dim.x, dim.y, dim.z);
    }


    protected void Update()
    {
		// Nothing is done until the local player and the chunk manager exist.
		if (m_GameManager.ss.myEntityPlayerMP == null) {
			return;
		}

		if (m_GameManager.m_ChunkManager == null)
        {
            return;
        }

        // The distance pass runs only when the timer has run out; restarting it spaces passes 0.8
        // seconds apart.
        if (!m_UpdateTimer.HasPassed())
        {
            return;
        }
        m_UpdateTimer.Restart();

        // Floored before the shift, so x -0.5 is in block -1 and chunk -1.
        int playerChunkX = MathUtil.FloorToInt(m_GameManager.ss.myEntityPlayerMP.PosX) >> Chunk2.ChunkBlockXPow;
        int playerChunkZ = MathUtil.FloorToInt(m_GameManager.ss.myEntityPlayerMP.PosZ) >> Chunk2.ChunkBlockZPow;
        foreach (ChunkGameObject current in m_GameManager.m_ChunkManager.GetChunks())
        {
            // Squared distance in chunks: an offset of (3,4) gives 25, which hides water (needs
            // under 25) but shows grass and decals (under 49) and leaves (under 64). This gives
            // radii of under 5, 7 and 8 chunks.
            int chunkDistanceSqr = (playerChunkX - current.chunk.X) * (playerChunkX - current.chunk.X) + (playerChunkZ - current.chunk.Z) * (playerChunkZ - current.chunk.Z);
            bool showTransparentMesh = chunkDistanceSqr < 25;
            bool showGrassMesh = chunkDistanceSqr < 49;
            bool showLeavesMesh = chunkDistanceSqr < 64;
            // SetActive is called only when the mesh's state must change, so unchanged chunks cost
            // just a comparison each pass.
            if (current.m_MeshesGO[BlockDescriptions.MESH_WATER].activeSelf != showTransparentMesh)
            {
                current.m_MeshesGO[BlockDescriptions.MESH_WATER].SetActive(showTransparentMesh);
            }
            if (current.m_MeshesGO[BlockDescriptions.MESH_GRASS].activeSelf != showGrassMesh)
            {
                current.m_MeshesGO[BlockDescriptions.MESH_GRASS].SetActive(showGrassMesh);
            }
            // Decals share the grass threshold.
            if (current.m_MeshesGO[BlockDescriptions.MESH_DECALS].activeSelf != showGrassMesh)
            {
                current.m_MeshesGO[BlockDescriptions.MESH_DECALS].SetActive(showGrassMesh);
            }
            if (current.m_MeshesGO[BlockDescriptions.MESH_LEAVES].activeSelf != showLeavesMesh)
            {
                current.m_MeshesGO[BlockDescriptions.MESH_LEAVES].SetActive(showLeavesMesh);
            }
        }
    }

}
