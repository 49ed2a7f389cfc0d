/*
 * Builds a ribbon mesh along a list of world points. Each point gives two vertices, offset along
 * world x by half of a width lerped from StartWidth to EndWidth. u runs from 0 to 1 along the list
 * and v is 0 or 1 across it. UpdatePosList stores the points, sizes the arrays and rebuilds the
 * mesh; Start must already have fetched the mesh.
 */
using UnityEngine;
using System.Collections.Generic;
public class SelfLineRender : MonoBehaviour
{
    public float StartWidth;
    public float EndWidth;
    public Color StartColor;
    public Color EndColor;
    private List<Vector3> PosList;
    private bool flashFlag;
    private Mesh mesh;
    private Vector3[] vertices;
    private Vector2[] uv;
    private Matrix4x4 localSpaceTransform;
    public void UpdatePosList(List<Vector3> list)
    {
        this.PosList = list;
        // With fewer than two points nothing is rebuilt, and the earlier mesh stays as it was.
        if (this.PosList.Count >= 2)
        {
            this.vertices = new Vector3[this.PosList.Count * 2];
            this.uv = new Vector2[this.PosList.Count * 2];
            this.UpdateMesh();
        }
    }
    private void Start()
    {
        MeshFilter meshFilter = base.GetComponent(typeof(MeshFilter)) as MeshFilter;
        this.mesh = meshFilter.mesh;
        if (this.mesh == null)
        {
            this.mesh = new Mesh();
        }
    }
    public void UpdateMesh()
    {
        // Triangles are cleared before new vertices are set, because Unity rejects a vertex array
        // shorter than the indices that triangles still reference.
        this.mesh.triangles = null;
        // The points are world positions, so they are converted into this object's local space,
        // where mesh vertices live.
        this.localSpaceTransform = base.transform.worldToLocalMatrix;
        int count = this.PosList.Count;
        for (int i = 0; i < count; i++)
        {
            float percent = 0f;
            if (i != 0)
            {
                if (i == count - 1)
                {
                    percent = 1f;
                }
                else
                {
                    // The middle points use i/(count-1); with 5 points the values run 0, 0.25,
                    // 0.5, 0.75, 1.
                    percent = Mathf.Clamp01((float)i / (float)(count - 1));
                }
            }
            // The offset is always along world x, not across the path's direction.
            Vector3 right = Vector3.right;
            float halfWidth = Mathf.Lerp(this.StartWidth, this.EndWidth, percent) / 2f;
            this.vertices[i * 2] = this.localSpaceTransform.MultiplyPoint(this.PosList[i] - right * halfWidth);
            this.vertices[i * 2 + 1] = this.localSpaceTransform.MultiplyPoint(this.PosList[i] + right * halfWidth);
            this.uv[i * 2] = new Vector2(percent, 0f);
            this.uv[i * 2 + 1] = new Vector2(percent, 1f);
        }
        // Two triangles per segment. For 3 points that is 2 quads and 12 indices.
        int[] triangles = new int[(count - 1) * 2 * 3];
        for (int j = 0; j < triangles.Length / 6; j++)
        {
            // Quad j uses vertices 2j to 2j+3, split into (2j, 2j+1, 2j+2) and (2j+2, 2j+1, 2j+3).
            triangles[j * 6] = j * 2;
            triangles[j * 6 + 1] = j * 2 + 1;
            triangles[j * 6 + 2] = j * 2 + 2;
            triangles[j * 6 + 3] = j * 2 + 2;
            triangles[j * 6 + 4] = j * 2 + 1;
            triangles[j * 6 + 5] = j * 2 + 3;
        }
        this.mesh.vertices = this.vertices;
        this.mesh.colors = null;
        this.mesh.uv = this.uv;
        this.mesh.triangles = triangles;
    }
}
