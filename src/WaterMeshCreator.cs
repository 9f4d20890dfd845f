/*
 * Builds a water mesh below Ground's surface points and refreshes it each frame. The mesh has a
 * top row of surface vertices in reverse order and a bottom row fixed at y = −100. Start builds it
 * once with normals and triangles. LateUpdate runs after Ground's Update has refilled the points,
 * and it rewrites only the vertices and UVs. This works because the vertex count stays at
 * numWavePoints·2.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterMeshCreator : MonoBehaviour
{
    public Ground targetGround;
    private Vector3[] vertices;
    private Vector3[] normals;
    private Vector2[] uvs;
    public Material m_Material;
    private int[] triangles;
    private Mesh waterMesh;


    // Start is called before the first frame update
    void Start()
    {

        CreateMesh();
    }

    private void LateUpdate()
    {
        CreateUVs();
        waterMesh.uv = uvs;
        vertices = GetVertices();
        waterMesh.vertices = vertices;
    }

    private Vector3[] GetVertices()
    {
        Vector3[] returnVertices = new Vector3[targetGround.numWavePoints*2];

        Vector3[] points = targetGround.getSurfacePoints();
        //Add Verts
        for (int i = 0; i < points.Length; i++)
        {
            // The reversed index puts surface point 0 at vertex n−1. With 100 points, the top row
            // runs from vertex 0 on the right to vertex 99 on the left.
            returnVertices[points.Length - 1 - i] = new Vector3(points[i].x - targetGround.transform.position.x,
                points[i].y - targetGround.transform.position.y,
                0);
        }

        //add depth verts
        for (int i = targetGround.numWavePoints; i < returnVertices.Length; i++)
        {
            // Depth vertex i sits under surface point i−n, so vertices 99 and 100 share an x
            // position. The vertex order walks leftward along the surface and then back rightward
            // along the bottom.
            returnVertices[i] = new Vector3(points[i - targetGround.numWavePoints].x - targetGround.transform.position.x,-100,0);
        }

        return returnVertices;
    }

    private void CreateMesh()
    {

        vertices = GetVertices();

        CreateNormals();
        WrapTriangles();
        CreateUVs();

        GameObject water = new GameObject();
        water.name = "Water";
        water.transform.SetParent(transform);
        // Vertices are offset by the ground's position, while the mesh object sits one unit along
        // z from this object.
        water.transform.localPosition = Vector3.forward;
        MeshFilter meshfilter = water.AddComponent<MeshFilter>();
        meshfilter.mesh = new Mesh();
        waterMesh = meshfilter.mesh;

        MeshRenderer meshRenderer = water.AddComponent<MeshRenderer>();
        // Uses a copy of m_Material, so changes to this renderer's material do not alter the
        // shared asset.
        meshRenderer.material = new Material(m_Material);

        waterMesh.Clear();

        waterMesh.vertices = vertices;
        waterMesh.normals = normals;
        waterMesh.uv = uvs;
        waterMesh.triangles = triangles;


    }

    void WrapTriangles()
    {
        List<int> tris = new List<int>();

        for (int i = 0; i < vertices.Length - 1; i++)
        {
            // With 100 points, i = 0 gives vertices 198, 1 and 0. That is the first two top
            // vertices on the right and the bottom vertex below vertex 1. In total,
            // vertices.Length − 1 triangles are built.
            int first = vertices.Length - 2 - i;
            tris.Add(first); // bottom left
            tris.Add(i + 1);  // bottom right
            tris.Add(i);     // top left


         
        }
        triangles = tris.ToArray();
    }

    void CreateUVs()
    {
        uvs = new Vector2[vertices.Length];
        for (int i = 0; i < uvs.Length; i++)
        {
            // UVs equal local x and y, so the texture maps one unit per mesh unit and moves with
            // the wave shape.
            uvs[i] = new Vector2(vertices[i].x, vertices[i].y);
        }
    }
    void CreateNormals()
    {
        normals = new Vector3[vertices.Length];

        for (int i = 0; i < normals.Length; i++)
        {
            // Every normal faces +z, because the mesh is flat in the xy plane.
            normals[i] = Vector3.forward;
        }
    }
}
