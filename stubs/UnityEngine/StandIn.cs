// The stand-in's own driver, called by the host program that plays the engine's part: it runs
// frames, turns pointer presses into input and UI clicks, sends focus and pause, and gives a
// component's unset serialized references blank objects, as a scene pointing at blank objects would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class StandIn
    {
        static GameObject pressed;
        /// <summary>Exceptions thrown by the game's callbacks; the engine logs them and goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static void Fail(Exception e)
        {
            errors.Add(e);
            Debug.LogError(e);
        }

        /// <summary>Drops the whole scene and every loaded resource; time starts again at 0.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Engine.roots.ToList())
                Object.Destroy(root);
            Engine.Clear();
            Resources.Clear();
            Graphic.dirty.Clear();
            errors.Clear();
            Time.time = Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.down = Input.up = false;
            pressed = null;
        }

        /// <summary>One frame: Start where due, Update, coroutines, then the canvas rebuild.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour b in Engine.live.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled && !b.started).ToList())
            {
                b.started = true;
                Engine.Call(b, "Start");
            }
            foreach (Behaviour b in Engine.live.OfType<Behaviour>().ToList())
                if (b.isActiveAndEnabled && (!(b is MonoBehaviour mb) || mb.started))
                    Engine.Call(b, "Update");
            Engine.RunCoroutines();
            foreach (Graphic g in Graphic.dirty.ToList())
                if (g.isActiveAndEnabled)
                    g.Rebuild(CanvasUpdate.PreRender);
            Graphic.dirty.Clear();
            Input.down = Input.up = false;
        }

        public static void Focus(bool focus) => Broadcast("OnApplicationFocus", focus);
        public static void Pause(bool pause) => Broadcast("OnApplicationPause", pause);
        static void Broadcast(string message, bool value)
        {
            foreach (MonoBehaviour b in Engine.live.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
                Engine.Call(b, message, value);
        }

        /// <summary>Where an object shows on the screen.</summary>
        public static Vector2 ScreenPoint(GameObject go) => Camera.main.WorldToScreenPoint(go.transform.position);

        /// <summary>The topmost active image under the point that takes the hit; each image under it
        /// is asked IsRaycastLocationValid, topmost first, as the engine's UI raycaster does.</summary>
        static GameObject RaycastUI(Vector2 screen)
        {
            Vector3 world = Camera.main.ScreenToWorldPoint(screen);
            foreach (GameObject g in Engine.DrawOrder().Reverse())
            {
                Image img = g.GetComponent<Image>();
                if (img == null || !img.isActiveAndEnabled || !img.raycastTarget || img.rectTransform.sizeDelta.x <= 0 || img.rectTransform.sizeDelta.y <= 0)
                    continue;
                if (img.GetPixelAdjustedRect().Contains(img.rectTransform.InverseTransformPoint(world)) && img.IsRaycastLocationValid(screen, Camera.main))
                    return g;
            }
            return null;
        }

        /// <summary>Presses at a screen point. With a target, the press reaches it unless another
        /// image above it takes the hit.</summary>
        public static void Press(Vector2 screen, GameObject target = null)
        {
            GameObject hit = RaycastUI(screen);
            pressed = target != null && (hit == null || IsUnder(hit, target) || IsUnder(target, hit)) ? target : hit;
            Input.mousePosition = screen;
            Input.down = true;
        }

        public static void Move(Vector2 screen) => Input.mousePosition = screen;

        /// <summary>Releases the pointer; the pressed UI object gets the click.</summary>
        public static void Release(Vector2 screen)
        {
            Input.mousePosition = screen;
            Input.up = true;
            for (Transform t = pressed?.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<IPointerClickHandler>().Where(h => h is Behaviour b && b.isActiveAndEnabled).ToList();
                if (handlers.Count == 0)
                    continue;
                foreach (IPointerClickHandler h in handlers)
                    h.OnPointerClick(new PointerEventData { position = screen });
                break;
            }
            pressed = null;
        }

        static bool IsUnder(GameObject child, GameObject ancestor)
        {
            for (Transform t = child.transform; t != null; t = t.parent)
                if (t.gameObject == ancestor)
                    return true;
            return false;
        }

        /// <summary>Active objects in draw order (later ones drawn on top).</summary>
        public static IEnumerable<GameObject> Objects() => Engine.DrawOrder().Where(g => g.activeInHierarchy);

        /// <summary>The first active object whose path ends with the given name or path.</summary>
        public static GameObject FindActive(string path) => Objects().FirstOrDefault(g => ("/" + PathOf(g)).EndsWith("/" + path));

        public static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

        public static Type TypeNamed(string name) => AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => a.GetType(name) ?? a.GetTypes().FirstOrDefault(t => t.Name == name)).FirstOrDefault(t => t != null)
            ?? throw new ArgumentException("no component type " + name);

        /// <summary>Gives each unset public or serialized reference of the component a blank object:
        /// a child object named after the field (with the component the field asks for, itself
        /// filled when it is the game's), or a blank asset. Sprites stay absent.</summary>
        public static T Fill<T>(T component) where T : Component
        {
            foreach (FieldInfo f in Engine.Fields(component.GetType()))
            {
                bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute)) : f.IsDefined(typeof(SerializeField));
                Type type = f.FieldType;
                if (!serialized || !typeof(Object).IsAssignableFrom(type) || type == typeof(Sprite) || type.IsAbstract || f.GetValue(component) as Object != null)
                    continue;
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    var child = new GameObject(f.Name, component.gameObject.asset);
                    child.transform.SetParent(component.transform, false);
                    Component part = typeof(Transform).IsAssignableFrom(type) ? child.transform : type == typeof(GameObject) ? null : child.GetComponent(type) ?? child.AddComponent(type);
                    f.SetValue(component, part ?? (object)child);
                    if (part != null && !(part is Transform) && type.Assembly != typeof(Object).Assembly)
                        Fill(part);
                }
                else
                {
                    var blank = (Object)Activator.CreateInstance(type, true);
                    blank.name = f.Name;
                    f.SetValue(component, blank);
                }
            }
            return component;
        }
    }
}
