// Stand-in for the Unity engine: the scene's objects and the components that src/ uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Puts a copy of a GameObject, with its children and components, into the scene.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = GameObject.Copy((GameObject)original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            Engine.AddToScene(copy, true);
            return copy;
        }

        /// <summary>
        /// Removes a GameObject at once and ignores any other Object. Unity waits until the end of
        /// the frame and can also destroy components.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.parent = null;
                Engine.RemoveFromScene(go);
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.AddToScene(this, false);
        }

        private GameObject() { }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        /// <summary>
        /// Only sets the flag, so scripts first activated here wake at the next Frame, whereas
        /// Unity calls Awake at once.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

        /// <summary>
        /// An unknown tag gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject go = new GameObject { name = original.name, tag = original.tag, activeSelf = original.activeSelf };
            foreach (Component c in original.components)
            {
                Component copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
            }
            go.transform.parent = parent;
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, go.transform);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }

        /// <summary>A copy as the editor makes one: every field copied.</summary>
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        /// <summary>
        /// Keeps localPosition, so the world position moves; Unity's parent setter keeps the world
        /// position.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Adds offsets only, ignoring parent scale and rotation, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void Translate(float x, float y, float z) { localPosition = localPosition + new Vector3(x, y, z); }
        /// <summary>
        /// Matches direct children by name only; Unity's Find also takes paths such as "a/b".
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy._parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class Material
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color color) { colors[name] = color; }
    }

    public class Renderer : Component
    {
        private Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy._material = new Material();
            foreach (var c in material.colors) copy._material.SetColor(c.Key, c.Value);
            return copy;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
        public int fontSize;
        public Color color;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() { Engine.events.Add("sound: " + (clip == null ? gameObject.name : clip.name)); }
    }

    public class Collider2D : Component
    {
    }

    public class Camera : Component
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        // Screen and world map one to one.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, new Vector3(0, 0, 1)); }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>Every active collider whose bounds hold the point, nearest (lowest z) first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<Collider2D>() != null)
                .Where(o => Math.Abs(origin.x - o.transform.position.x) <= o.transform.localScale.x / 2
                         && Math.Abs(origin.y - o.transform.position.y) <= o.transform.localScale.y / 2)
                .OrderBy(o => o.transform.position.z)
                .Select(o => new RaycastHit2D { collider = o.GetComponent<Collider2D>() }).ToArray();
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        internal TextAsset(string text) { this.text = text; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }
}
