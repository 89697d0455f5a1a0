// Stand-in for the Unity engine (UnityEngine): objects, components and the scene graph. Unity is
// the host and is not rebuilt; the scene's content is blank placeholders that the game's lookups
// make on demand (see Host for the frame loop and the host-facing calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = string.Empty;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static void Destroy(Object obj)
        {
            if ((object)obj != null)
            {
                Host.s_Doomed.Add(obj);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if ((object)original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Clone(null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = source.transform.position;
            if (original is GameObject)
            {
                return copy as T;
            }
            return copy.m_Components[source.m_Components.IndexOf(original as Component)] as T;
        }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_IsAsset;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.m_GameObject = this;
            m_Components.Add(transform);
            Host.s_Roots.Add(transform);
        }

        internal GameObject(string name, bool asset) : this(name)
        {
            if (asset)
            {
                Host.s_Roots.Remove(transform);
                m_IsAsset = true;
            }
        }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && !m_IsAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
        /// object's scripts when this changes whether it is active in the hierarchy.
        /// </summary>
        public void SetActive(bool value) { m_Active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour)
            {
                Host.Call(component, "Awake", null);
            }
        }

        /// <summary>Scene art (an engine or plug-in component that is not a script) is added blank when missing.</summary>
        internal static bool IsArt(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !typeof(MonoBehaviour).IsAssignableFrom(type)
                && type != typeof(Rigidbody) && type != typeof(Transform) && !type.IsAbstract;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            // A missing engine component that is not a script is made blank and attached here,
            // where Unity's GetComponent returns null.
            if (IsArt(typeof(T)))
            {
                Component blank = (Component)Activator.CreateInstance(typeof(T));
                Attach(blank);
                return (T)(object)blank;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found, false);
            // Where no active object in the hierarchy has one, this falls back to GetComponent,
            // which can make a blank component, unlike Unity, which returns null.
            return found.Count > 0 ? found[0] : GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            // Inactive objects are included here, unlike Unity, whose overload without an
            // includeInactive argument leaves them out.
            Collect(found, true);
            if (found.Count == 0 && IsArt(typeof(T)))
            {
                // A placeholder answers with its art: a blank one on itself and one on a blank part.
                GameObject part = new GameObject("Part");
                part.transform.SetParent(transform, false);
                found.Add(GetComponent<T>());
                found.Add(part.GetComponent<T>());
            }
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !m_Active)
            {
                return;
            }
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in transform.m_Children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        /// <summary>Calls the method of that name on every script of this object, as the engine does.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Host.Call(c, methodName, value);
                }
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.m_Active = m_Active;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            foreach (Component c in m_Components)
            {
                if (!(c is Transform))
                {
                    Component clone = c.CloneComponent();
                    copy.Attach(clone);
                }
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }

        /// <summary>Finds the active object at a path (leading and trailing '/' ignored) or of a bare
        /// name anywhere; an inactive one is skipped, as in the engine; where none exists, a blank
        /// one is made, parents included.</summary>
        public static GameObject Find(string path)
        {
            // Unity returns null where no active object matches instead of making one.
            return Find(path, true);
        }

        /// <summary>As Find; without make, null where the scene has no such object.</summary>
        internal static GameObject Find(string path, bool make)
        {
            string[] parts = path.Trim('/').Split('/');
            if (parts.Length == 1)
            {
                GameObject hidden = null;
                foreach (GameObject go in Host.SceneObjects())
                {
                    if (go.name == parts[0])
                    {
                        if (go.activeInHierarchy)
                        {
                            return go;
                        }
                        hidden = go;
                    }
                }
                return make && hidden == null ? new GameObject(parts[0]) : null;
            }
            Transform current = null;
            foreach (string part in parts)
            {
                List<Transform> siblings = current == null ? Host.s_Roots : current.m_Children;
                Transform next = siblings.Find(t => t.gameObject.name == part && !t.gameObject.m_Destroyed);
                if (next == null)
                {
                    if (!make)
                    {
                        return null;
                    }
                    next = new GameObject(part).transform;
                    next.SetParent(current, false);
                }
                current = next;
            }
            return current.gameObject.activeInHierarchy ? current.gameObject : null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // The tag is not checked against defined tags, inactive objects match, and a new
            // object is made where none has the tag; Unity throws for an undefined tag, returns
            // only active objects and gives null when none is found.
            foreach (GameObject go in Host.SceneObjects())
            {
                if (go.tag == tag)
                {
                    return go;
                }
            }
            GameObject made = new GameObject(tag);
            made.tag = tag;
            return made;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

        internal virtual Component CloneComponent()
        {
            Component copy = (Component)MemberwiseClone();
            copy.m_GameObject = null;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>World position: the parent's world position plus the local position (no parent rotation or scale).</summary>
        public Vector3 position
        {
            // Unity also applies the parent's rotation and scale here.
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else
            {
                Host.s_Roots.Remove(this);
            }
            m_Parent = newParent;
            if (newParent != null)
            {
                newParent.m_Children.Add(this);
            }
            else if (!gameObject.m_IsAsset)
            {
                Host.s_Roots.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { Owner = this, Routine = routine };
            Host.s_Coroutines.Add(coroutine);
            Host.Step(coroutine);
            return coroutine;
        }

        /// <summary>Calls the method of that name, private ones included, after that many seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.s_Invokes.Add(new Host.Invocation { Owner = this, Method = methodName, Due = Time.time + time });
        }

        public static void print(object message) { Debug.Log(message); }

        internal override Component CloneComponent()
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneComponent();
            copy.m_Started = false;
            return copy;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal float WaitUntil;
    }

    public class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Material() { name = "Material"; }

        public Material(Material source)
        {
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string property, Color value) { m_Colors[property] = value; }

        public Color GetColor(string property)
        {
            Color value;
            return m_Colors.TryGetValue(property, out value) ? value : Color.white;
        }
    }

    public class Renderer : Component
    {
        Material m_Material;
        bool m_Instanced;
        public bool enabled = true;

        /// <summary>As in the engine, reading material gives this renderer its own copy of a shared one.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null || !m_Instanced)
                {
                    m_Material = m_Material == null ? new Material() : new Material(m_Material);
                    m_Instanced = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_Instanced = false;
            }
        }

        internal override Component CloneComponent()
        {
            Renderer copy = (Renderer)base.CloneComponent();
            copy.m_Instanced = false;
            return copy;
        }
    }

    public class Skybox : Component
    {
        public Material material = new Material();
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public enum ForceMode
    {
        VelocityChange
    }

    /// <summary>Moves by its velocity under Physics.gravity each frame while not kinematic; no collisions.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;

        /// <summary>The game uses VelocityChange only: the force is a change of velocity.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }

        public void Sleep() { velocity = Vector3.zero; }
        /// <summary>
        /// Does nothing in this stub; in Unity it wakes a sleeping body so the simulation moves it
        /// again.
        /// </summary>
        public void WakeUp() { }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>Plays nothing audible: it keeps what was set and counts a clip's length as playing time.</summary>
    public class AudioSource : Component
    {
        public float volume = 1f;
        public float pitch = 1f;
        public AudioClip clip;
        public bool loop;
        public bool enabled = true;
        float m_StartedAt = -1f;

        public bool isPlaying
        {
            get { return m_StartedAt >= 0f && (loop || Time.time - m_StartedAt < (clip == null ? 1f : clip.length)); }
        }

        public void Play() { m_StartedAt = Time.time; }
        public void Stop() { m_StartedAt = -1f; }

        /// <summary>The samples that play: the clips are blank, so they are silent.</summary>
        public void GetOutputData(float[] samples, int channel)
        {
            Array.Clear(samples, 0, samples.Length);
        }
    }

    public class Camera : Behaviour
    {
        static Camera s_Main;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;
        public float fieldOfView = 60f;

        /// <summary>The main camera exists from the start.</summary>
        public static Camera main
        {
            get
            {
                // Unity's Camera.main finds an enabled camera tagged MainCamera and is null when
                // there is none; this stub makes that camera on first use.
                if (s_Main == null)
                {
                    GameObject camera = new GameObject("Main Camera");
                    camera.tag = "MainCamera";
                    s_Main = camera.AddComponent<Camera>();
                }
                return s_Main;
            }
        }

        /// <summary>
        /// The screen point is ignored: the ray always starts at the camera and points along world
        /// forward, where Unity casts through the given point using the camera's view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, Vector3.forward); }
    }
}
