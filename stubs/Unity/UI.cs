// Stand-in for UnityEngine.UI: graphics, selectables, scroll views, mesh effects.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Toggle : Selectable
    {
        bool on;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public class ToggleEvent : UnityEvent<bool> { }
    }

    public class ToggleGroup : UIBehaviour { }

    public class Slider : Selectable
    {
        float val;
        public float maxValue { get; set; } = 1f;
        public float value { get { return Mathf.Clamp(val, 0f, maxValue); } set { val = Mathf.Clamp(value, 0f, maxValue); } }
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        Scrollbar bar;

        public Scrollbar horizontalScrollbar
        {
            get
            {
                // Unity's ScrollRect returns null when no scrollbar is assigned, but this stub
                // makes a child scrollbar on first read and keeps it.
                if (bar == null)
                {
                    GameObject g = new GameObject("Scrollbar Horizontal");
                    g.transform.SetParent(transform, false);
                    bar = g.AddComponent<Scrollbar>();
                }
                return bar;
            }
            set { bar = value; }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        /// <summary>
        /// This does nothing in the stub, while Unity's Shadow and Outline add offset copies of the
        /// vertices.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class Outline : Shadow { }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        public int currentVertCount { get { return verts.Count; } }
        public void AddVert(UIVertex v) { verts.Add(v); }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(verts); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }
    }
}
