/*
 * Builds the shared polygon meshes that DrawCircle's balls use. Each method places ring vertices
 * from DrawData.GetDrawVector around a centre vertex stored last, then fans a triangle from each
 * ring edge to that centre. Colour or texture lookup is encoded in the UVs, and the result is left
 * in mesh.
 */
using UnityEngine;

public class MeshInfo
{
    Vector3[] curVertices;
    Vector2[] uv;
    int[] triangles;

    public Mesh mesh;

    public void DrawProtect()
    {
        // The shield ring has 42·4 = 168 vertices. Triangle i joins ring vertices i and i+1,
        // wrapping at 168, to the centre at index 168.
        int Side = 42;
        Side *= 4;
        uv = new Vector2[Side + 1];
        uv[Side] = new Vector2(0.5f, 0.3f);
        triangles = new int[Side * 3];
        curVertices = new Vector3[Side + 1];
        curVertices[Side] = Vector3.zero;

        for (int i = 0; i < Side; i++)
        {
            curVertices[i] = DrawData.GetDrawVector(i, Side);
            // U follows height, so a vertex with y = 1 gets u = 0.75, while v is fixed at 0.3.
            uv[i] = new Vector2(curVertices[i].y * 0.25f + uv[Side].x, 0.3f);
            triangles[i * 3] = i;
            triangles[i * 3 + 1] = (i + 1) % Side;
            triangles[i * 3 + 2] = Side;
        }

        for (int i = 0; i < Side; i += 4)
        {
            // In each group of four ring vertices the third and fourth are pushed out by 17%,
            // raising 42 teeth around the edge. Their UVs are recomputed from the new heights.
            curVertices[i + 2] = curVertices[i + 2] * 1.17f;
            curVertices[i + 3] = curVertices[i + 3] * 1.17f;
            uv[i + 2] = new Vector2(curVertices[i + 2].y * 0.25f + uv[Side].x, 0.3f);
            uv[i + 3] = new Vector2(curVertices[i + 3].y * 0.25f + uv[Side].x, 0.3f);
        }

        mesh = new Mesh();
        mesh.vertices = (Vector3[])curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
    }

    public void DrawIcon(int side)
    {
        uv = new Vector2[side + 1];
        uv[side] = new Vector2(0.5f, 0.5f);
        triangles = new int[side * 3];
        curVertices = new Vector3[side + 1];
        curVertices[side] = Vector3.zero;

        for (int i = 0; i < side; i++)
        {
            curVertices[i] = DrawData.GetDrawVector(i, side);
            // Ring positions map straight into texture space: a vertex at (1, 0) gets uv (1, 0.5),
            // and the centre gets (0.5, 0.5).
            uv[i] = new Vector2(curVertices[i].x * 0.5f + 0.5f, curVertices[i].y * 0.5f + 0.5f);
            triangles[i * 3] = i;
            triangles[i * 3 + 1] = (i + 1) % side;
            triangles[i * 3 + 2] = side;
        }

        mesh = new Mesh();
        mesh.vertices = (Vector3[])curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
    }

    public void DrawNoIcon(int side, int color)
    {
        // The colour arrives as 0-255 and is stored in v, e.g. color 128 gives v ≈ 0.502.
        float c = color / 255f;

        uv = new Vector2[side * 3 + 1];
        uv[side * 3] = new Vector2(0.7f, c);
        
        triangles = new int[side * 3 * 3];
        
        curVertices = new Vector3[side * 3 + 1];
        curVertices[side * 3] = Vector3.zero;
        for (int i = 0; i < side; i++)
        {
            curVertices[i] = DrawData.GetDrawVector(i, side);
            
            // There are three rings: the fill ring, a copy at the same positions with different
            // UVs, and a ring 1.4% larger. Two triangles per segment between the copy and the
            // outer ring form a thin rim coloured by uv (0.3, c), apart from the fill.
            curVertices[i + side] = curVertices[i];
            
            curVertices[i + side * 2] = curVertices[i] * 1.014f;
            
            // Fill v drops by y/50, giving a slight gradient within one colour row.
            uv[i] = new Vector2(curVertices[i].y * 0.25f + uv[side * 3].x, c - (curVertices[i].y / 50f));
            uv[i + side] = new Vector2(0.3f, c);
            uv[i + side * 2] = new Vector2(0.3f, c);

            triangles[i * 3] = i;
            triangles[i * 3 + 1] = (i + 1) % side;
            triangles[i * 3 + 2] = side * 3;

            triangles[i * 3 + side * 3] = side + i;
            triangles[i * 3 + side * 3 + 1] = side * 2 + i;
            triangles[i * 3 + side * 3 + 2] = side + ((i + 1) % side);

            triangles[i * 3 + side * 6] = side + ((i + 1) % side);
            triangles[i * 3 + side * 6 + 1] = side * 2 + i;
            triangles[i * 3 + side * 6 + 2] = side * 2 + ((i + 1) % side);
        }
        mesh =null;
        mesh = new Mesh();

        mesh.vertices = (Vector3[])curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
    }

    public void DrawFood(int side, int color)
    {
        
        float c = color / 255f;

        // The side count is clamped to 3..6, the same range DrawCircle.DrawFood enforces.
        if (side < 3)
        {
            side = 3;
        }
        else if (side > 6)
        {
            side = 6;
        }

        uv = new Vector2[side + 1];
        uv[side] = new Vector2(0.4f, c);
        triangles = new int[side * 3];
        curVertices = new Vector3[side + 1];
        curVertices[side] = Vector3.zero;

        for (int i = 0; i < side; i++)
        {
            curVertices[i] = DrawData.GetDrawVector(i, side);
            // U = 0.4 + y/3 shades the polygon vertically, and v selects the colour row.
            uv[i] = new Vector2(curVertices[i].y * 0.3333f + uv[side].x,c);
            triangles[i * 3] = i;
            triangles[i * 3 + 1] = (i + 1) % side;
            triangles[i * 3 + 2] = side;
        }
        mesh = null;

        mesh = new Mesh();
        mesh.vertices = (Vector3[])curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
    }
}
