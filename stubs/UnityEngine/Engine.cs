// Stand-in for the Unity engine's core: the scene, message sending by name, coroutines, cloning of
// serialized fields, and the frame loop that a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStub
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;

        public static TextWriter Out = Console.Out;

        internal static int s_FrameCount;
        internal static bool s_QuitRequested;
        static bool s_InEndOfFrame;
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Collider> s_Colliders = new List<Collider>();
        static readonly List<MonoBehaviour> s_Unstarted = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static List<Component> Components
        {
            get { return s_Components; }
        }

        internal static List<Collider> Colliders
        {
            get { return s_Colliders; }
        }

        internal static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }

        internal static void Register(Component c)
        {
            s_Components.Add(c);
            if (c is Collider)
            {
                s_Colliders.Add((Collider)c);
            }
        }

        internal static void AddToScene(GameObject root)
        {
            s_Roots.Add(root);
            RegisterTree(root.transform);
            if (root.activeInHierarchy)
            {
                SetTreeAwake(root, true);
            }
        }

        static void RegisterTree(Transform t)
        {
            t.gameObject.m_IsAsset = false;
            for (int i = 0; i < t.gameObject.m_Components.Count; i++)
            {
                Register(t.gameObject.m_Components[i]);
            }
            foreach (Transform child in t.m_Children)
            {
                RegisterTree(child);
            }
        }

        internal static void Reparent(Transform t, Transform newParent)
        {
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            else
            {
                s_Roots.Remove(t.gameObject);
            }
            t.m_Parent = newParent;
            if (newParent != null)
            {
                newParent.m_Children.Add(t);
            }
            else if (!t.gameObject.m_IsAsset && !t.gameObject.m_Destroyed)
            {
                s_Roots.Add(t.gameObject);
            }
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!go.m_IsAsset && was != now)
            {
                SetTreeAwake(go, now);
            }
        }

        /// <summary>
        /// Awake and OnEnable, or OnDisable, for each object of the tree that follows its parent.
        /// </summary>
        static void SetTreeAwake(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                if (active)
                {
                    Wake(mb);
                }
                else
                {
                    Sleep(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    SetTreeAwake(child.gameObject, active);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_Unstarted.Add(mb);
                Send(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnableSent && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableSent = true;
                Send(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            if (mb.m_OnEnableSent)
            {
                mb.m_OnEnableSent = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.gameObject == null || mb.gameObject.m_IsAsset)
            {
                return;
            }
            if (b.m_Enabled)
            {
                Wake(mb);
            }
            else if (mb.m_OnEnableSent)
            {
                mb.m_OnEnableSent = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // Destruction happens during this call: OnDisable and OnDestroy run and the object is
            // flagged destroyed at once, unlike Unity's Object.Destroy, which delays it until
            // after the current Update loop.
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy && !go.m_IsAsset)
                {
                    SetTreeAwake(go, false);
                }
                Reparent(go.transform, null);
                s_Roots.Remove(go);
                DestroyTree(go);
            }
            else if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Sleep(mb);
                    if (mb.m_Awoken)
                    {
                        Send(mb, "OnDestroy");
                    }
                }
                // A Transform is removed like any other component here, unlike Unity, which
                // refuses to destroy a Transform and logs an error.
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken)
                {
                    Send(mb, "OnDestroy");
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            foreach (Transform child in go.transform.m_Children)
            {
                DestroyTree(child.gameObject);
            }
        }

        /// <summary>
        /// Only whole object names match, unlike Unity's GameObject.Find, which also takes a path
        /// separated by '/'.
        /// </summary>
        internal static GameObject Find(string name)
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                GameObject found = FindIn(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.m_ActiveSelf)
            {
                return null;
            }
            if (go.name == name)
            {
                return go;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                GameObject found = FindIn(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // ---- cloning -------------------------------------------------------------------------

        /// <summary>
        /// Copies the hierarchy with each component's serialized fields; references into the
        /// copied hierarchy point at the copy.
        /// </summary>
        internal static GameObject Clone(GameObject src, bool asset)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneNode(src, asset, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                }
            }
            return root;
        }

        static GameObject CloneNode(GameObject src, bool asset, Dictionary<Object, Object> map)
        {
            Transform st = src.transform;
            GameObject go = new GameObject(src.name, st is RectTransform, true);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_IsAsset = asset;
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            if (st is RectTransform)
            {
                ((RectTransform)go.transform).sizeDelta = ((RectTransform)st).sizeDelta;
            }
            map[src] = go;
            map[st] = go.transform;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                map[src.m_Components[i]] = Attach(go, src.m_Components[i].GetType());
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject c = CloneNode(child.gameObject, asset, map);
                c.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(c.transform);
            }
            return go;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool copied;
                    if (IsSerialized(f))
                    {
                        object value = CloneValue(f.GetValue(src), map, out copied);
                        if (copied)
                        {
                            f.SetValue(dst, value);
                        }
                    }
                }
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, out bool copied)
        {
            copied = true;
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type vt = v.GetType();
            if (vt.IsArray)
            {
                Array src = (Array)v;
                Array dst = Array.CreateInstance(vt.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    bool ok;
                    dst.SetValue(CloneValue(src.GetValue(i), map, out ok), i);
                }
                return dst;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList dst = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v)
                {
                    bool ok;
                    dst.Add(CloneValue(item, map, out ok));
                }
                return dst;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && (vt.Namespace == null || !vt.Namespace.StartsWith("System")))
            {
                object dst = Activator.CreateInstance(vt, true);
                CopyFields(v, dst, vt, map);
                return dst;
            }
            copied = false;
            return null;
        }

        // ---- messages and coroutines ---------------------------------------------------------

        static MethodInfo FindMethod(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo m;
            if (!s_Methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == name)
                        {
                            m = candidate;
                            break;
                        }
                    }
                }
                s_Methods[key] = m;
            }
            return m;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length)
            {
                return;
            }
            try
            {
                IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Sends a message to every enabled behaviour on an active object, as Unity does each frame.
        /// </summary>
        internal static void SendAll(string message, params object[] args)
        {
            foreach (Component c in s_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && FindMethod(mb.GetType(), message) != null && !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken
                    && (mb.m_Started || message.StartsWith("OnApplication")) && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, message, args);
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Unstarted.ToArray())
            {
                if (!mb.m_Started && mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
            s_Unstarted.RemoveAll(mb => mb.m_Started || mb.m_Destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (c.m_Owner == (object)owner)
                {
                    c.m_Done = true;
                }
            }
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.m_Routine.MoveNext())
                {
                    c.m_Done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.m_Done = true;
                Debug.LogException(e);
                return;
            }
            object y = c.m_Routine.Current;
            // Only WaitForEndOfFrame and WaitForSeconds change when a routine resumes. Any other
            // yielded value resumes it next frame, even a Coroutine, which Unity would wait on
            // until it finishes.
            c.m_AtEndOfFrame = y is WaitForEndOfFrame;
            c.m_ReadyTime = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).m_Seconds : float.MinValue;
            c.m_ReadyFrame = c.m_AtEndOfFrame && !s_InEndOfFrame ? s_FrameCount : s_FrameCount + 1;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_AtEndOfFrame != endOfFrame || c.m_ReadyFrame > s_FrameCount || Time.time < c.m_ReadyTime)
                {
                    continue;
                }
                if (c.m_Owner.m_Destroyed)
                {
                    c.m_Done = true;
                    continue;
                }
                Step(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- the frame loop ------------------------------------------------------------------

        /// <summary>
        /// One frame: FixedUpdate and physics, Update, coroutines, tweens, end of frame.
        /// </summary>
        public static void Frame()
        {
            s_FrameCount++;
            // deltaTime is always a fixed 1/60 s times timeScale, unlike Unity, where it is the
            // real time since the last frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            Input.BeginFrame();
            RunStarts();
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame here, unlike Unity,
                // which runs them zero or more times a frame to keep to its fixed timestep.
                SendAll("FixedUpdate");
                Physics.Step();
            }
            RunStarts();
            SendAll("Update");
            RunCoroutines(false);
            // No LateUpdate is ever sent, unlike Unity, which calls it each frame after Update and
            // the coroutines that yielded null.
            DG.Tweening.DOTween.Step(Time.deltaTime);
            s_InEndOfFrame = true;
            RunCoroutines(true);
            s_InEndOfFrame = false;
            Input.EndFrame();
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Colliders.RemoveAll(c => c.m_Destroyed);
        }
    }
}
