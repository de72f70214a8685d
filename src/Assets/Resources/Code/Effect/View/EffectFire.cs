// 建筑着火特效：建筑发生火灾事件（CityResourceInfo.m_fireEventID）时 BuildingModel 挂在建筑中心，事件处理后销毁
using UnityEngine;

public class EffectFire : MonoBehaviour
{
    const string FIRE_PATH = "FullEffect/Fire";

    int m_iFireCount = 0;   // 火焰数

    public static void BuildingCreateFire(int iFireCount, Transform parent, AssetBundleLoader.DelegateAdded onCreated)
    {
        GameObject go = NGUITools.AddChild(parent.gameObject);
        go.name = "EffectFire";
        EffectFire fire = go.AddComponent<EffectFire>();
        // The count must be set here, before Start runs, because Start reads it to add the flames.
        fire.m_iFireCount = iFireCount;
        onCreated(go);
    }

    void Start()
    {
        for (int i = 0; i < m_iFireCount; ++i)
        {
            // Each pass adds one more instance of the same fire effect; a count of 0 adds none.
            AssetBundleLoader.AddChild(gameObject, FIRE_PATH);
        }
    }
}
