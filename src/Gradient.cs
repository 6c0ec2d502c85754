using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Vertical colour gradient over a UI graphic: vertex1 at the top, vertex2 at the bottom
// (AttributeBar tints its stat bars with it).
public class Gradient : BaseVertexEffect
{
    [SerializeField]
    private Color m_Vertex1 = Color.white;
    [SerializeField]
    private Color m_Vertex2 = Color.white;

    public Color vertex1
    {
        get { return m_Vertex1; }
        set { m_Vertex1 = value; Refresh(); }
    }

    public Color vertex2
    {
        get { return m_Vertex2; }
        set { m_Vertex2 = value; Refresh(); }
    }

    void Refresh()
    {
        if (graphic != null)
            graphic.SetVerticesDirty();
    }

    // Each vertex takes the colour of its height between the lowest and the highest vertex.
    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive() || verts.Count == 0)
            return;
        float bottom = verts[0].position.y, top = bottom;
        foreach (UIVertex v in verts)
        {
            bottom = Mathf.Min(bottom, v.position.y);
            top = Mathf.Max(top, v.position.y);
        }
        float height = top - bottom;
        for (int i = 0; i < verts.Count; i++)
        {
            UIVertex v = verts[i];
            v.color = Color.Lerp(m_Vertex2, m_Vertex1, height > 0f ? (v.position.y - bottom) / height : 1f);
            verts[i] = v;
        }
    }
}
