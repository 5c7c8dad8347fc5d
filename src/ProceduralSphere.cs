/*
 * Builds a UV sphere into the mesh of a MeshFilter, with optional inward-facing geometry and a
 * partial sweep. UpdateUV clears the mesh and regenerates vertices, normals, UVs and triangles in
 * that order, because the other three are all sized from the vertex array. Vertices are laid out
 * as a top pole, then latitude rings of longitude + 1 vertices each, then a bottom pole, and the
 * UV and triangle builders rely on that same indexing. The mesh is rebuilt in Start, and
 * PopulateOnInspector caches the filter's shared mesh ahead of time.
 */
using Solutions.InspectorPopulable;
using UnityEngine;

public class ProceduralSphere : MonoBehaviour, IInspectorPopulable
{
    public MeshFilter filter;
    /// <summary>
    /// Mesh that is written into. When the filter has a shared mesh it is that asset, so a rebuild
    /// affects every user of it.
    /// </summary>
    private Mesh mesh;
    public bool invertedNormals = false;

    public float radius = 780;
    public int longitude = 24; //vertical slices
    public int latitude = 16; //horizontal slices
    /// <summary>
    /// Fraction of the U range spread over the columns; below 1 the U values run past 1, so 0.5
    /// gives U = 2 at the last column.
    /// </summary>
    [Range(0, 1)] public float uvPercentage = 1;
    /// <summary>
    /// Fraction of a full turn that the rings cover, so 0.5 sweeps 180 degrees.
    /// </summary>
    [Range(0, 1)] public float spherePercentage = 1;

    public void PopulateOnInspector()
    {
        mesh = filter.sharedMesh;
    }

    private void Start()
    {
        UpdateUV();
    }

    /// <summary>
    /// Returns without touching the mesh while the object is inactive in the hierarchy, and falls
    /// back to filter.mesh when there is no shared mesh.
    /// </summary>
    public void UpdateUV()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (mesh == null)
        {
            mesh = filter.sharedMesh;
        }

        if (mesh == null)
        {
            mesh = filter.mesh;
        }

        // Clearing first drops the old triangles, so assigning a vertex array of a different
        // length does not clash with stale indices.
        mesh.Clear();
        Vector3[] vertices = GetVertices();
        Vector3[] normals = GetNormals(vertices);
        Vector2[] uvs = GetUVs(vertices);
        int[] triangles = GetTriangles(vertices);

        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        mesh.RecalculateBounds();
    }


    private Vector3[] GetVertices()
    {
        // One ring of longitude + 1 vertices per latitude plus the two poles; the defaults 24 and
        // 16 give 25 * 16 + 2 = 402.
        Vector3[] vertices = new Vector3[(longitude + 1) * latitude + 2];
        float _pi = Mathf.PI;
        float _2pi = _pi * 2f;

        // Negating positions mirrors the sphere through its centre, which flips the winding for
        // viewing from inside; GetNormals turns the normals inward to match.
        float normalCoef = invertedNormals ? -1 : 1;

        vertices[0] = Vector3.up * radius * normalCoef;
        for (int lat = 0; lat < latitude; lat++)
        {
            // Rings sit strictly between the poles at pi*(lat+1)/(latitude+1), so with 16 rings
            // the first is at pi/17 and the last at 16pi/17.
            float a1 = _pi * (float) (lat + 1) / (latitude + 1);
            float sin1 = Mathf.Sin(a1);
            float cos1 = Mathf.Cos(a1);

            for (int lon = 0; lon <= longitude; lon++)
            {
                // On a full sphere the last column reuses angle 0, so the seam vertex shares the
                // first column's position but gets U = 1; a partial sphere ends at its sweep edge.
                float a2 = _2pi * (float) (lon == longitude && spherePercentage >= 1 ? 0 : lon) / longitude * spherePercentage;

                float sin2 = Mathf.Sin(a2);
                float cos2 = Mathf.Cos(a2);

                // Index 0 is the top pole, so ring lat, column lon lands at 1 + lat*(longitude+1)
                // + lon.
                vertices[lon + lat * (longitude + 1) + 1] = new Vector3(sin1 * cos2, cos1, sin1 * sin2) * radius * normalCoef;
            }
        }

        // The bottom pole takes the last slot.
        vertices[vertices.Length - 1] = Vector3.up * -radius * normalCoef;

        return vertices;
    }

    /// <summary>
    /// Each normal is the vertex direction from the centre, flipped when inverted; combined with
    /// the mirrored positions, it then points toward the centre.
    /// </summary>
    private Vector3[] GetNormals(Vector3[] vertices)
    {
        Vector3[] normals = new Vector3[vertices.Length];
        for (int n = 0; n < vertices.Length; n++)
        {
            normals[n] = vertices[n].normalized * (invertedNormals ? -1 : 1);
        }

        return normals;
    }

    private Vector2[] GetUVs(Vector3[] vertices)
    {
        // The poles get fixed UVs, (0,1) at the top and (0,0) at the bottom; ring V falls from the
        // top, so with 16 rings the first ring has V = 1 - 1/17.
        Vector2[] uvs = new Vector2[vertices.Length];
        uvs[0] = Vector2.up;
        uvs[uvs.Length - 1] = Vector2.zero;

        for (int lat = 0; lat < latitude; lat++)
        {
            for (int lon = 0; lon <= longitude; lon++)
            {
                // U is lon divided by longitude*uvPercentage, so with 24 columns and uvPercentage
                // 1, column 0 gets 0 and the seam column gets 1.
                uvs[lon + lat * (longitude + 1) + 1] = new Vector2((float) lon / (longitude * uvPercentage),
                    1f - (float) (lat + 1) / (latitude + 1f));
            }
        }

        return uvs;
    }

    private int[] GetTriangles(Vector3[] vertices)
    {
        int vLength = vertices.Length;
        // The array holds vertices.Length * 6 indices, and the caps and bands below fill them in
        // order from index 0.
        int tTop = vLength * 2;


        int count = tTop * 3;

        int[] triangles = new int[count];

        int t = 0;
        // Top cap: a fan of longitude triangles joining pole 0 to neighbouring vertices of the
        // first ring, wound as (n+2, n+1, 0).
        for (int n = 0; n < longitude; n++)
        {
            triangles[t++] = (n + 2);
            triangles[t++] = n + 1;
            triangles[t++] = (0);
        }

        // Each band between ring lat and ring lat+1 gets two triangles per column, covering the
        // quad cur, cur+1, next+1, next; the extra seam column means cur+1 never has to wrap.
        for (int lat = 0; lat < latitude - 1; lat++)
        {
            for (int lon = 0; lon < longitude; lon++)
            {
                int cur = lon + lat * (longitude + 1) + 1;
                int next = cur + longitude + 1;

                triangles[t++] = (cur);
                triangles[t++] = (cur + 1);
                triangles[t++] = (next + 1);

                triangles[t++] = (cur);
                triangles[t++] = (next + 1);
                triangles[t++] = (next);
            }
        }

        // Bottom cap: fans from the last vertex to the last ring, counting columns back from the
        // end; with 402 vertices, n = 0 gives (401, 399, 400) and n = 23 gives (401, 376, 377).
        for (int n = 0; n < longitude; n++)
        {
            triangles[t++] = (vertices.Length - 1);
            triangles[t++] = (vertices.Length - (n + 2) - (1));
            triangles[t++] = (vertices.Length - (n + 1) - 1);
        }

        return triangles;
    }
}
