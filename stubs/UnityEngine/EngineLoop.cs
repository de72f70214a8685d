// Stand-in for the Unity engine: the player loop (Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy on game time, Invoke, coroutines, deferred Destroy), scenes built from a table, cloning and blank placeholder prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // 游戏要求每秒 25 帧: 一帧是 1/25 秒游戏时间
        public const float FrameTime = 1f / 25f;

        private class SceneRoot
        {
            public string name;
            public Type[] scripts;
            // 表中的设置 (字段值, 按钮消息, 名字...): 物体与脚本建好, 空字段填好之后, Awake 之前
            public Action<GameObject> setup;
        }

        private class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public double time;
            public float rate;
        }

        private class DestroyEntry
        {
            public Object obj;
            public double time;
        }

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> s_Awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> s_Started = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> s_OnEnabled = new HashSet<MonoBehaviour>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<DestroyEntry> s_Destroys = new List<DestroyEntry>();
        private static readonly List<Action> s_Posted = new List<Action>();
        private static readonly List<string> s_SceneNames = new List<string>();
        private static readonly Dictionary<string, List<SceneRoot>> s_Scenes = new Dictionary<string, List<SceneRoot>>();
        private static readonly Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();
        private static int s_Suspend;
        // 建占位预制件时, 表中的脚本都加上之后再填空字段
        private static int s_Building;
        private static string s_PendingLevel;

        internal static bool s_InFrame;
        internal static string s_LoadedLevel = string.Empty;
        internal static double s_Time;

        public static bool QuitRequested { get; internal set; }

        // ---- 场景表 (由启动程序填写) ----

        public static void AddScene(string scene, string rootName, params Type[] scripts)
        {
            List<SceneRoot> roots;
            if (!s_Scenes.TryGetValue(scene, out roots))
            {
                roots = new List<SceneRoot>();
                s_Scenes[scene] = roots;
                s_SceneNames.Add(scene);
            }
            roots.Add(new SceneRoot { name = rootName, scripts = scripts });
        }

        public static void AddScene(string scene, string path, Action<GameObject> setup)
        {
            AddScene(scene, path);
            s_Scenes[scene][s_Scenes[scene].Count - 1].setup = setup;
        }

        public static int SceneIndex(string scene)
        {
            // The index is the position at which AddScene first named the scene, or -1 if it never
            // did; in Unity it comes from the build settings.
            return s_SceneNames.IndexOf(scene);
        }

        public static string SceneName(int index)
        {
            return index >= 0 && index < s_SceneNames.Count ? s_SceneNames[index] : null;
        }

        internal static void RequestLevel(string scene)
        {
            if (!s_Scenes.ContainsKey(scene))
            {
                Debug.LogError("Level '" + scene + "' couldn't be loaded because it is not in the scene table");
                return;
            }
            s_PendingLevel = scene;
            if (!s_InFrame)
                LoadPendingLevel();
        }

        private static void LoadPendingLevel()
        {
            string scene = s_PendingLevel;
            s_PendingLevel = null;
            foreach (GameObject root in SceneRoots())
            {
                if (!root.m_KeepOnLoad)
                    DestroyNow(root);
            }
            s_LoadedLevel = scene;
            // 场景本身不写出: 先建好表中的物体与脚本, 再给根物体脚本空的序列化字段空白子物体, 再做表中的设置, 然后 Awake
            List<SceneRoot> entries = s_Scenes[scene];
            GameObject[] built = new GameObject[entries.Count];
            List<Component> added = new List<Component>();
            s_Suspend++;
            try
            {
                for (int i = 0; i < entries.Count; i++)
                {
                    // "a/b/c": 路径上的物体按名字创建或沿用, 脚本在最后一个上
                    GameObject root = null;
                    foreach (string part in entries[i].name.Split('/'))
                    {
                        Transform found = null;
                        if (root == null)
                        {
                            foreach (GameObject go in SceneRoots())
                            {
                                if (go.name == part && !go.m_KeepOnLoad)
                                    found = go.transform;
                            }
                        }
                        else
                        {
                            found = root.transform.m_Children.Find(c => c.name == part);
                        }
                        if (found == null)
                        {
                            // 场景的物体除表中所写之外是空白的, 如占位预制件
                            GameObject created = new GameObject(part);
                            created.m_Placeholder = true;
                            if (root != null)
                                created.transform.SetParentKeep(root.transform);
                            found = created.transform;
                        }
                        root = found.gameObject;
                    }
                    foreach (Type t in entries[i].scripts)
                        added.Add(root.AddComponent(t));
                    built[i] = root;
                }
                foreach (Component c in added)
                    FillFields(c, 0);
                for (int i = 0; i < entries.Count; i++)
                {
                    if (entries[i].setup != null)
                        entries[i].setup(built[i]);
                }
            }
            finally
            {
                s_Suspend--;
            }
            foreach (GameObject go in built)
                ActivateTree(go.transform.root.gameObject);
            int index = SceneIndex(scene);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (Alive(mb) && mb.gameObject.activeInHierarchy)
                    Call(mb, "OnLevelWasLoaded", index, false);
            }
        }

        // ---- 帧 ----

        // 在下一帧开头 (输入阶段) 执行
        public static void Post(Action action)
        {
            s_Posted.Add(action);
        }

        public static void RunFrame()
        {
            s_InFrame = true;
            try
            {
                // Each RunFrame adds exactly one FrameTime, however much real time has passed;
                // Unity's time follows the clock.
                s_Time += FrameTime;
                Action[] posted = s_Posted.ToArray();
                s_Posted.Clear();
                foreach (Action a in posted)
                    a();
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (Runs(mb) && s_Started.Add(mb))
                        Call(mb, "Start", null, false);
                }
                // RunFrame makes no FixedUpdate or OnGUI calls, which Unity's loop would make.
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (Runs(mb) && s_Started.Contains(mb))
                        Call(mb, "Update", null, false);
                }
                RunInvokes();
                RunCoroutines();
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (Runs(mb) && s_Started.Contains(mb))
                        Call(mb, "LateUpdate", null, false);
                }
                Render();
            }
            finally
            {
                s_InFrame = false;
            }
            EndOfFrame();
        }

        // 相机渲染: 每个启用的相机所在物体上的脚本收到 OnPreRender, OnPostRender
        private static void Render()
        {
            foreach (GameObject go in SceneObjects())
            {
                Camera cam = go.activeInHierarchy ? (Camera)go.m_Components.Find(c => c is Camera && !c.m_Destroyed) : null;
                if (cam == null || !cam.enabled)
                    continue;
                foreach (string message in new string[] { "OnPreRender", "OnPostRender" })
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour && Runs((MonoBehaviour)c))
                            Call(c, message, null, false);
                    }
                }
            }
        }

        // 帧末销毁到期的物体; 其 OnDestroy 中又要销毁的 (如回收池拿走的格子上的脚本) 同在本帧销毁
        private static void EndOfFrame()
        {
            DestroyEntry due;
            // Deferred destroys complete only here, after rendering; Unity completes them after
            // the Update loop and before rendering.
            while ((due = s_Destroys.Find(d => d.time <= s_Time)) != null)
            {
                s_Destroys.Remove(due);
                DestroyNow(due.obj);
            }
            if (s_PendingLevel != null)
                LoadPendingLevel();
        }

        private static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return Alive(mb) && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        // ---- 生命周期 ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && !go.m_IsAsset)
                    yield return go;
            }
        }

        // 场景的根物体 (启动程序按路径找物体用)
        public static GameObject[] Roots()
        {
            return new List<GameObject>(SceneRoots()).ToArray();
        }

        internal static IEnumerable<GameObject> SceneRoots()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.m_Parent == null)
                    yield return go;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
                return;
            s_Behaviours.Add(mb);
            if (c.gameObject.m_Placeholder && s_Building == 0)
                FillFields(c, 0);
            if (s_Suspend == 0 && c.gameObject.activeInHierarchy)
                Activate(mb);
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (s_Awoken.Add(mb))
                Call(mb, "Awake", null, false);
            if (Alive(mb) && mb.enabled && mb.gameObject.activeInHierarchy && s_OnEnabled.Add(mb))
                Call(mb, "OnEnable", null, false);
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (s_OnEnabled.Remove(mb))
                Call(mb, "OnDisable", null, false);
        }

        private static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour && Alive(c))
                    Activate((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                ActivateTree(child.m_GameObject);
        }

        private static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour)
                    Deactivate((MonoBehaviour)c);
            }
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner.m_GameObject == go)
                    StopRoutine(co);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                DeactivateTree(child.m_GameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (active && !wasActive)
                ActivateTree(go);
            else if (!active && wasActive)
                DeactivateTree(go);
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            if (s_Suspend == 0)
                ActiveChanged(go, wasActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !Alive(mb) || !mb.gameObject.activeInHierarchy || !s_Awoken.Contains(mb))
                return;
            if (mb.enabled && s_OnEnabled.Add(mb))
                Call(mb, "OnEnable", null, false);
            else if (!mb.enabled)
                Deactivate(mb);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            s_Destroys.Add(new DestroyEntry { obj = obj, time = s_Time + t });
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Alive(obj))
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                    DeactivateTree(go);
                DestroyTree(go);
                if (go.transform.m_Parent != null)
                    go.transform.m_Parent.m_Children.Remove(go.transform);
                return;
            }
            Component c = obj as Component;
            // A Transform, or an Object that is not a component, is only flagged destroyed; Unity
            // refuses to destroy a Transform and logs an error.
            if (c == null || c is Transform)
            {
                obj.m_Destroyed = true;
                return;
            }
            if (c is MonoBehaviour)
            {
                Deactivate((MonoBehaviour)c);
                ForgetBehaviour((MonoBehaviour)c);
            }
            c.gameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        // 如 Unity, 物体自身先收到 OnDestroy, 其时它与它的组件 (transform) 和子物体都还在 (子物体可被移出, 如回收池), 再到余下的子物体
        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour)
                    ForgetBehaviour((MonoBehaviour)c);
            }
            foreach (Component c in go.m_Components.ToArray())
                c.m_Destroyed = true;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            foreach (Transform child in go.transform.m_Children.ToArray())
                DestroyTree(child.m_GameObject);
        }

        private static void ForgetBehaviour(MonoBehaviour mb)
        {
            if (s_Awoken.Remove(mb))
                Call(mb, "OnDestroy", null, false);
            s_Behaviours.Remove(mb);
            s_Started.Remove(mb);
            CancelInvoke(mb, null);
            StopCoroutines(mb, null);
        }

        // ---- 消息 (按名字反射调用, 如 SendMessage) ----

        private static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (s_Methods.TryGetValue(key, out found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        list.Add(m);
                }
                if (list.Count > 0)
                    break;
            }
            found = list.ToArray();
            s_Methods[key] = found;
            return found;
        }

        // 有参数时先找参数类型相符的方法 (ref 参数按其类型), 否则先找无参数的方法
        private static MethodInfo Pick(MethodInfo[] methods, object value, bool hasValue)
        {
            MethodInfo none = null;
            MethodInfo one = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                Type pt = ps.Length == 0 ? null : ps[0].ParameterType.IsByRef ? ps[0].ParameterType.GetElementType() : ps[0].ParameterType;
                if (ps.Length == 0)
                    none = m;
                else if (hasValue && (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)))
                    one = m;
            }
            if (value != null)
                return one ?? none;
            return none ?? one;
        }

        internal static object CallReturning(MonoBehaviour target, string method, object value)
        {
            MethodInfo m = Pick(Methods(target.GetType(), method), value, true);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + method + "' couldn't be started!");
                return null;
            }
            return Invoke(m, target, value);
        }

        private static object Invoke(MethodInfo m, object target, object value)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // 有接收者则调用并返回 true; 返回 IEnumerator 的方法作为协程启动
        internal static bool Call(Component target, string method, object value, bool hasValue)
        {
            MethodInfo m = Pick(Methods(target.GetType(), method), value, hasValue || value != null);
            if (m == null)
                return false;
            object result;
            try
            {
                result = Invoke(m, target, value);
            }
            catch (Exception e)
            {
                // Unity 记录脚本的异常, 游戏继续运行
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                return true;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && target is MonoBehaviour)
                StartCoroutine((MonoBehaviour)target, routine);
            return true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { target = target, method = method, time = s_Time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            s_Invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return s_Invokes.Exists(e => e.target == (object)target && e.method == method);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e) || e.time > s_Time + 0.0001f)
                    continue;
                if (!Alive(e.target))
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.rate < 0f)
                    s_Invokes.Remove(e);
                else
                    e.time += Math.Max(e.rate, FrameTime);
                // A method that is not found is skipped without a message; Unity logs an error
                // when an Invoke cannot be called.
                Call(e.target, e.method, null, false);
            }
        }

        // ---- 协程 ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Routine = routine, m_Owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.m_Done = true;
                return co;
            }
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string method)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner == (object)owner && (method == null || co.m_Routine.GetType().Name.Contains("<" + method + ">")))
                    StopRoutine(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner == (object)owner && co.m_Routine == routine)
                    StopRoutine(co);
            }
        }

        private static void StopRoutine(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        private static bool Waiting(Coroutine co)
        {
            object w = co.m_Waiting;
            if (w == null)
                return false;
            if (w is WaitForSeconds)
                return s_Time + 0.0001f < co.m_WaitUntil;
            if (w is Coroutine)
                return !((Coroutine)w).m_Done;
            if (w is WWW)
                return !((WWW)w).isDone;
            if (w is AsyncOperation)
                return !((AsyncOperation)w).isDone;
            // Any other value, including null, resumes on the next frame's coroutine pass, because
            // Step has set m_SteppedAt to this frame; Unity gives its own yield types, such as
            // WaitForEndOfFrame or WaitForFixedUpdate, their own timing.
            return false;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_SteppedAt == s_Time || Waiting(co))
                    continue;
                Step(co);
            }
        }

        private static void Step(Coroutine co)
        {
            co.m_SteppedAt = s_Time;
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                more = false;
            }
            if (!more || co.m_Done)
            {
                StopRoutine(co);
                return;
            }
            object w = co.m_Routine.Current;
            if (w is IEnumerator)
                w = StartCoroutine(co.m_Owner, (IEnumerator)w);
            co.m_Waiting = w;
            if (w is WaitForSeconds)
                co.m_WaitUntil = s_Time + ((WaitForSeconds)w).m_Seconds;
        }

        // ---- 复制与占位预制件 ----

        internal static bool IsStandIn(Type t)
        {
            string asm = t.Assembly.GetName().Name;
            return asm == "UnityEngine" || asm == "NGUI";
        }

        private static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f))
                        yield return f;
                }
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject;
            if (source == null && original is Component)
                source = ((Component)original).gameObject;
            // Any other Object is returned as the same instance, not copied; Unity's Instantiate
            // clones it.
            if (source == null)
                return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone;
            s_Suspend++;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Component c = pair.Key as Component;
                    if (c != null && !(c is Transform))
                        CopyFields(c, (Component)pair.Value, map);
                }
                if (parent != null)
                    clone.transform.SetParentKeep(parent);
                if (clone.m_Placeholder)
                {
                    foreach (Object o in new List<Object>(map.Values))
                    {
                        if (o is MonoBehaviour)
                            FillFields((Component)o, 0);
                    }
                }
            }
            finally
            {
                s_Suspend--;
            }
            ActivateTree(clone);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.m_Placeholder = source.m_Placeholder;
            go.m_Lacking = source.m_Lacking;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                if (copy is Behaviour)
                    ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
                map[c] = copy;
                if (copy is MonoBehaviour)
                    s_Behaviours.Add((MonoBehaviour)copy);
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.m_GameObject, map);
                childCopy.transform.SetParentKeep(go.transform);
            }
            return go;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (o != null && map.TryGetValue(o, out mapped))
                return mapped;
            return value;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value = f.GetValue(from);
                Type ft = f.FieldType;
                if (value is Array && !(value is byte[]))
                {
                    Array src = (Array)value;
                    Array copy = Array.CreateInstance(ft.GetElementType(), src.Length);
                    for (int i = 0; i < src.Length; i++)
                        copy.SetValue(Remap(src.GetValue(i), map), i);
                    value = copy;
                }
                else if (value is IList && ft.IsGenericType)
                {
                    IList copy = (IList)Activator.CreateInstance(ft);
                    foreach (object item in (IList)value)
                        copy.Add(Remap(item, map));
                    value = copy;
                }
                else if (!(ft.IsValueType || ft == typeof(string) || value is Object || value is Delegate || value == null || ft.IsArray))
                {
                    continue;
                }
                f.SetValue(to, Remap(value, map));
            }
        }

        // 占位实例: 空的序列化字段 (GameObject, Transform, 组件) 给一个以字段命名的空白子物体;
        // 如 Unity 的序列化, 数组, List<> 与字符串不为 null (数组为空, 除非表给了元素), 数组中空的物体元素也给空白子物体
        internal static void FillFields(Component c, int depth)
        {
            // Filling goes no deeper than depth 2: the original is filled at depth 0 and its
            // blanks at depths 1 and 2, but a blank component three levels down keeps its empty
            // fields. Unity itself never creates objects for empty fields.
            if (IsStandIn(c.GetType()) || depth > 2)
                return;
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                if (IsStandIn(f.DeclaringType))
                    continue;
                object value = f.GetValue(c);
                if (ft == typeof(string) || (ft.IsArray && ft.GetArrayRank() == 1 && !ft.GetElementType().IsArray) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    if (value == null)
                        f.SetValue(c, ft == typeof(string) ? string.Empty : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                    else if (ft.IsArray && IsObjectType(ft.GetElementType()))
                    {
                        Array a = (Array)value;
                        for (int i = 0; i < a.Length; i++)
                        {
                            if (!Alive(a.GetValue(i) as Object))
                                a.SetValue(Blank(c, f.Name + i, ft.GetElementType(), depth), i);
                        }
                    }
                    continue;
                }
                if (IsObjectType(ft) && !Alive(value as Object))
                    f.SetValue(c, Blank(c, f.Name, ft, depth));
            }
        }

        private static bool IsObjectType(Type t)
        {
            return (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && !t.IsAbstract;
        }

        // 以 name 命名的子物体 (已有同名子物体, 如场景表或预制件表给的, 则用它) 或其上 type 的组件
        private static object Blank(Component c, string name, Type type, int depth)
        {
            Transform named = c.transform.m_Children.Find(t => t.name == name && !t.m_GameObject.m_Destroyed);
            GameObject child = named != null ? named.m_GameObject : BlankChild(c.gameObject, name);
            if (type == typeof(GameObject))
                return child;
            if (type == typeof(Transform))
                return child.transform;
            Component added = child.GetComponent(type) ?? child.AddComponent(type);
            if (added is MonoBehaviour)
                FillFields(added, depth + 1);
            return added;
        }

        internal static GameObject BlankChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.m_Placeholder = true;
            child.m_IsAsset = parent.m_IsAsset;
            child.transform.SetParentKeep(parent.transform);
            return child;
        }

        // 占位预制件: 以资源路径的最后一段命名, 带上游戏中同名的 MonoBehaviour
        public static GameObject Placeholder(string assetPath)
        {
            string name = assetPath.Replace('\\', '/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            if (dot > 0)
                name = name.Substring(0, dot);
            GameObject go = new GameObject(name);
            go.m_IsAsset = true;
            go.m_Placeholder = true;
            List<Component> added = new List<Component>();
            List<SceneRoot> parts;
            s_Prefabs.TryGetValue(name, out parts);
            parts = parts ?? new List<SceneRoot>();
            GameObject[] targets = new GameObject[parts.Count];
            s_Building++;
            try
            {
                // 表给了根上的脚本时, 预制件带的是它, 不是同名的脚本
                Type script = ScriptType(name);
                if (script != null && !parts.Exists(p => p.name.Length == 0 && p.scripts.Length > 0))
                    added.Add(go.AddComponent(script));
                for (int i = 0; i < parts.Count; i++)
                {
                    GameObject target = go;
                    foreach (string childName in parts[i].name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        Transform named = target.transform.m_Children.Find(t => t.name == childName);
                        target = named != null ? named.m_GameObject : BlankChild(target, childName);
                    }
                    foreach (Type t in parts[i].scripts)
                        added.Add(target.AddComponent(t));
                    targets[i] = target;
                }
            }
            finally
            {
                s_Building--;
            }
            foreach (Component c in added)
            {
                if (c is MonoBehaviour)
                    FillFields(c, 0);
            }
            for (int i = 0; i < parts.Count; i++)
            {
                if (parts[i].setup != null)
                    parts[i].setup(targets[i]);
            }
            return go;
        }

        private static readonly Dictionary<string, List<SceneRoot>> s_Prefabs = new Dictionary<string, List<SceneRoot>>();

        // 预制件表 (由启动程序填写): 名字与脚本不同名的预制件上 (path 为空) 或其子物体上的脚本
        public static void AddPrefab(string prefab, string path, params Type[] scripts)
        {
            List<SceneRoot> parts;
            if (!s_Prefabs.TryGetValue(prefab, out parts))
                s_Prefabs[prefab] = parts = new List<SceneRoot>();
            parts.Add(new SceneRoot { name = path, scripts = scripts });
        }

        public static void AddPrefab(string prefab, string path, Action<GameObject> setup)
        {
            AddPrefab(prefab, path);
            s_Prefabs[prefab][s_Prefabs[prefab].Count - 1].setup = setup;
        }

        // 预制件表: 物体不带 script (代码只查它带不带), 占位物体的 GetComponent 不添加它
        public static void Lacks(GameObject go, Type script)
        {
            go.m_Lacking.Add(script);
        }

        private static readonly Dictionary<string, Type> s_ScriptTypes = new Dictionary<string, Type>();

        public static Type ScriptType(string name)
        {
            Type found;
            if (s_ScriptTypes.TryGetValue(name, out found))
                return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (IsStandInAssembly(asm))
                    continue;
                Type t;
                try
                {
                    t = asm.GetType(name, false);
                }
                catch (Exception)
                {
                    continue;
                }
                if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                {
                    found = t;
                    break;
                }
            }
            s_ScriptTypes[name] = found;
            return found;
        }

        private static bool IsStandInAssembly(Assembly asm)
        {
            string n = asm.GetName().Name;
            return n == "UnityEngine" || n == "NGUI" || n == "LitJson" || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard";
        }
    }
}
