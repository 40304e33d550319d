/*
 * Tints each vertex of a UI Graphic between bottomColor and topColor by its height, so the fill
 * fades from bottom to top. ModifyMesh first scans the vertex stream for the lowest and highest y,
 * then rewrites each vertex's color in place through the VertexHelper.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : UnityEngine.UI.BaseMeshEffect
{
        public Color32 topColor = Color.white;
        public Color32 bottomColor = Color.black;

        public override void ModifyMesh (UnityEngine.UI.VertexHelper helper)
        {
                if (!IsActive () || helper.currentVertCount == 0) {
                        return;
                }
                List<UIVertex> vertexList = new List<UIVertex> ();
                helper.GetUIVertexStream (vertexList);

                // Both bounds start at the first vertex, so the scan from index 1 only widens
                // them.
                var bottomY = vertexList [0].position.y;
                var topY = vertexList [0].position.y;


                for (int i = 1; i < vertexList.Count; i++) {
                        float y = vertexList [i].position.y;
                        if (y > topY) {
                                topY = y;
                        } else if (y < bottomY) {
                                bottomY = y;
                        }
                }

                var height = topY - bottomY;
                var uiVertex = new UIVertex ();

                for (int i = 0; i < helper.currentVertCount; ++i) {
                        helper.PopulateUIVertex (ref uiVertex, i);
                        // The blend factor is the vertex's fraction of the height: with bottomY 0
                        // and topY 40, a vertex at y 10 sits 25% of the way from bottomColor to
                        // topColor.
                        uiVertex.color = Color32.Lerp (bottomColor, topColor, (uiVertex.position.y - bottomY) / height);
                        helper.SetUIVertex (uiVertex, i);
                }
        }
}
