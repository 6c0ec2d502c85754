// Stand-in for the Unity engine: the UI (Graphic, Image, Text, Selectable, Button, Toggle,
// the vertex effects) and the pointer events Host.Click raises. Nothing is drawn; a Graphic builds a
// plain quad that its vertex effects modify.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position, normal;
        public Color32 color;
        public Vector2 uv0, uv1;
        public static UIVertex simpleVert = new UIVertex { normal = Vector3.back, color = new Color32(255, 255, 255, 255) };
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerPress;
        public int clickCount;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        // What the canvas renderer would multiply in: Selectable colour tints and Toggle's fade.
        public Color canvasColor = Color.white;
        [NonSerialized] List<UIVertex> verts = new List<UIVertex>();
        [NonSerialized] bool dirty = true;

        public virtual Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetVerticesDirty() => dirty = true;
        public virtual void SetAllDirty() => dirty = true;
        public virtual void SetNativeSize() { }
        /// <summary>
        /// This stub sets canvasColor at once, with alpha included, and ignores duration,
        /// ignoreTimeScale and useAlpha; Unity tweens the canvas renderer colour over the duration
        /// and keeps the old alpha when useAlpha is false.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => canvasColor = targetColor;
        /// <summary>
        /// This stub sets the alpha at once and ignores duration; Unity fades it over that time.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasColor.a = alpha;

        // The quad of the rect in this graphic's colour, after every enabled vertex effect on the object,
        // as the canvas last rebuilt it.
        public List<UIVertex> vertices => verts;

        // The canvas step of a frame: a graphic made dirty builds its vertices again.
        internal void Rebuild()
        {
            if (!dirty) return;
            dirty = false;
            verts = new List<UIVertex>();
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(-50, -50, 100, 100);
            foreach (Vector2 p in new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin) })
            {
                UIVertex v = UIVertex.simpleVert;
                v.position = p;
                v.color = m_Color;
                verts.Add(v);
            }
            foreach (BaseVertexEffect e in GetComponents<BaseVertexEffect>()) if (e.enabled) e.ModifyVertices(verts);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set { m_Sprite = value; SetAllDirty(); } }
        public override void SetNativeSize()
        {
            if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class TextGenerator { public int fontSizeUsedForBestFit; }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14, resizeTextMinSize = 10, resizeTextMaxSize = 40;
        public bool resizeTextForBestFit;
        public virtual string text
        {
            get => m_Text;
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; SetVerticesDirty(); }
        }
        public TextGenerator cachedTextGenerator
        {
            // This stub makes a new generator on each read and lays out no text: with best fit on
            // it reports fontSize clamped to the min and max, so 50 gives 40. Unity reports the
            // largest size that actually fits the rect.
            get { return new TextGenerator { fontSizeUsedForBestFit = resizeTextForBestFit ? Mathf.Clamp(fontSize, resizeTextMinSize, resizeTextMaxSize) : fontSize }; }
        }
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
                };
            }
        }
    }

    // Host.Click presses (Pressed) and releases (Normal) a Selectable: DoStateTransition tints the target graphic.
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
        public bool interactable
        {
            get => m_Interactable;
            set { if (m_Interactable == value) return; m_Interactable = value; DoStateTransition(value ? SelectionState.Normal : SelectionState.Disabled, true); }
        }
        public virtual bool IsInteractable() => m_Interactable;

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (m_TargetGraphic == null) return;
            Color c = state == SelectionState.Normal ? m_Colors.normalColor : state == SelectionState.Highlighted ? m_Colors.highlightedColor
                : state == SelectionState.Pressed ? m_Colors.pressedColor : m_Colors.disabledColor;
            m_TargetGraphic.CrossFadeColor(c * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
        }
        /// <summary>
        /// PointerEventData here has no button, so any press counts; Unity's Selectable reacts only
        /// to the left button and also makes the object the selected one.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { if (IsInteractable()) DoStateTransition(SelectionState.Pressed, false); }
        public virtual void OnPointerUp(PointerEventData eventData) { if (IsInteractable()) DoStateTransition(SelectionState.Normal, false); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn = true;
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (graphic != null) graphic.CrossFadeAlpha(value ? 1f : 0f, 0f, true);
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
    }

    public abstract class BaseVertexEffect : UIBehaviour
    {
        [NonSerialized] Graphic m_Graphic;
        protected Graphic graphic { get { if (m_Graphic == null) m_Graphic = GetComponent<Graphic>(); return m_Graphic; } }
        public abstract void ModifyVertices(List<UIVertex> verts);
    }

    public class Shadow : BaseVertexEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] bool m_UseGraphicAlpha = true;
        protected Shadow() { }

        public Color effectColor { get => m_EffectColor; set { m_EffectColor = value; Dirty(); } }
        public Vector2 effectDistance { get => m_EffectDistance; set { m_EffectDistance = value; Dirty(); } }
        public bool useGraphicAlpha { get => m_UseGraphicAlpha; set { m_UseGraphicAlpha = value; Dirty(); } }
        void Dirty() { if (graphic != null) graphic.SetVerticesDirty(); }

        // Appends a copy of verts[start..end) and turns the originals into the shifted, tinted shadow.
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex v = verts[i];
                verts.Add(v);
                v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
                Color32 c = color;
                if (m_UseGraphicAlpha) c.a = (byte)(c.a * verts[i].color.a / 255);
                v.color = c;
                verts[i] = v;
            }
        }
        public override void ModifyVertices(List<UIVertex> verts)
        {
            if (IsActive()) ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
        }
    }
}
