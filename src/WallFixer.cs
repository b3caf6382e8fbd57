/*
 * Rebuilds the mesh at start so its UVs grow with the object's scale, making a stretched cube tile
 * its texture instead of stretching it. Each vertex UV is multiplied by the two scale axes that
 * lie across its face, chosen from the vertex normal.
 */
using UnityEngine;

public class WallFixer : MonoBehaviour
{
    Mesh mesh;

    void Start()
    {
        MeshFilter filter = gameObject.GetComponent<MeshFilter>();

        if (filter == null || filter.mesh == null)
        {
            return;
        }

        mesh = new Mesh();
        mesh.name = "UV Fixed Cube";

        Vector3[] vertices = new Vector3[filter.mesh.vertices.Length];
        Vector3[] normals = new Vector3[filter.mesh.normals.Length];
        Vector4[] tangents = new Vector4[filter.mesh.tangents.Length];
        Vector2[] uvs = new Vector2[filter.mesh.uv.Length];
        int[] triangles = new int[filter.mesh.triangles.Length];

        filter.mesh.vertices.CopyTo(vertices, 0);
        filter.mesh.normals.CopyTo(normals, 0);
        filter.mesh.tangents.CopyTo(tangents, 0);
        filter.mesh.triangles.CopyTo(triangles, 0);


        // Faces are told apart by exact normal components, so this expects axis-aligned cube
        // faces; for example, scale (10,2,1) turns a side face UV of (1,1) into (1,2).
        for (int x = 0; x < filter.mesh.vertices.Length; x++)
        {

            if (normals[x].y != 0)
            {
                uvs[x] = new Vector2(filter.mesh.uv[x].x * this.gameObject.transform.localScale.x, filter.mesh.uv[x].y * this.gameObject.transform.localScale.z);
            }
            else if (normals[x].x != 0)
            {
                uvs[x] = new Vector2(filter.mesh.uv[x].x * this.gameObject.transform.localScale.z, filter.mesh.uv[x].y * this.gameObject.transform.localScale.y);
            }
            else
            {
                uvs[x] = new Vector2(filter.mesh.uv[x].x * this.gameObject.transform.localScale.x, filter.mesh.uv[x].y * this.gameObject.transform.localScale.y);
            }

        }



        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // vertex count.
        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.tangents = tangents;
        mesh.uv = uvs;
        mesh.triangles = triangles;

        filter.mesh = mesh;

        // With 0.2, a face scaled to 10 units gets UVs up to 10 and repeats the texture twice.
        this.renderer.material.mainTextureScale = new Vector2(0.2f, 0.2f);
    }
}
