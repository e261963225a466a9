/// <summary>
/// Builds a box mesh around a bounding box, with focusType choosing which faces to emit. SetBounds
/// and SetFocusType clear meshCreated only when the value changes. Update then calls generateMesh
/// once, which empties the vertex, uv and triangle lists, rebuilds the quads through addVertex and
/// uploads them to the MeshFilter created in Awake. The box is centred on x and z and rests on its
/// minY, so the default box spans -0.5 to 0.5 in x and z and 0 to 1 in y.
/// </summary>
public class RenderCube : UnityEngine.MonoBehaviour
{
    public UnityEngine.Material material;
    public UnityEngine.Texture2D texture;
    private UnityEngine.MeshFilter meshFilter;
    private UnityEngine.MeshRenderer meshRenderer;
    /// <summary>
    /// Selects the faces built by generateMesh; None matches no branch and leaves an empty mesh.
    /// </summary>
    public RenderCubeType focusType = RenderCubeType.None;
    private System.Collections.Generic.List<int> triangles = new System.Collections.Generic.List<int>();
    private System.Collections.Generic.List<UnityEngine.Vector2> uvs = new System.Collections.Generic.List<UnityEngine.Vector2>();
    private System.Collections.Generic.List<UnityEngine.Vector3> vertices = new System.Collections.Generic.List<UnityEngine.Vector3>();
    private int triangleCount;
    /// <summary>
    /// Scale factors applied by addVertex. setScale does not clear meshCreated, so a new scale only
    /// shows once another change triggers a rebuild.
    /// </summary>
    private float sx = 1f;
    private float sy = 1f;
    private float sz = 1f;
    private bool meshCreated;
    /// <summary>
    /// Unit box starting at the origin; generateMesh shifts it by -0.5 in x and z.
    /// </summary>
    private BoundingBox boundingBoxPlayerBlock = new BoundingBox(0, 0, 0, 1.0f, 1.0f, 1.0f);

    public RenderCube ()
    {
    }

    /// <summary>
    /// The material and texture are applied only here, so later changes to those public fields do
    /// not reach the renderer.
    /// </summary>
    protected void Awake ()
    {
        this.meshFilter = this.gameObject.AddComponent<UnityEngine.MeshFilter>();
        this.meshRenderer = this.gameObject.AddComponent<UnityEngine.MeshRenderer>();
        this.meshRenderer.material = material;

        if (texture != null)
            this.meshRenderer.material.mainTexture = texture;
    }

    public void setScale (float _sx, float _sy, float _sz)
    {
        this.sx = _sx;
        this.sy = _sy;
        this.sz = _sz;
    }

    /// <summary>
    /// Appends one quad scaled by sx, sy and sz, with triangles (0, 2, 1) and (3, 2, 0) counted
    /// from its first vertex. Listing the same four corners in reverse order flips the side the
    /// quad faces.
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
        // Starting at -0.5 and adding the box minimum centres a unit-wide box on x and z; y is not
        // offset. A box from (0, 0, 0) to (1, 2, 1) gives x and z from -0.5 to 0.5 and y from 0 to
        // 2.
        float halfWidth = -0.5f;
        float baseH = 0;
        float halfL = -0.5f;

        halfWidth += boundingBoxPlayerBlock.minX;
        baseH += boundingBoxPlayerBlock.minY;
        halfL += boundingBoxPlayerBlock.minZ;
        float width = boundingBoxPlayerBlock.maxX - boundingBoxPlayerBlock.minX;
        float height = boundingBoxPlayerBlock.maxY - boundingBoxPlayerBlock.minY;
        float length = boundingBoxPlayerBlock.maxZ - boundingBoxPlayerBlock.minZ;

        // Emptying the lists and resetting triangleCount makes each rebuild start at vertex 0
        // instead of appending to the previous quads.
        triangles.Clear();
        uvs.Clear();
        vertices.Clear();
        this.triangleCount = 0;

        // These six quads list their corners in the reverse order of the outer faces below, so
        // they face into the box. FullBlockBothSides also adds the outer set, giving twelve quads.
        if (this.focusType == RenderCubeType.FullBlockBothSides || this.focusType == RenderCubeType.FullBlockInnerSides)
        {
            this.addVertex(
                new UnityEngine.Vector3(halfWidth, baseH, halfL),
                new UnityEngine.Vector2(1, 0),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL),
                new UnityEngine.Vector2(0, 0));
            this.addVertex(
                new UnityEngine.Vector3(halfWidth, baseH, halfL + length),
                new UnityEngine.Vector2(0, 0),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL + length),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth, baseH, halfL),
                new UnityEngine.Vector2(1, 0));
            this.addVertex(
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL + length),
                new UnityEngine.Vector2(0, 0),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL + length),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL + length),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth, baseH, halfL + length),
                new UnityEngine.Vector2(1, 0));
            this.addVertex(
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL),
                new UnityEngine.Vector2(1, 0),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL + length),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL + length),
                new UnityEngine.Vector2(0, 0));
            // The inner top and bottom use the same planes as the outer ones, with the corners
            // reversed.
            this.addVertex(
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL),
                new UnityEngine.Vector2(1, 0),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL + length),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL + length),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL),
                new UnityEngine.Vector2(0, 0));
            this.addVertex(
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL),
                new UnityEngine.Vector2(0, 0),
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL + length),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth, baseH, halfL + length),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth, baseH, halfL),
                new UnityEngine.Vector2(1, 0));
        }

        // Sides are named by plane: S is minimum z, W minimum x, N maximum z and E maximum x. Each
        // single-face type emits only its own quad, while FullBlockBothSides and
        // FullBlockOuterSides emit all six.
        if (this.focusType == RenderCubeType.FaceS || this.focusType == RenderCubeType.FullBlockBothSides || this.focusType == RenderCubeType.FullBlockOuterSides)
        {
            this.addVertex(
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL),
                new UnityEngine.Vector2(1, 0),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth, baseH, halfL),
                new UnityEngine.Vector2(0, 0));
        }

        if (this.focusType == RenderCubeType.FaceW || this.focusType == RenderCubeType.FullBlockBothSides || this.focusType == RenderCubeType.FullBlockOuterSides)
        {
            this.addVertex(
                new UnityEngine.Vector3(halfWidth, baseH, halfL),
                new UnityEngine.Vector2(0, 0),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL + length),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth, baseH, halfL + length),
                new UnityEngine.Vector2(1, 0));
        }

        if (this.focusType == RenderCubeType.FaceN || this.focusType == RenderCubeType.FullBlockBothSides || this.focusType == RenderCubeType.FullBlockOuterSides)
        {
            this.addVertex(
                new UnityEngine.Vector3(halfWidth, baseH, halfL + length),
                new UnityEngine.Vector2(0, 0),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL + length),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL + length),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL + length),
                new UnityEngine.Vector2(1, 0));
        }

        if (this.focusType == RenderCubeType.FaceE || this.focusType == RenderCubeType.FullBlockBothSides || this.focusType == RenderCubeType.FullBlockOuterSides)
        {
            this.addVertex(
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL + length),
                new UnityEngine.Vector2(1, 0),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL + length),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL),
                new UnityEngine.Vector2(0, 0));
        }

        // The top sits at baseH + height and the bottom at baseH, which is the minY of the bounds.
        if (this.focusType == RenderCubeType.FaceTop || this.focusType == RenderCubeType.FullBlockBothSides || this.focusType == RenderCubeType.FullBlockOuterSides)
        {
            this.addVertex(
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL),
                new UnityEngine.Vector2(1, 0),
                new UnityEngine.Vector3(halfWidth + width, baseH + height, halfL + length),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL + length),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth, baseH + height, halfL),
                new UnityEngine.Vector2(0, 0));
        }

        if (this.focusType == RenderCubeType.FaceBottom || this.focusType == RenderCubeType.FullBlockBothSides || this.focusType == RenderCubeType.FullBlockOuterSides)
        {
            this.addVertex(
                new UnityEngine.Vector3(halfWidth, baseH, halfL),
                new UnityEngine.Vector2(0, 0),
                new UnityEngine.Vector3(halfWidth, baseH, halfL + length),
                new UnityEngine.Vector2(0, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL + length),
                new UnityEngine.Vector2(1, 1),
                new UnityEngine.Vector3(halfWidth + width, baseH, halfL),
                new UnityEngine.Vector2(1, 0));
        }

        // Clearing before assigning vertices keeps Unity from rejecting a vertex array smaller
        // than the old triangle indices. When no quads were built, the uv copy is skipped.
        this.meshFilter.mesh.Clear();
        this.meshFilter.mesh.vertices = vertices.ToArray();

        if (uvs.Count > 0)
            this.meshFilter.mesh.uv = uvs.ToArray();

        this.meshFilter.mesh.triangles = triangles.ToArray();
        this.meshFilter.mesh.RecalculateNormals();
        // Always reports success, so a single Update rebuilds the mesh after each change.
        return true;
    }

    /// <summary>
    /// Only a box that differs by Equals marks the mesh dirty, so passing the same bounds every
    /// frame does not rebuild it.
    /// </summary>
    public void SetBounds (BoundingBox _bounds)
    {
        if (!this.boundingBoxPlayerBlock.Equals(_bounds))
        {
            this.boundingBoxPlayerBlock = _bounds.Clone();
            this.meshCreated = false;
        }
    }

    /// <summary>
    /// Same change check as SetBounds, applied to the face selection.
    /// </summary>
    public void SetFocusType (RenderCubeType _focusType)
    {
        if (_focusType != this.focusType)
        {
            this.focusType = _focusType;
            this.meshCreated = false;
        }
    }

    /// <summary>
    /// The mesh is rebuilt at most once per frame, however many setters ran since the last Update.
    /// </summary>
    protected void Update ()
    {
        if (!this.meshCreated)
        {
            if (this.generateMesh())
                this.meshCreated = true;
        }
    }
}
