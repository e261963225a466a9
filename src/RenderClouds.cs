/// <summary>
/// Builds a flat, textured cloud mesh around the local player once. Update keeps calling
/// generateMesh until the GameManager has a player entity, then stops. Clouds fills the shared
/// vertex, uv and triangle lists through addVertex, and generateMesh copies them into the
/// MeshFilter's mesh. Drift comes from shifting texture coordinates by player position plus world
/// time, while the vertices stay near the object's origin.
/// </summary>
public class RenderClouds : UnityEngine.MonoBehaviour
{
    public UnityEngine.Material material;
    public UnityEngine.Texture2D texture;
    private UnityEngine.MeshFilter meshFilter;
    private UnityEngine.MeshRenderer meshRenderer;
    private int triangleCount;
    private bool meshCreated;
    private GameManager gm;
    private System.Collections.Generic.List<int> triangles = new System.Collections.Generic.List<int>();
    private System.Collections.Generic.List<UnityEngine.Vector2> uvs = new System.Collections.Generic.List<UnityEngine.Vector2>();
    private System.Collections.Generic.List<UnityEngine.Vector3> vertices = new System.Collections.Generic.List<UnityEngine.Vector3>();
    private float sx = 1f;
    private float sy = 1f;
    private float sz = 1f;

    public RenderClouds ()
    {
    }

    /// <summary>
    /// generateMesh relies on gm and on the two components added here.
    /// </summary>
    protected void Awake ()
    {
        gm = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
        gameObject.AddComponent<UnityEngine.MeshFilter>();
        gameObject.AddComponent<UnityEngine.MeshRenderer>();
    }

    private void setScale (float _sx, float _sy, float _sz)
    {
        sx = _sx;
        sy = _sy;
        sz = _sz;
    }

    /// <summary>
    /// Appends one quad: four vertices scaled by sx, sy and sz, their uvs, and triangles (0, 2, 1)
    /// and (3, 2, 0) counted from the quad's first vertex. triangleCount is the running vertex
    /// count, which keeps indices valid as quads accumulate.
    /// </summary>
    private void addVertex (UnityEngine.Vector3 v0, UnityEngine.Vector2 uv0, UnityEngine.Vector3 v1, UnityEngine.Vector2 uv1, UnityEngine.Vector3 v2, UnityEngine.Vector2 uv2, UnityEngine.Vector3 v3, UnityEngine.Vector2 uv3)
    {
        vertices.Add(new UnityEngine.Vector3(v0.x * sx, v0.y * sy, v0.z * sz));
        vertices.Add(new UnityEngine.Vector3(v1.x * sx, v1.y * sy, v1.z * sz));
        vertices.Add(new UnityEngine.Vector3(v2.x * sx, v2.y * sy, v2.z * sz));
        vertices.Add(new UnityEngine.Vector3(v3.x * sx, v3.y * sy, v3.z * sz));
        uvs.Add(uv0);
        uvs.Add(uv1);
        uvs.Add(uv2);
        uvs.Add(uv3);
        triangles.Add(this.triangleCount);
        triangles.Add((this.triangleCount + 2));
        triangles.Add((this.triangleCount + 1));
        triangles.Add((this.triangleCount + 3));
        triangles.Add((this.triangleCount + 2));
        triangles.Add(this.triangleCount);
        this.triangleCount += 4;
    }

    private bool generateMesh ()
    {
        // Returning false leaves meshCreated unset, so Update tries again next frame.
        if (gm.ss.myEntityPlayerMP == null)
            return false;

        // partialTicks is 0, so the entity's previous position is used as is.
        this.Clouds(gm.ss.myEntityPlayerMP, gm.World.worldTime, 120, 0);

        meshFilter = gameObject.GetComponent<UnityEngine.MeshFilter>();
        meshRenderer = gameObject.GetComponent<UnityEngine.MeshRenderer>();
        meshRenderer.material = material;

        if (texture != null)
            meshRenderer.material.mainTexture = texture;

        // Clearing first avoids a clash between the new vertex array and triangle indices left
        // from an earlier mesh.
        meshFilter.mesh.Clear();
        meshFilter.mesh.vertices = vertices.ToArray();

        if (uvs.Count > 0)
            meshFilter.mesh.uv = uvs.ToArray();

        meshFilter.mesh.triangles = triangles.ToArray();
        meshFilter.mesh.RecalculateNormals();
        return true;
    }

    private void Clouds (EntityBase entity, float time, float height, float partialTicks)
    {
        float cloudScale = 12 * 2;
        float thickness = 0;
        double offset = time + partialTicks;
        // Position in texture units: world position plus 0.03 per time unit, divided by cloudScale
        // 24. PrevPosX 48 and time 1000 give (48 + 30) / 24 = 3.25.
        double posX = ((double)entity.PrevPosX + ((double)(entity.PosX - entity.PrevPosX) * (double)partialTicks) + offset * 0.029999999329447746d) / cloudScale;
        double posZ = (((double)entity.PrevPosZ + (double)(entity.PosZ - entity.PrevPosZ) * (double)partialTicks) / cloudScale) + 0.33000001311302185d;
        float cloudY = height;
        // Removing whole multiples of 2048 keeps the value small before the casts to float, so the
        // fractions keep their precision.
        int wrapX = MathUtil.FloorToInt(posX / 2048.0D);
        int wrapZ = MathUtil.FloorToInt(posZ / 2048.0D);
        posX -= (wrapX * 2048);
        posZ -= (wrapZ * 2048);
        float uOffset = (float)(posX * 0.0d);
        float vOffset = (float)(posZ * 0.0d);
        float uvScale = (0.00390625F);
        // The integer part shifts the uvs in steps of 1/256 and the fraction shifts the vertices.
        // For 3.25, uOffset is 3/256 and fracX is 0.25, which moves the grid back 0.25 * 24 = 6
        // world units.
        uOffset = (float)MathUtil.FloorToInt(posX) * uvScale;
        vOffset = (float)MathUtil.FloorToInt(posZ) * uvScale;
        float fracX = (float)(posX - (double)MathUtil.FloorToInt(posX));
        float fracZ = (float)(posZ - (double)MathUtil.FloorToInt(posZ));
        int tileSize = 8;
        byte tileRange = 4;
        float epsilon = 9.765625E-4F;
        this.setScale(cloudScale, 1f, cloudScale);
        for (int layer = 0; layer < 1; ++layer)
        {
            // Tiles run from -3 to 4 on each axis: 64 tiles of 8 units, scaled to 192 world units
            // each, spanning 1536 units in all.
            for (int tileX = -tileRange + 1; tileX <= tileRange; ++tileX)
            {
                for (int tileZ = -tileRange + 1; tileZ <= tileRange; ++tileZ)
                {
                    float tileU = tileX * tileSize;
                    float tileV = tileZ * tileSize;
                    float vertX = tileU - fracX;
                    float vertZ = tileV - fracZ;
                    // Each tile gets a quad at cloudY and a second one epsilon below it with the
                    // opposite winding, so the clouds show from above and below.
                    this.addVertex(new UnityEngine.Vector3(vertX, (cloudY), vertZ + tileSize), new UnityEngine.Vector2((tileU) * uvScale + uOffset, (tileV + tileSize) * uvScale + vOffset), new UnityEngine.Vector3(vertX + tileSize, (cloudY), vertZ + tileSize), new UnityEngine.Vector2((tileU + tileSize) * uvScale + uOffset, (tileV + tileSize) * uvScale + vOffset), new UnityEngine.Vector3(vertX + tileSize, (cloudY), vertZ), new UnityEngine.Vector2((tileU + tileSize) * uvScale + uOffset, (tileV) * uvScale + vOffset), new UnityEngine.Vector3(vertX, (cloudY), vertZ), new UnityEngine.Vector2((tileU) * uvScale + uOffset, (tileV) * uvScale + vOffset));
                    this.addVertex(new UnityEngine.Vector3(vertX, (cloudY + thickness - epsilon), vertZ), new UnityEngine.Vector2((tileU) * uvScale + uOffset, (tileV) * uvScale + vOffset), new UnityEngine.Vector3(vertX + tileSize, (cloudY + thickness - epsilon), vertZ), new UnityEngine.Vector2((tileU + tileSize) * uvScale + uOffset, (tileV) * uvScale + vOffset), new UnityEngine.Vector3(vertX + tileSize, (cloudY + thickness - epsilon), vertZ + tileSize), new UnityEngine.Vector2((tileU + tileSize) * uvScale + uOffset, (tileV + tileSize) * uvScale + vOffset), new UnityEngine.Vector3(vertX, (cloudY + thickness - epsilon), vertZ + tileSize), new UnityEngine.Vector2((tileU) * uvScale + uOffset, (tileV + tileSize) * uvScale + vOffset));
                }
            }
        }
    }

    protected void Update ()
    {
        if (!meshCreated)
        {
            if (generateMesh())
                meshCreated = true;
        }
    }
}
