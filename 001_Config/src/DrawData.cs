using System.Collections.Generic;
using UnityEngine;

// The shared ball meshes, built once at start (GameData.LoadResFile): food polygons of 3-6 sides
// and player/moving-food circles of MinSide-MaxSide sides in steps of SideStep, each in ColorSteps
// colour rows; textured circles; and the shield ring.
public static class DrawData
{
    private const int MinSide = 16;
    private const int MaxSide = 64;
    private const int SideStep = 4;
    private const int ColorSteps = 32;

    // [side][colour]; food sides 3-6 and the circle sides that GetSide gives are filled.
    public static List<List<MeshInfo>> ColorMeshDic;
    // [side] for the circle sides that GetSide gives.
    public static List<MeshInfo> IconMeshDic;
    public static MeshInfo ProtectMesh;

    public static void New()
    {
        ColorMeshDic = new List<List<MeshInfo>>();
        IconMeshDic = new List<MeshInfo>();
        for (int side = 0; side <= MaxSide; side++)
        {
            bool food = side >= 3 && side <= 6;
            bool circle = side >= MinSide && GetSide(side) == side;
            List<MeshInfo> colors = null;
            MeshInfo icon = null;
            if (food || circle)
            {
                colors = new List<MeshInfo>();
                for (int c = 0; c < ColorSteps; c++)
                {
                    MeshInfo info = new MeshInfo();
                    int color = c * 255 / (ColorSteps - 1);
                    if (food)
                    {
                        info.DrawFood(side, color);
                    }
                    else
                    {
                        info.DrawNoIcon(side, color);
                    }
                    colors.Add(info);
                }
            }
            if (circle)
            {
                icon = new MeshInfo();
                icon.DrawIcon(side);
            }
            ColorMeshDic.Add(colors);
            IconMeshDic.Add(icon);
        }
        ProtectMesh = new MeshInfo();
        ProtectMesh.DrawProtect();
    }

    // Vertex i of a regular polygon of the given sides on the unit circle.
    public static Vector3 GetDrawVector(int i, int side)
    {
        float angle = 2f * Mathf.PI * i / side;
        return new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
    }

    // The nearest circle side count that has meshes.
    public static int GetSide(int side)
    {
        side = Mathf.Clamp(side, MinSide, MaxSide);
        return side - side % SideStep;
    }

    // The colour row of a 0-1 colour.
    public static int GetColor(float color)
    {
        return Mathf.Clamp(Mathf.RoundToInt(color * (ColorSteps - 1)), 0, ColorSteps - 1);
    }
}
