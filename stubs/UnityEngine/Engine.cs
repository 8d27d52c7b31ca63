// Stand-in for Unity engine: only the members this game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: object registry, life-cycle messages, coroutines, Invoke, destroys, cloning.</summary>
    internal static class Engine
    {
        private const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const double kTimeEpsilon = 1e-5;

        internal sealed class Hooks
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
            public bool Any;
        }

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public MethodInfo Method;
            public double Due;
        }

        private sealed class PendingDestroy
        {
            public Object Target;
            public double Due;
        }

        private sealed class RefComparer : IEqualityComparer<Object>
        {
            public static readonly RefComparer Instance = new RefComparer();
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        private static readonly List<GameObject> sObjects = new List<GameObject>();
        private static readonly List<Component> sHooked = new List<Component>();
        private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
        private static readonly List<PendingDestroy> sPendingDestroys = new List<PendingDestroy>();
        private static readonly Dictionary<Type, Hooks> sHooks = new Dictionary<Type, Hooks>();
        private static readonly MethodInfo sMemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static int sSuspend;
        private static bool sInStep;
        private static bool sInEndOfFrame;

        #region Registry

        internal static void RegisterObject(GameObject go) { sObjects.Add(go); }

        internal static List<GameObject> LiveObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in sObjects)
            {
                if (go.IsLive) result.Add(go);
            }
            return result;
        }

        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go.mComponents)
                {
                    if (!c.mDestroyed && type.IsInstanceOfType(c)) result.Add(c);
                }
                if (firstOnly && result.Count > 0) break;
            }
            return result;
        }

        #endregion

        #region Reflection

        internal static Hooks GetHooks(Type type)
        {
            Hooks h;
            if (sHooks.TryGetValue(type, out h)) return h;
            h = new Hooks();
            h.Awake = FindMethod(type, "Awake");
            h.OnEnable = FindMethod(type, "OnEnable");
            h.Start = FindMethod(type, "Start");
            h.FixedUpdate = FindMethod(type, "FixedUpdate");
            h.Update = FindMethod(type, "Update");
            h.LateUpdate = FindMethod(type, "LateUpdate");
            h.OnGUI = FindMethod(type, "OnGUI");
            h.OnDisable = FindMethod(type, "OnDisable");
            h.OnDestroy = FindMethod(type, "OnDestroy");
            h.Any = h.Awake != null || h.OnEnable != null || h.Start != null || h.FixedUpdate != null || h.Update != null
                || h.LateUpdate != null || h.OnGUI != null || h.OnDisable != null || h.OnDestroy != null;
            sHooks[type] = h;
            return h;
        }

        /// <summary>The most derived parameterless instance method of that name, public or not.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(kDeclared))
                {
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) return m;
                }
            }
            return null;
        }

        private static MethodInfo FindMessageMethod(Type type, string name, bool hasValue, object value)
        {
            MethodInfo noArgs = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(kDeclared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        if (!hasValue) return m;
                        if (noArgs == null) noArgs = m;
                    }
                    else if (ps.Length == 1 && hasValue)
                    {
                        Type pt = ps[0].ParameterType;
                        if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) return m;
                    }
                }
            }
            return noArgs;
        }

        private static object Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void ReportException(Exception e)
        {
            Frame.Exceptions.Add(e);
            Debug.LogException(e);
        }

        #endregion

        #region Components and life cycle

        internal static Component AddComponent(GameObject go, Type type, bool runCallbacks)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a component type that can be added.");
                return null;
            }
            if (type == typeof(Transform)) return go.mTransform;
            if (type == typeof(RectTransform))
            {
                if (!(go.mTransform is RectTransform)) ReplaceTransform(go);
                return go.mTransform;
            }
            foreach (object attr in type.GetCustomAttributes(true))
            {
                if (attr.GetType().Name != "RequireComponent" && attr.GetType().Name != "RequireComponentAttribute") continue;
                foreach (Type required in RequiredTypes(attr))
                {
                    if (go.GetComponent(required) == null) AddComponent(go, required, runCallbacks);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            FillSerializedFields(c);
            c.mGameObject = go;
            go.mComponents.Add(c);
            if (GetHooks(type).Any) sHooked.Add(c);
            if (runCallbacks) Refresh(c);
            return c;
        }

        /// <summary>As Unity's serializer does for a new component: a serialized field (public or
        /// [SerializeField]) left null gets an empty array or list, or a new [Serializable] class
        /// (built without a constructor where it has no parameterless one).</summary>
        private static void FillSerializedFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(kDeclared))
                {
                    if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized || f.GetValue(c) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !IsSystemType(ft) && !typeof(Object).IsAssignableFrom(ft)
                             && !typeof(Delegate).IsAssignableFrom(ft))
                        f.SetValue(c, ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft)
                            : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(ft));
                }
            }
        }

        private static List<Type> RequiredTypes(object attr)
        {
            List<Type> result = new List<Type>();
            foreach (FieldInfo f in attr.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type t = f.GetValue(attr) as Type;
                if (t != null && !result.Contains(t)) result.Add(t);
            }
            foreach (PropertyInfo p in attr.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (p.PropertyType != typeof(Type) || p.GetIndexParameters().Length > 0) continue;
                Type t = p.GetValue(attr, null) as Type;
                if (t != null && !result.Contains(t)) result.Add(t);
            }
            return result;
        }

        private static void ReplaceTransform(GameObject go)
        {
            Transform old = go.mTransform;
            RectTransform rt = new RectTransform();
            rt.mGameObject = go;
            rt.mLocalPosition = old.mLocalPosition;
            rt.mLocalRotation = old.mLocalRotation;
            rt.mLocalScale = old.mLocalScale;
            rt.mParent = old.mParent;
            if (old.mParent != null)
            {
                int index = old.mParent.mChildren.IndexOf(old);
                old.mParent.mChildren[index] = rt;
            }
            foreach (Transform child in old.mChildren)
            {
                child.mParent = rt;
                rt.mChildren.Add(child);
            }
            old.mChildren.Clear();
            go.mComponents[go.mComponents.IndexOf(old)] = rt;
            go.mTransform = rt;
            old.mDestroyed = true;
        }

        /// <summary>Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity.</summary>
        internal static void Refresh(Component c)
        {
            if (sSuspend > 0 || c.mDestroyed || c.mGameObject == null) return;
            Hooks h = GetHooks(c.GetType());
            bool live = c.mGameObject.IsLive;
            if (live && !c.mAwoken)
            {
                c.mAwoken = true;
                if (h.Awake != null) Call(c, h.Awake, null);
                if (c.mDestroyed) return;
                live = c.mGameObject.IsLive;
            }
            bool on = live && c.IsEnabledFlag;
            if (on && !c.mOn)
            {
                c.mOn = true;
                if (h.OnEnable != null) Call(c, h.OnEnable, null);
            }
            else if (!on && c.mOn)
            {
                c.mOn = false;
                if (h.OnDisable != null) Call(c, h.OnDisable, null);
            }
            if (!live && c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (sSuspend > 0 || go.mDestroyed) return;
            foreach (Component c in go.mComponents.ToArray()) Refresh(c);
            foreach (Transform child in go.mTransform.mChildren.ToArray()) RefreshTree(child.mGameObject);
        }

        /// <summary>
        /// Unity sends no message to an inactive object, and with its default options it logs an
        /// error when no component has the method. Here neither check is made: components of an
        /// inactive object still receive the message, and a message that no method answers passes
        /// silently.
        /// </summary>
        internal static void SendMessage(GameObject go, string methodName, bool hasValue, object value)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c.mDestroyed) continue;
                MethodInfo m = FindMessageMethod(c.GetType(), methodName, hasValue, value);
                if (m == null) continue;
                object result = Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine, null);
            }
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.mDestroyed) return;
            PendingDestroy p = new PendingDestroy();
            p.Target = obj;
            p.Due = Time.sTime + delay;
            sPendingDestroys.Add(p);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.mDestroyed) return;
            if (obj is GameObject) DestroyGameObject((GameObject)obj);
            else if (obj is Transform) Debug.LogError("Destroying the Transform component is not allowed; destroy its GameObject.");
            else if (obj is Component) DestroyComponent((Component)obj);
            else obj.mDestroyed = true;
        }

        private static void CollectTree(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.mTransform.mChildren.ToArray()) CollectTree(child.mGameObject, result);
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (c.mDestroyed || !c.mOn) continue;
                    c.mOn = false;
                    Hooks h = GetHooks(c.GetType());
                    if (h.OnDisable != null) Call(c, h.OnDisable, null);
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (c.mDestroyed || !c.mAwoken) continue;
                    Hooks h = GetHooks(c.GetType());
                    if (h.OnDestroy != null) Call(c, h.OnDestroy, null);
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.mComponents)
                {
                    c.mDestroyed = true;
                    if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
                }
                g.mDestroyed = true;
                sObjects.Remove(g);
            }
            Transform t = go.mTransform;
            if (t.mParent != null)
            {
                t.mParent.mChildren.Remove(t);
                t.mParent = null;
            }
        }

        private static void DestroyComponent(Component c)
        {
            Hooks h = GetHooks(c.GetType());
            if (c.mOn)
            {
                c.mOn = false;
                if (h.OnDisable != null) Call(c, h.OnDisable, null);
            }
            if (c.mAwoken && h.OnDestroy != null) Call(c, h.OnDestroy, null);
            c.mDestroyed = true;
            if (c.mGameObject != null) c.mGameObject.mComponents.Remove(c);
            if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
        }

        /// <summary>A scene load: the root objects not kept with DontDestroyOnLoad (on the object or
        /// one of its components) are destroyed with their children.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (go.mDestroyed || !go.InScene || go.mTransform.mParent != null || go.mDontDestroyOnLoad) continue;
                if (!go.mComponents.Exists(c => c.mDontDestroyOnLoad)) DestroyGameObject(go);
            }
        }

        private static void ProcessDestroys()
        {
            bool found = true;
            while (found)
            {
                found = false;
                for (int i = 0; i < sPendingDestroys.Count; i++)
                {
                    PendingDestroy p = sPendingDestroys[i];
                    if (p.Due > Time.sTime + kTimeEpsilon) continue;
                    sPendingDestroys.RemoveAt(i);
                    DestroyNow(p.Target);
                    found = true;
                    break;
                }
            }
        }

        #endregion

        #region Instantiate

        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null) || original.mDestroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                CopyAssetContainers(copy);
                return copy;
            }
            GameObject srcRoot = original as GameObject ?? ((Component)original).mGameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(RefComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            sSuspend++;
            try
            {
                root = CloneTree(srcRoot, map, pairs);
                foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
                root.name = srcRoot.name + "(Clone)";
                Transform st = srcRoot.mTransform;
                Transform rt = root.mTransform;
                rt.mLocalPosition = placed ? position : st.position;
                rt.mLocalRotation = placed ? rotation : st.rotation;
            }
            finally
            {
                sSuspend--;
            }
            RefreshTree(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, false);
            go.mActiveSelf = src.mActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            if (src.mTransform is RectTransform) ReplaceTransform(go);
            Transform t = go.mTransform;
            t.mLocalPosition = src.mTransform.mLocalPosition;
            t.mLocalRotation = src.mTransform.mLocalRotation;
            t.mLocalScale = src.mTransform.mLocalScale;
            map[src.mTransform] = t;
            pairs.Add(new KeyValuePair<Component, Component>(src.mTransform, t));
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.mGameObject = go;
                go.mComponents.Add(n);
                if (GetHooks(n.GetType()).Any) sHooked.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.mTransform.mChildren)
            {
                if (child.mDestroyed) continue;
                GameObject childClone = CloneTree(child.mGameObject, map, pairs);
                childClone.mTransform.mParent = t;
                t.mChildren.Add(childClone.mTransform);
            }
            return go;
        }

        private static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).mEnabled = ((Behaviour)src).mEnabled;
            for (Type t = src.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(kDeclared))
                {
                    // Unity's Instantiate copies only serialized fields (public or
                    // [SerializeField]). Here every instance field not marked [NonSerialized] is
                    // offered to TryCloneValue, private ones included.
                    if (f.IsNotSerialized || f.IsLiteral) continue;
                    object value;
                    if (TryCloneValue(f.GetValue(src), map, 0, out value)) f.SetValue(dst, value);
                }
            }
        }

        private static bool IsSystemType(Type t)
        {
            return t.Assembly == typeof(object).Assembly || t.Assembly == typeof(Uri).Assembly
                || (t.Namespace != null && t.Namespace.StartsWith("System"));
        }

        /// <summary>Copies a field value as Unity's serializer would: engine objects remapped into the clone,
        /// arrays, lists and serializable classes copied; other references are left to the clone's own initializer.</summary>
        private static bool TryCloneValue(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null) return true;
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped)) result = mapped;
                return true;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string) return true;
            if (value is Delegate) return false;
            if (depth > 8) return true;
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1) { result = array.Clone(); return true; }
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = array.GetValue(i);
                    object cloned;
                    copy.SetValue(TryCloneValue(item, map, depth + 1, out cloned) ? cloned : item, i);
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    object cloned;
                    copy.Add(TryCloneValue(item, map, depth + 1, out cloned) ? cloned : item);
                }
                result = copy;
                return true;
            }
            if (t.IsClass && t.IsSerializable && !IsSystemType(t))
            {
                object copy = sMemberwiseClone.Invoke(value, null);
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                {
                    foreach (FieldInfo f in k.GetFields(kDeclared))
                    {
                        if (f.IsLiteral) continue;
                        object cloned;
                        if (TryCloneValue(f.GetValue(value), map, depth + 1, out cloned)) f.SetValue(copy, cloned);
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }

        /// <summary>An asset copy gets its own lists, arrays and dictionaries.</summary>
        private static void CopyAssetContainers(Object copy)
        {
            for (Type t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(kDeclared))
                {
                    object value = f.GetValue(copy);
                    if (value == null || f.IsLiteral) continue;
                    if (value is Array) f.SetValue(copy, ((Array)value).Clone());
                    else if (value is ICollection && value.GetType().IsGenericType)
                    {
                        try { f.SetValue(copy, Activator.CreateInstance(value.GetType(), value)); }
                        catch (MissingMethodException) { }
                    }
                }
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutineByName(MonoBehaviour owner, string methodName, bool hasValue, object value)
        {
            MethodInfo m = FindMessageMethod(owner.GetType(), methodName, hasValue, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = Call(owner, m, m.GetParameters().Length == 1 ? new object[] { value } : null) as IEnumerator;
            if (routine == null) return null;
            return StartCoroutine(owner, routine, methodName);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null.");
                return null;
            }
            if (owner.mDestroyed || owner.mGameObject == null || !owner.mGameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.mOwner = owner;
            c.mRoutine = routine;
            c.mName = name;
            sCoroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            if (c.mDone) return;
            if (c.mOwner.mDestroyed || !c.mOwner.mGameObject.IsLive)
            {
                Kill(c);
                return;
            }
            bool more;
            try
            {
                more = c.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                ReportException(e);
                Finish(c);
                return;
            }
            if (c.mDone) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            SetWait(c, c.mRoutine.Current);
        }

        private static void SetWait(Coroutine c, object yielded)
        {
            c.mWaitFor = null;
            c.mWaitObj = null;
            c.mWait = Coroutine.WaitKind.Frame;
            c.mResumeFrame = Time.sFrameCount + 1;
            if (yielded == null) return;
            if (yielded is WaitForSeconds)
            {
                c.mWait = Coroutine.WaitKind.Seconds;
                c.mResumeTime = Time.sTime + ((WaitForSeconds)yielded).mSeconds;
            }
            else if (yielded is WaitForEndOfFrame)
            {
                c.mWait = Coroutine.WaitKind.EndOfFrame;
                c.mResumeFrame = (sInStep && !sInEndOfFrame) ? Time.sFrameCount : Time.sFrameCount + 1;
            }
            else if (yielded is Coroutine)
            {
                Coroutine other = (Coroutine)yielded;
                if (other.mDone) return;
                c.mWait = Coroutine.WaitKind.Coroutine;
                c.mWaitFor = other;
                other.mWaiters.Add(c);
            }
            else if (yielded is CustomYieldInstruction || yielded is AsyncOperation)
            {
                c.mWait = Coroutine.WaitKind.Custom;
                c.mWaitObj = yielded;
            }
            else if (yielded is IEnumerator)
            {
                Coroutine child = new Coroutine();
                child.mOwner = c.mOwner;
                child.mRoutine = (IEnumerator)yielded;
                child.mNestedParent = c;
                c.mWait = Coroutine.WaitKind.Coroutine;
                c.mWaitFor = child;
                child.mWaiters.Add(c);
                sCoroutines.Add(child);
                Advance(child);
            }
            else if (yielded.GetType().GetProperty("isDone") != null)
            {
                c.mWait = Coroutine.WaitKind.Custom;
                c.mWaitObj = yielded;
            }
        }

        private static bool IsReady(Coroutine c)
        {
            switch (c.mWait)
            {
                case Coroutine.WaitKind.Frame:
                case Coroutine.WaitKind.EndOfFrame:
                    return Time.sFrameCount >= c.mResumeFrame;
                case Coroutine.WaitKind.Seconds:
                    return Time.sFrameCount >= c.mResumeFrame && Time.sTime + kTimeEpsilon >= c.mResumeTime;
                case Coroutine.WaitKind.Coroutine:
                    return c.mWaitFor.mDone;
                default:
                    object w = c.mWaitObj;
                    if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
                    if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
                    object done = w.GetType().GetProperty("isDone").GetValue(w, null);
                    return !(done is bool) || (bool)done;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.mDone) continue;
                if ((c.mWait == Coroutine.WaitKind.EndOfFrame) != endOfFrame) continue;
                if (c.mWait == Coroutine.WaitKind.Coroutine) continue;
                if (IsReady(c)) Advance(c);
            }
        }

        private static void Finish(Coroutine c)
        {
            c.mDone = true;
            sCoroutines.Remove(c);
            foreach (Coroutine w in c.mWaiters.ToArray())
            {
                if (!w.mDone && ReferenceEquals(w.mWaitFor, c)) Advance(w);
            }
            c.mWaiters.Clear();
        }

        private static void Kill(Coroutine c)
        {
            if (c.mDone) return;
            c.mDone = true;
            sCoroutines.Remove(c);
            foreach (Coroutine x in sCoroutines.ToArray())
            {
                if (ReferenceEquals(x.mNestedParent, c)) Kill(x);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string name)
        {
            if (routine == null && coroutine == null && name == null) return;
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.mDone || !ReferenceEquals(c.mOwner, owner)) continue;
                if ((routine != null && ReferenceEquals(c.mRoutine, routine))
                    || (coroutine != null && ReferenceEquals(c, coroutine))
                    || (name != null && c.mName == name))
                {
                    Kill(c);
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (ReferenceEquals(c.mOwner, owner)) Kill(c);
            }
        }

        #endregion

        #region Invoke

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            MethodInfo m = FindMethod(owner.GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            InvokeEntry e = new InvokeEntry();
            e.Owner = owner;
            e.Method = m;
            e.Due = Time.sTime + time;
            sInvokes.Add(e);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in sInvokes.ToArray())
            {
                if (e.Due > Time.sTime + kTimeEpsilon) continue;
                sInvokes.Remove(e);
                if (!e.Owner.mDestroyed) Call(e.Owner, e.Method, null);
            }
        }

        #endregion

        #region Frame

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (Component c in sHooked.ToArray())
                {
                    if (c.mDestroyed || !c.mOn || c.mStarted) continue;
                    any = true;
                    c.mStarted = true;
                    Hooks h = GetHooks(c.GetType());
                    if (h.Start == null) continue;
                    IEnumerator routine = Call(c, h.Start, null) as IEnumerator;
                    if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine, null);
                }
                if (!any) break;
            }
        }

        private static void RunHook(Func<Hooks, MethodInfo> select)
        {
            foreach (Component c in sHooked.ToArray())
            {
                if (c.mDestroyed || !c.mOn || !c.mStarted) continue;
                MethodInfo m = select(GetHooks(c.GetType()));
                if (m != null) Call(c, m, null);
            }
        }

        internal static void RunFrame()
        {
            Time.sFrameCount++;
            Time.sTime += Time.deltaTime;
            sInStep = true;
            try
            {
                RunStarts();
                // FixedUpdate runs exactly once per frame here, on the same step as Update. Unity
                // runs it zero or more times per frame, once for each fixed timestep that has
                // passed.
                RunHook(h => h.FixedUpdate);
                RunHook(h => h.Update);
                ResumeCoroutines(false);
                RunInvokes();
                // As in Unity, what was added during Update starts before LateUpdate.
                RunStarts();
                RunHook(h => h.LateUpdate);
                // Unity calls OnGUI several times a frame, once for layout, once for repaint and
                // again for input events. Here it is called once per frame.
                RunHook(h => h.OnGUI);
                sInEndOfFrame = true;
                ResumeCoroutines(true);
                sInEndOfFrame = false;
                ProcessDestroys();
                UnityEngine.SceneManagement.SceneManager.FinishLoad();
                sHooked.RemoveAll(c => c.mDestroyed);
                Input.EndFrame();
            }
            finally
            {
                sInStep = false;
                sInEndOfFrame = false;
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in sObjects)
            {
                foreach (Component c in go.mComponents) c.mDestroyed = true;
                go.mDestroyed = true;
            }
            sObjects.Clear();
            sHooked.Clear();
            foreach (Coroutine c in sCoroutines) c.mDone = true;
            sCoroutines.Clear();
            sInvokes.Clear();
            sPendingDestroys.Clear();
            sSuspend = 0;
            sInStep = false;
            sInEndOfFrame = false;
        }

        #endregion
    }
}
