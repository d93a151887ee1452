// Engine stand-in (plain): Unity's object model (objects, game objects, components, transforms),
// with activation and the messages that go with it. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string objectName;
        [NonSerialized] internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// Only this conversion sees destruction. == and != are not overridden, so a destroyed
        /// object still compares unequal to null here, whereas Unity's overloaded == reports it as
        /// null.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, position, rotation, parent);

        /// <summary>
        /// Given a component, this destroys its whole game object, where Unity removes only that
        /// component. No OnDestroy message is sent, though the deactivation sends OnDisable.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null || go.destroyed) return;
            go.SetActive(false);
            go.transform.SetParent(null, false);
            foreach (var t in go.transform.AllBelow()) Engine.Forget(t.gameObject);
        }

        /// <summary>
        /// Empty here, unlike Unity, which moves the root object into a scene that survives scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Register(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => transform.AllBelow().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        /// <summary>The first active game object of that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeInHierarchy) OnEnabledChanged(value);
            }
        }
        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
        internal virtual void OnEnabledChanged(bool value) { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        internal override void OnEnabledChanged(bool value)
        {
            if (value) Engine.Send(this, "OnEnable");
            else Engine.Send(this, "OnDisable");
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName, (IEnumerator)Engine.Call(this, methodName));
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, null, routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.owner == this && c.name == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal int kind;   // 0 next frame, 1 scaled time, 2 end of frame
        internal float due;
        internal int frame;
        internal bool stopped;
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos, localEuler, localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localEulerAngles { get => localEuler; set => localEuler = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 lossyScale => parent == null ? localScl : Vector3.Scale(parent.lossyScale, localScl);
        public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }
        public Vector3 eulerAngles
        {
            // World angles are the parent's and the child's added axis by axis. This matches
            // Unity's composed rotation only when both turns share an axis, such as two turns
            // about z.
            get => parent == null ? localEuler : parent.eulerAngles + localEuler;
            set => localEuler = parent == null ? value : value - parent.eulerAngles;
        }
        public Vector3 position
        {
            get => parent == null ? localPos : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPos);
            set
            {
                if (parent == null) { localPos = value; return; }
                Vector3 p = parent.rotation.Inverse(value - parent.position), s = parent.lossyScale;
                localPos = new Vector3(Divide(p.x, s.x), Divide(p.y, s.y), Divide(p.z, s.z));
            }
        }
        static float Divide(float a, float b) => b == 0 ? 0 : a / b;

        /// <summary>Moves in the object's own space: rotated by its rotation, not scaled.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        /// <summary>
        /// With worldPositionStays only the world position is kept. Local rotation and scale stay
        /// as they were, so world rotation and scale change with the new parent, where Unity keeps
        /// all three.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            if (!was && gameObject.activeInHierarchy) Engine.Activate(gameObject);
            else if (was && !gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>A direct child of that name, active or not.</summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> AllBelow() => new[] { this }.Concat(children.ToList().SelectMany(c => c.AllBelow()));
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain value here: setting it does not move the transform's position, as it does in
        /// Unity.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector3 anchoredPosition3D { get => anchoredPosition; set => anchoredPosition = value; }
        public Vector2 sizeDelta { get; set; }

        /// <summary>The centre on the screen: a root rect fills the screen from (0, 0); a child sits
        /// at its anchored position from its parent's lower-left corner.</summary>
        internal Vector2 ScreenCentre => parent is RectTransform p ? p.ScreenCentre - p.sizeDelta / 2 + anchoredPosition : sizeDelta / 2;
    }
}
