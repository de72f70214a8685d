/*
 * Shows one floating toast at a time and queues any text that arrives while one is up. Show builds
 * the toast from a prefab only when no instance exists and the master status is town, or when
 * bForce is set. Otherwise it adds the text to a static queue. OnDestroy clears the instance and
 * shows the next queued text, so queued messages play one after another. Dequeue replays the same
 * step on demand, and ClearQueue drops everything still waiting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  飘字提示
///  单例模式，只保持一个！！！
/// </summary>
public class ToastSingle : Toast {
    private static ToastSingle mInstance;

    /// <summary>
    /// Static, so pending texts outlive each toast instance.
    /// </summary>
    static Queue<string> queContent = new Queue<string>();

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    void OnDestroy() {
        // Cleared before Show so Show sees no live toast and creates a new one instead of
        // re-queuing.
        mInstance = null;
        if (queContent.Count > 0) {
            // bForce is false here, so outside town the text goes straight back into the queue.
            ToastSingle.Show(queContent.Dequeue() , false);
        }
    }

    /// <summary>
    /// 创建实例
    /// 主场景保持一个单例的实例！
    /// </summary>
    public static void Show(string strParam
        , bool bForce = false
        ) {
        if (null == mInstance
            && (MasterData.Status == MasterData.MasterStatus.STAT_TOWN || bForce)
            ) {
            GameObject goObj = AssetBundleLoader.AddChild("DynamicPrefabs/UIToast/ToastSingle", GameObject.Find(strRoot));
            mInstance = goObj.GetComponent<ToastSingle>();
            mInstance.uiToast = mInstance.gameObject.AddComponent<UIToast>();
            mInstance.uiToast.SetDuration(0.5f, 1.5f, 1.0f);
            if (mInstance.label) {
                mInstance.label.text = string.Empty;
            }
            mInstance.ParseParam(strParam);
        } else {
            queContent.Enqueue(strParam);
        }
    }

    public static void Dequeue() {
        if (queContent.Count > 0) {
            ToastSingle.Show(queContent.Dequeue() , false);
        }
    }

    public static void ClearQueue() {
        queContent.Clear();
    }
}
