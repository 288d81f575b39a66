/*
 * Builds three camera-facing ribbon meshes (uninfected, infected and dying) from the registered
 * location links. Each link gets a full uninfected strip plus up to two strips growing inward from
 * its ends by each end's infection level. Adding or removing a link only sets a dirty flag, and
 * Update then rebuilds all three meshes in one pass and clears the flag, so unchanged frames cost
 * nothing. Strips are split into short pieces whose points are pushed out to radius 2160 so they
 * follow the globe.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobeInfectionLineRenderer : MonoBehaviour
{
    /// <summary>
    /// Each quad uses four vertices and six indices, so the index buffers are sized at count / 4 *
    /// 6; for example, 4096 vertices give 6144 indices.
    /// </summary>
    private const int MAX_UNINFECTED_VERTS = 4096;

    private const int MAX_INFECTED_VERTS = 8192;

    private const int MAX_DYING_VERTS = 2048;

    private static GlobeInfectionLineRenderer g_instance = null;

    private bool m_dirty;

    private MeshRenderer m_uninfectedMeshRenderer;

    private MeshFilter m_uninfectedMeshFilter;

    private int m_uninfectedCount;

    private MeshRenderer m_infectedMeshRenderer;

    private MeshFilter m_infectedMeshFilter;

    private int m_infectedCount;

    private MeshRenderer m_dyingMeshRenderer;

    private MeshFilter m_dyingMeshFilter;

    private int m_dyingCount;

    private List<GlobeLocationLink> m_links = new List<GlobeLocationLink>(256);

    public float m_lineWidth = 45f;

    private Vector3 m_cameraPos = Vector3.zero;

    private Vector3[] m_uninfectedVerts = new Vector3[MAX_UNINFECTED_VERTS];

    private Vector2[] m_uninfectedUVs = new Vector2[MAX_UNINFECTED_VERTS];

    private int[] m_uninfectedIndices = new int[6144];

    private Vector3[] m_infectedVerts = new Vector3[MAX_INFECTED_VERTS];

    private Vector2[] m_infectedUVs = new Vector2[MAX_INFECTED_VERTS];

    private int[] m_infectedIndices = new int[12288];

    private Vector3[] m_dyingVerts = new Vector3[MAX_DYING_VERTS];

    private Vector2[] m_dyingUVs = new Vector2[MAX_DYING_VERTS];

    private int[] m_dyingIndices = new int[3072];

    /// <summary>
    /// Length limit used to decide how many pieces a strip is split into.
    /// </summary>
    private float MAX_SEG_LENGTH = 200f;

    private void Awake()
    {
        g_instance = this;
        GameObject infectedObject = GameObjectUtils.FindChildGameObject(transform, "Infected");
        m_infectedMeshRenderer = infectedObject.GetComponent<MeshRenderer>();
        m_infectedMeshFilter = infectedObject.GetComponent<MeshFilter>();
        m_infectedMeshFilter.mesh = new Mesh();
        GameObject uninfectedObject = GameObjectUtils.FindChildGameObject(transform, "Uninfected");
        m_uninfectedMeshRenderer = uninfectedObject.GetComponent<MeshRenderer>();
        m_uninfectedMeshFilter = uninfectedObject.GetComponent<MeshFilter>();
        m_uninfectedMeshFilter.mesh = new Mesh();
        GameObject dyingObject = GameObjectUtils.FindChildGameObject(transform, "Dying");
        m_dyingMeshRenderer = dyingObject.GetComponent<MeshRenderer>();
        m_dyingMeshFilter = dyingObject.GetComponent<MeshFilter>();
        m_dyingMeshFilter.mesh = new Mesh();
    }

    /// <summary>
    /// A link already in the list is not added twice, but the flag is set either way so changed
    /// infection levels are picked up on the next rebuild.
    /// </summary>
    public void AddDirtyLine(GlobeLocationLink link)
    {
        if (!m_links.Contains(link))
        {
            m_links.Add(link);
        }
        m_dirty = true;
    }

    public void RemoveLine(GlobeLocationLink link)
    {
        if (m_links.Contains(link))
        {
            m_links.Remove(link);
        }
        m_dirty = true;
    }

    /// <summary>
    /// Appends one strip from p1 to p2 into the given buffers, offset to each side by pOff. UV x
    /// runs from uv0.x to uv1.x along the strip and UV y across it, and vertCount advances by four
    /// per piece.
    /// </summary>
    private void AddLineSegment(Vector3 p1, Vector3 p2, Vector3 pOff, Vector2 uv0, Vector2 uv1, ref Vector3[] verts, ref Vector2[] uvs, ref int[] indices, ref int vertCount)
    {
        int i = 1;
        // Piece count i starts at 1 and grows by one per halving until the length is under the
        // limit: a 500-unit line checks 500, 250 and then 125, so i is 3.
        for (float length = (p2 - p1).magnitude; length > MAX_SEG_LENGTH; length *= 0.5f)
        {
            i++;
        }
        // Room is checked for i + 1 quads; a strip that does not fit is dropped whole with a
        // warning.
        if (vertCount + (i + 1) * 4 > verts.Length)
        {
            Debug.LogWarning("GlobeInfectionLineRenderer - run out of verts in buffer");
            return;
        }
        float step = 1f / i;
        List<Vector3> points = new List<Vector3>(i + 1);
        // End points lie on radius 2160, and interior points are lifted 0.1 percent above that
        // radius.
        points.Add(p1.normalized * 2160f);
        for (float t = step; t < 1f; t += step)
        {
            points.Add(Vector3.Lerp(p1, p2, t).normalized * 2160f * 1.001f);
        }
        points.Add(p2.normalized * 2160f);
        List<float> uvXs = new List<float>(i + 1);
        uvXs.Add(uv0.x);
        for (float t = step; t < 1f; t += step)
        {
            uvXs.Add(Mathf.Lerp(uv0.x, uv1.x, t));
        }
        uvXs.Add(uv1.x);
        for (int j = 0; j < points.Count - 1; j++)
        {
            verts[vertCount] = points[j] - pOff;
            verts[vertCount + 1] = points[j] + pOff;
            verts[vertCount + 2] = points[j + 1] + pOff;
            verts[vertCount + 3] = points[j + 1] - pOff;
            uvs[vertCount] = new Vector2(uvXs[j], uv0.y);
            uvs[vertCount + 1] = new Vector2(uvXs[j], uv1.y);
            uvs[vertCount + 2] = new Vector2(uvXs[j + 1], uv1.y);
            uvs[vertCount + 3] = new Vector2(uvXs[j + 1], uv0.y);
            // Index slots are derived from the vertex count, so quad n always writes indices 6n to
            // 6n+5 and both buffers stay in step.
            int firstIndex = vertCount / 4 * 6;
            // Two triangles per quad: (0,3,1) and (3,2,1), relative to the quad's first vertex.
            indices[firstIndex] = vertCount;
            indices[firstIndex + 1] = vertCount + 3;
            indices[firstIndex + 2] = vertCount + 1;
            indices[firstIndex + 3] = vertCount + 3;
            indices[firstIndex + 4] = vertCount + 2;
            indices[firstIndex + 5] = vertCount + 1;
            vertCount += 4;
        }
    }

    private void AddInfectionLine(Vector3 start, Vector3 end, float infectionLevelA, float infectionLevelB, bool isDyingA, bool isDyingB)
    {
        Vector3 line = end - start;
        // The strip is widened along the cross product of the line and the direction to the
        // camera, so its flat side faces the camera position recorded at the last rebuild.
        Vector3 toCamera = m_cameraPos - start;
        Vector3 side = Vector3.Cross(line, toCamera);
        side.Normalize();
        Vector3 offset = side * m_lineWidth * 0.5f;
        // With infection level A at 0.3, the A front sits 30 percent of the way from start and its
        // UV x runs from 0.7 to 1; the B front is measured back from the end the same way.
        Vector3 frontA = Vector3.Lerp(start, end, infectionLevelA);
        Vector3 frontB = Vector3.Lerp(start, end, 1f - infectionLevelB);
        // The uninfected strip always spans the whole line, and infected or dying pieces go into
        // their own meshes over it.
        AddLineSegment(start, end, offset, Vector2.zero, Vector2.one, ref m_uninfectedVerts, ref m_uninfectedUVs, ref m_uninfectedIndices, ref m_uninfectedCount);
        if (infectionLevelA > 0f)
        {
            float x = 1f - infectionLevelA;
            if (isDyingA)
            {
                AddLineSegment(start, frontA, offset, new Vector2(x, 0f), Vector2.one, ref m_dyingVerts, ref m_dyingUVs, ref m_dyingIndices, ref m_dyingCount);
            }
            else
            {
                AddLineSegment(start, frontA, offset, new Vector2(x, 0f), Vector2.one, ref m_infectedVerts, ref m_infectedUVs, ref m_infectedIndices, ref m_infectedCount);
            }
        }
        if (infectionLevelB > 0f)
        {
            if (isDyingB)
            {
                AddLineSegment(frontB, end, offset, Vector2.zero, new Vector2(infectionLevelB, 1f), ref m_dyingVerts, ref m_dyingUVs, ref m_dyingIndices, ref m_dyingCount);
            }
            else
            {
                AddLineSegment(frontB, end, offset, Vector2.zero, new Vector2(infectionLevelB, 1f), ref m_infectedVerts, ref m_infectedUVs, ref m_infectedIndices, ref m_infectedCount);
            }
        }
    }

    private void Update()
    {
        if (!m_dirty)
        {
            return;
        }
        // Counts are reset and the index buffers reallocated, so indices left over from a larger
        // earlier build become zero and form degenerate triangles; the vertex and UV buffers are
        // reused as they are.
        m_infectedCount = 0;
        m_uninfectedCount = 0;
        m_dyingCount = 0;
        m_uninfectedIndices = new int[6144];
        m_infectedIndices = new int[12288];
        m_dyingIndices = new int[3072];
        if (Camera.main != null)
        {
            m_cameraPos = Camera.main.transform.position;
        }
        foreach (GlobeLocationLink link in m_links)
        {
            // An end counts as dying when its location is not attached to a ZomPod; only the first
            // and last line points are used.
            AddInfectionLine(link.m_linePoints[0], link.m_linePoints[link.m_linePoints.Length - 1], link.m_infectionLevelA, link.m_infectionLevelB, !link.m_locationA.GetData().IsAttachedToZomPod(), !link.m_locationB.GetData().IsAttachedToZomPod());
        }
        if (m_infectedCount > 0)
        {
            // The whole fixed-size buffers are assigned, with vertices set before triangles so
            // every index refers to an existing vertex.
            m_infectedMeshFilter.mesh.vertices = m_infectedVerts;
            m_infectedMeshFilter.mesh.uv = m_infectedUVs;
            m_infectedMeshFilter.mesh.triangles = m_infectedIndices;
        }
        // An empty mesh is hidden by disabling its renderer rather than being cleared.
        m_infectedMeshRenderer.enabled = m_infectedCount > 0;
        if (m_uninfectedCount > 0)
        {
            m_uninfectedMeshFilter.mesh.vertices = m_uninfectedVerts;
            m_uninfectedMeshFilter.mesh.uv = m_uninfectedUVs;
            m_uninfectedMeshFilter.mesh.triangles = m_uninfectedIndices;
        }
        m_uninfectedMeshRenderer.enabled = m_uninfectedCount > 0;
        if (m_dyingCount > 0)
        {
            m_dyingMeshFilter.mesh.vertices = m_dyingVerts;
            m_dyingMeshFilter.mesh.uv = m_dyingUVs;
            m_dyingMeshFilter.mesh.triangles = m_dyingIndices;
        }
        m_dyingMeshRenderer.enabled = m_dyingCount > 0;
        m_dirty = false;
    }

    public static GlobeInfectionLineRenderer Instance()
    {
        return g_instance;
    }
}
