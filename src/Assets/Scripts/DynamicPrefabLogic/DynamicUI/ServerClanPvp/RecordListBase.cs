/*
 * Base for fight-record rows. Init stores the record and wires the look-up button's click to
 * ButtonLookUp, which sends the record's index to the server. Create adds the prefab under a
 * parent, calls Init on its T component and then the optional callback. LoadPrefab only loads the
 * prefab and forwards the object.
 */
using UnityEngine;




public class RecordListBase : MonoBehaviour
{
    public GameObject buttonLookUp;
    protected CMD_G_CSFightRecord fightRecord = default(CMD_G_CSFightRecord);

    void Start()
    {

    }

    void Update()
    {

    }

    public virtual void Init(CMD_G_CSFightRecord record)
    {
        this.fightRecord = record;

        GlobalMethod.RegistObjectMessage(buttonLookUp, this.gameObject, "ButtonLookUp", UIButtonMessage.Trigger.OnClick, true);
    }

    void ButtonLookUp(GameObject go)
    {
        ServerClanPvPMessage.SendFightRecord(fightRecord.index);
    }

    public static void Create<T>(GameObject parent, string path, CMD_G_CSFightRecord record, AssetBundleLoader.DelegateAdded func = null) where T : RecordListBase
    {
        AssetBundleLoader.AddChild(parent, path, null, delegate(GameObject go)
            {
                // The prefab must carry a T component, and Init runs before the caller's callback,
                // so the callback sees a filled row.
                go.GetComponent<T>().Init(record);
                if (func != null)
                {
                    func(go);
                }
            });
    }

    public static void LoadPrefab(string path, AssetBundleLoader.DelegateAdded func = null)
    {
        AssetBundleLoader.LoadPrefab(path, delegate(GameObject go)
        {
            if(func != null)
            {
                func(go);
            }
        });
    }
}
