// 对象池: 从预制件实例化的物体回收 (隐藏, 挂到池下) 后再给下一次 AddChild 用, 代替销毁与重新实例化
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolManager
{
    // 预制件 -> 回收的实例
    private static Dictionary<GameObject, Stack<GameObject>> mPools = new Dictionary<GameObject, Stack<GameObject>>();
    // 池分配的实例 -> 它的预制件
    private static Dictionary<GameObject, GameObject> mPrefabs = new Dictionary<GameObject, GameObject>();
    /// <summary>
    /// The root is created on the first recycle and survives scene loads, together with the hidden
    /// instances parented under it.
    /// </summary>
    private static GameObject mRoot = null;

    // 同 NGUITools.AddChild, 有回收的实例就用它
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        Stack<GameObject> pool;
        // A reused instance gets the parent's layer and an identity local transform, as a fresh
        // NGUITools child would. It keeps its mPrefabs entry from when it was first created.
        if (mPools.TryGetValue(prefab, out pool) && pool.Count > 0)
        {
            GameObject go = pool.Pop();
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
            go.SetActive(true);
            return go;
        }

        GameObject child = NGUITools.AddChild(parent, prefab);
        // Only instances created here are recorded, and DestroyPooled uses this map to tell them
        // apart from other objects.
        mPrefabs[child] = prefab;
        return child;
    }

    // 回收池分配的实例; 不是池分配的就销毁
    public static void DestroyPooled(GameObject go)
    {
        GameObject prefab;
        if (!mPrefabs.TryGetValue(go, out prefab))
        {
            // Objects that did not come from this pool are destroyed as usual.
            Object.Destroy(go);
            return;
        }

        if (mRoot == null)
        {
            mRoot = new GameObject("ObjectPool");
            Object.DontDestroyOnLoad(mRoot);
        }

        // The instance is deactivated before reparenting, so it is hidden while it sits under the
        // pool root.
        go.SetActive(false);
        go.transform.parent = mRoot.transform;

        Stack<GameObject> pool;
        if (!mPools.TryGetValue(prefab, out pool))
        {
            pool = new Stack<GameObject>();
            mPools[prefab] = pool;
        }
        // The Contains check stops a second DestroyPooled from pushing the same instance twice,
        // which would hand one object to two AddChild calls.
        if (!pool.Contains(go))
            pool.Push(go);
    }
}
