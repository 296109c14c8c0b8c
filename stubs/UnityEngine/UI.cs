// Stand-in for the engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// graphics, images, texts, buttons and toggles, with the raycast check that the host's pointer
// asks of every image under it. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour { }

    /// <summary>Receives the pointer events of its object; subclasses override what they handle.</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        public bool cull;
        public Mesh mesh { get; private set; }
        public void SetMesh(Mesh mesh) => this.mesh = mesh;
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point on the rect's plane, in the rect's local space; the camera is
        /// null for a screen-space overlay, where world units are pixels.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender, MaxUpdateValue }

    public class VertexHelper
    {
        readonly List<Vector3> vertices = new List<Vector3>();
        public int currentVertCount => vertices.Count;
        public void Clear() => vertices.Clear();
    }

    public class Graphic : UIBehaviour
    {
        internal static readonly HashSet<Graphic> dirty = new HashSet<Graphic>();
        Material ownMaterial;
        public Color color = Color.white;
        public bool raycastTarget = true;
        public virtual Material material { get => ownMaterial ?? (ownMaterial = new Material()); set => ownMaterial = value; }
        public virtual Texture mainTexture => material.mainTexture;
        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public Rect GetPixelAdjustedRect() => rectTransform.rect;

        public virtual void SetMaterialDirty() => dirty.Add(this);
        public virtual void SetVerticesDirty() => dirty.Add(this);
        protected virtual void OnEnable() => SetVerticesDirty();

        /// <summary>Called by the canvas update before rendering when the graphic is dirty.</summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update == CanvasUpdate.PreRender)
                OnPopulateMesh(new VertexHelper());
        }
        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float alphaHitTestMinimumThreshold;
        /// <summary>Without sprite pixels to test, every point of the rect is a hit, as the engine
        /// does for an image without a sprite.</summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup toggleGroup;
        bool on = true;

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                value?.toggles.Add(this);
            }
        }

        /// <summary>Setting a new value calls the listeners; turning one toggle of a group on turns
        /// the others off first, and the last one on stays on unless the group allows none.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                if (!value && group != null && !group.allowSwitchOff && !group.toggles.Any(t => t != this && t.on))
                    return;
                on = value;
                if (value && group != null)
                    foreach (Toggle other in group.toggles.Where(t => t != this).ToList())
                        other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
                isOn = !isOn;
        }
    }
}
