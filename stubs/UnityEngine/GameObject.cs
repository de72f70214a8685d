// Stand-in for the Unity engine: GameObject, a node of the object tree holding its components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_KeepOnLoad;
        // 资源(预制件)本身不在场景里, 不走生命周期
        internal bool m_IsAsset;
        // 空白占位预制件及其实例: Find 给空白子物体, GetComponent 缺则添加
        internal bool m_Placeholder;
        // 预制件表说这个物体不带的脚本 (代码只查它带不带): 占位物体也不添加
        internal List<Type> m_Lacking = new List<Type>();
        private Transform m_Transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset)
                    return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            EngineLoop.ActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
                return m_Transform;
            Component c = (Component)Activator.CreateInstance(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    return c;
            }
            // On a placeholder object, a missing concrete component type is added and returned.
            // Unity's GetComponent returns null when the object lacks the component. Here, null
            // still comes back for abstract types, types listed in m_Lacking, and types whose
            // related script is already present (HasSibling).
            if (m_Placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !HasSibling(type) && !m_Lacking.Contains(type))
                return AddComponent(type);
            return null;
        }

        // 占位物体代表一种预制件: 已带 T 这一类的另一种脚本 (与 T 有同一游戏基类, 如 BagSlot 之于 ShopSlot, 或是 T 的基类) 时, 不再添加 T
        private bool HasSibling(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (c.m_Destroyed)
                    continue;
                for (Type b = type.BaseType; b != null && !EngineLoop.IsStandIn(b); b = b.BaseType)
                {
                    if (b.IsInstanceOfType(c))
                        return true;
                }
            }
            return false;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.GetType().Name == type && !c.m_Destroyed)
                    return c;
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    list.Add(c);
            }
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        // 占位物体下找不到时, 如 GetComponent, 在自身添加一个; 但容器 (如 Slot<Item, ...>) 装的东西是代码放进去的, 不添加
        public Component GetComponentInChildren(Type type)
        {
            Component c = FindInChildren(type);
            // On a placeholder that is active in the hierarchy, a component found nowhere below is
            // added to this object itself. Unity's GetComponentInChildren returns null when
            // nothing matches. No component is added when the type is a generic argument of an
            // existing component (Holds).
            if (c == null && m_Placeholder && activeInHierarchy && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !HasSibling(type) && !Holds(type))
                return AddComponent(type);
            return c;
        }

        private bool Holds(Type type)
        {
            foreach (Component c in m_Components)
            {
                for (Type b = c.GetType(); b != null && !c.m_Destroyed; b = b.BaseType)
                {
                    if (b.IsGenericType && Array.IndexOf(b.GetGenericArguments(), type) >= 0)
                        return true;
                }
            }
            return false;
        }

        private Component FindInChildren(Type type)
        {
            if (!activeInHierarchy && !m_IsAsset)
                return null;
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    return c;
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (!child.m_GameObject.m_ActiveSelf)
                    continue;
                Component c = child.m_GameObject.FindInChildren(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !m_ActiveSelf)
                return;
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    list.Add(c);
            }
            foreach (Transform child in m_Transform.m_Children)
                child.m_GameObject.CollectInChildren(type, includeInactive, list);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed)
                    received |= EngineLoop.Call(c, methodName, value, true);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, and every level sends with DontRequireReceiver. So
            // no error is logged when no component handles the message. Unity logs one when
            // RequireReceiver is given and there is no receiver.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.activeInHierarchy)
                    child.m_GameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

        // 按名字或路径 ("a/b/c", 以 "/" 开头则从根开始) 找激活的物体
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.name != first || !go.activeInHierarchy || (fromRoot && go.transform.m_Parent != null))
                    continue;
                if (slash < 0)
                    return go;
                Transform t = go.transform;
                foreach (string part in path.Substring(slash + 1).Split('/'))
                {
                    t = t == null ? null : t.m_Children.Find(c => c.name == part && c.m_GameObject.activeInHierarchy);
                }
                if (t != null)
                    return t.gameObject;
            }
            return null;
        }
    }
}
