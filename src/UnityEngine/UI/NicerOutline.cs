/*
 * Draws an outline around a UI graphic by copying its vertices eight times, shifted by
 * effectDistance to each side and corner and tinted with effectColor. The property setters mark
 * the graphic's vertices dirty so that ModifyVertices runs again with the new values.
 */
namespace UnityEngine.UI
{

    [AddComponentMenu("UI/Effects/NicerOutline", 15)]
    public class NicerOutline : BaseVertexEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField]
        private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get
            {
                return this.m_EffectColor;
            }
            set
            {
                this.m_EffectColor = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public Vector2 effectDistance
        {
            get
            {
                return this.m_EffectDistance;
            }
            set
            {
                // Each axis is clamped to the range -600 to 600, so (700, -800) becomes (600,
                // -600).
                if (value.x > 600f)
                {
                    value.x = 600f;
                }
                if (value.x < -600f)
                {
                    value.x = -600f;
                }
                if (value.y > 600f)
                {
                    value.y = 600f;
                }
                if (value.y < -600f)
                {
                    value.y = -600f;
                }
                // An unchanged distance returns before the graphic is marked dirty, which avoids a
                // rebuild.
                if (this.m_EffectDistance == value)
                {
                    return;
                }
                this.m_EffectDistance = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public bool useGraphicAlpha
        {
            get
            {
                return this.m_UseGraphicAlpha;
            }
            set
            {
                this.m_UseGraphicAlpha = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        /// <summary>
        /// For each vertex in [start, end), an untouched copy is appended to the end and the slot
        /// itself is rewritten as the offset, tinted shadow. Capacity is first raised to twice the
        /// count so the appends do not keep reallocating.
        /// </summary>
        protected void ApplyShadow(System.Collections.Generic.List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            int neededCapacity = verts.Count * 2;
            if (verts.Capacity < neededCapacity)
            {
                verts.Capacity = neededCapacity;
            }
            for (int i = start; i < end; i++)
            {
                UIVertex item = verts[i];
                verts.Add(item);
                Vector3 position = item.position;
                position.x += x;
                position.y += y;
                item.position = position;
                Color32 value = color;
                if (this.m_UseGraphicAlpha)
                {
                    // The shadow alpha is scaled by the vertex alpha: colour alpha 200 on a vertex
                    // with alpha 128 gives 200*128/255 = 100.
                    value.a = (byte)(value.a * verts[i].color.a / 255);
                }
                item.color = value;
                verts[i] = item;
            }
        }

        public override void ModifyVertices(System.Collections.Generic.List<UIVertex> verts)
        {
            // An inactive effect leaves the vertex list as it is.
            if (!this.IsActive())
            {
                return;
            }
            Text component = base.GetComponent<Text>();
            float scale = 1f;
            if (component && component.resizeTextForBestFit)
            {
                // With best-fit text the offsets shrink with the chosen size: size 20 with a
                // maximum of 41 gives a scale of 0.5.
                scale = component.cachedTextGenerator.fontSizeUsedForBestFit / (float)(component.resizeTextMaxSize - 1);
            }
            float x = this.effectDistance.x * scale;
            float y = this.effectDistance.y * scale;
            int start = 0;
            int count = verts.Count;
            // Each pass works on the originals the previous pass appended, so N vertices become
            // 9N. The eight shadow sets come first and the originals last, so the originals draw
            // on top.
            this.ApplyShadow(verts, this.effectColor, start, verts.Count, x, y);
            start = count;
            count = verts.Count;
            this.ApplyShadow(verts, this.effectColor, start, verts.Count, x, -y);
            start = count;
            count = verts.Count;
            this.ApplyShadow(verts, this.effectColor, start, verts.Count, -x, y);
            start = count;
            count = verts.Count;
            this.ApplyShadow(verts, this.effectColor, start, verts.Count, -x, -y);
            start = count;
            count = verts.Count;
            this.ApplyShadow(verts, this.effectColor, start, verts.Count, x, 0f);
            start = count;
            count = verts.Count;
            this.ApplyShadow(verts, this.effectColor, start, verts.Count, -x, 0f);
            start = count;
            count = verts.Count;
            this.ApplyShadow(verts, this.effectColor, start, verts.Count, 0f, y);
            start = count;
            count = verts.Count;
            this.ApplyShadow(verts, this.effectColor, start, verts.Count, 0f, -y);
        }

    }
}
