using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// How to use this script
/// Drag it Unity's UI Text or UI Image that has a Graphic Component
/// That's it :D
/// </summary>
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    /// <summary>
    /// Vertical two-colour gradient over a UI graphic's mesh.
    /// </summary>
    [SerializeField]
    Color32 topColor = Color.white;
    [SerializeField]
    Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        // Vertices are read as a triangle stream, so they must be written back with
        // AddUIVertexTriangleStream after clearing.
        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        int count = vertexList.Count;
        ApplyGradient(vertexList, 0, count);

        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    /// <summary>
    /// Adds the gradient by modifying the vertex list
    /// </summary>
    void ApplyGradient(List<UIVertex> vertexList, int start, int end)
    {
        // Empty meshes are skipped, since indexing vertex 0 would fail.
        if (vertexList.Count == 0)
            return;

        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;

        //
        // We iterate through all of the vertices to get the max and min Y positions
        // By comparing them with each others
        //
        for (int i = start; i < end; ++i)
        {
            float y = vertexList[i].position.y;

            // else-if is enough because both bounds start at vertex 0's y.
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        // A flat mesh gives height 0; the division below then yields a non-finite lerp factor.
        float height = topY - bottomY;

        //
        // We iterate again to make the gradient
        // Applying the gradient color to the vertex color based on the % height of the vertex
        //
        for (int i = start; i < end; ++i)
        {
            UIVertex v = vertexList[i];
            // Factor is 0 at the bottom edge and 1 at the top: a vertex at y 5 with bounds 0 to 10
            // gets the halfway colour.
            v.color = Color32.Lerp(bottomColor, topColor, (v.position.y - bottomY) / height);
            vertexList[i] = v;
        }
    }
}
