// Engine stand-in (plain): what the Unity player does between the scripts. Engine is a stand-in-only
// entry, not a Unity name: Frame() runs one frame of 1/60 s, Reset() empties the scene, and Output
// receives what the engine reports (logs, sounds, URLs, the quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long before time scaling, so the clocks advance in fixed
        /// steps, unlike Unity, where frame length varies with the machine.
        /// </summary>
        public const float FrameTime = 1 / 60f;
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Frames run so far; with FrameTime this is the unscaled clock.</summary>
        public static int FrameCount { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float fixedTime;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        public static void Print(string line) => Output?.Invoke(line);

        /// <summary>Empties the scene and the clocks, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) Forget(go);
            foreach (var l in new IList[] { objects, behaviours, animators, colliders, bodies, invokes, coroutines }) l.Clear();
            Physics2D.contacts.Clear();
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
            fixedTime = 0;
            FrameCount = 0;
            Input.Clear();
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Animator a) animators.Add(a);
            if (c is Collider2D col) colliders.Add(col);
            if (c is Rigidbody2D rb) bodies.Add(rb);
        }

        internal static void Forget(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components)
            {
                c.destroyed = true;
                behaviours.Remove(c as MonoBehaviour);
                animators.Remove(c as Animator);
                colliders.Remove(c as Collider2D);
                bodies.Remove(c as Rigidbody2D);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (var t in go.transform.AllBelow().ToList())
                if (t.gameObject.activeInHierarchy)
                {
                    foreach (var a in t.gameObject.components.OfType<Animator>()) a.Rebind();
                    foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (mb.gameObject.activeInHierarchy) Wake(mb);
                }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var t in go.transform.AllBelow().ToList())
            {
                bool wasActive = true;
                for (var up = t; up != go.transform && wasActive; up = up.parent) wasActive = up.gameObject.activeSelf;
                if (!wasActive) continue;
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(c => c.owner == mb);
                    if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                }
            }
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a method by name, as the engine does for messages, Invoke and events.</summary>
        internal static object Call(MonoBehaviour target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length) ?? (args.Length > 0 ? Find(target.GetType(), name, 0) : null);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Print("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }

        internal static void Send(MonoBehaviour target, string name, params object[] args)
        {
            if (!target.destroyed) Call(target, name, args);
        }

        /// <summary>Sends a message to every script on the object, as SendMessage does.</summary>
        internal static void SendToObject(GameObject go, string name, params object[] args)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (go.activeInHierarchy) Send(mb, name, args);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, name = name, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.Where(c => which(c))) c.stopped = true;
            coroutines.RemoveAll(which);
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Print("Exception in coroutine " + c.owner.GetType().Name + "." + c.name + ": " + e);
                more = false;
            }
            if (!more || c.stopped)
            {
                coroutines.Remove(c);
                return;
            }
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.kind = 1; c.due = Time.time + w.seconds; break;
                case WaitForEndOfFrame _: c.kind = 2; c.frame = FrameCount; break;
                // Any other yielded value, including a nested Coroutine or WaitForFixedUpdate,
                // simply resumes next frame here. Unity instead waits for the nested coroutine to
                // finish, or for the next physics step.
                default: c.kind = 0; c.frame = FrameCount; break;
            }
        }

        /// <summary>Runs one frame of 1/60 s: Start, fixed steps with physics, Update, Invoke,
        /// coroutines, animators and end-of-frame waits.</summary>
        public static void Frame()
        {
            FrameCount++;
            Input.BeginFrame();
            float dt = FrameTime * Time.timeScale;
            Time.time += dt;
            Time.deltaTime = dt;
            foreach (var mb in behaviours.ToList())
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            fixedTime += dt;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var mb in behaviours.ToList())
                    if (mb.started && mb.isActiveAndEnabled) Send(mb, "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            foreach (var mb in behaviours.ToList())
                if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
            foreach (var i in invokes.ToList())
            {
                if (!invokes.Contains(i) || Time.time < i.due) continue;
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                if (i.owner.destroyed) invokes.Remove(i);
                else Call(i.owner, i.method);
            }
            foreach (var c in coroutines.ToList())
                if (!c.stopped && (c.kind == 0 && c.frame < FrameCount || c.kind == 1 && Time.time >= c.due)) Step(c);
            foreach (var a in animators.ToList())
                if (a.isActiveAndEnabled) a.Tick(dt);
            foreach (var c in coroutines.ToList())
                if (!c.stopped && c.kind == 2 && c.frame <= FrameCount) Step(c);
        }

        /// <summary>Instantiate: clones the whole tree with its components' field values; references
        /// inside the tree point at the clones. The clone is placed before its scripts wake.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.transform.SetParent(parent, false);
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            copy.name = source.name + "(Clone)";
            copy.SetActive(source.activeSelf);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.SetActive(false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.SetActive(child.gameObject.activeSelf);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l) list.Add(Remap(item, map));
                    return list;
                case IDictionary d:
                    var dict = (IDictionary)Activator.CreateInstance(d.GetType());
                    // Dictionary entries are copied without remapping, so an object inside the
                    // cloned tree that is held here still points at the original. Unity does not
                    // serialize dictionaries, so its clone would keep the field's initializer.
                    foreach (DictionaryEntry e in d) dict[e.Key] = e.Value;
                    return dict;
                default: return value;
            }
        }
    }
}
