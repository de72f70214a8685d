/*
 * Spawned by Create under a parent at z = -5. SetMultiple stores the dragon ball ID and callback,
 * fills the reward icons from that ID's table row, and calls the callback 1.1s later through
 * OnEnd. Meanwhile Update spins three strip transforms about their local forward axis.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultipleAnimation : MonoBehaviour
{
    public Transform m_tStripSlow;
    public Transform m_tStripFast;
    public Transform m_tStripMid;
    public ArtDigits artMultiple;
    public IconValue[] iconValues;
    public OnFinish onFinishFunc;
    public delegate void OnFinish();
    public int dragonID;

    int multiple;    

    void Start()
    {
    }

    void Update()
    {
        if (null != m_tStripSlow)
        {
            // The slow, mid and fast strips turn at 1, 1.5 and 2 times Time.deltaTime per frame.
            m_tStripSlow.RotateAroundLocal(Vector3.forward, Time.deltaTime);
        }
        if (null != m_tStripFast)
        {
            m_tStripFast.RotateAroundLocal(Vector3.forward, Time.deltaTime * 2.0f);
        }
        if (null != m_tStripMid)
        {
            m_tStripMid.RotateAroundLocal(Vector3.forward, Time.deltaTime * 1.5f);
        }
    }


    /// <summary>
    /// The callback must be stored before ShowMultiple schedules OnEnd. A null callback means OnEnd
    /// does nothing.
    /// </summary>
    public void SetMultiple(int id, OnFinish func = null)
    {
        dragonID = id;
        onFinishFunc = func;
        RewardItem();
        ShowMultiple();
    }

    void RandMultiple()
    {
        
    }

    void ShowMultiple()
    {
        Invoke("OnEnd", 1.1f);
    }

    void OnEnd()
    {
        if (onFinishFunc != null)
        {
            onFinishFunc();
        }
    }

    void RewardItem()
    {
        G_DragonBall data = new G_DragonBall();
        if (ScriptInfo.GetDragonBall(dragonID, ref data) > 0)
        {
            List<G_Resource> listRes = new List<G_Resource>();
            List<G_Resource> listItem = new List<G_Resource>();
            GlobalMethod.PickCostReward(data.iRewardID, listRes, listItem);
            int index = 0;
            // Resources fill icons first, then items continue from the same index until icons run
            // out. With 2 resources, 3 items and 4 icons, the last item is dropped. Unused icons
            // keep their prior state.
            foreach (G_Resource res in listRes)
            {
                if (index >= iconValues.Length) break;
                iconValues[index].gameObject.SetActive(true);               
                iconValues[index].Init(GuideLack.ELackType.ELT_RES, res.iID, res.iCount, "x", null);
                ++index;
            }
            foreach (G_Resource item in listItem)
            {
                if (index >= iconValues.Length) break;
                iconValues[index].gameObject.SetActive(true); 
                iconValues[index].Init(GuideLack.ELackType.ELT_ITEM, item.iID, item.iCount, "x", null);
                ++index;
            }
        }
    }

    /// <summary>
    /// Loads the prefab asynchronously, so SetMultiple runs only once the instance exists.
    /// </summary>
    public static void Create(GameObject parent, int id, OnFinish func = null)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/DragonBall/MultipleAnimation", null, delegate(GameObject go)
         {
             go.transform.localPosition = new Vector3(0, 0, -5);
             go.GetComponent<MultipleAnimation>().SetMultiple(id, func);
         });
    }
}
