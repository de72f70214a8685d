/*
 * Shows the bonuses from the player's highest passed checkpoint after a new pass. CheckNewPass
 * consumes the static m_bHasNewPass flag, so each time the flag is set the panel is created at
 * most once. Init fills the four labels through TowerMainPanel.InitAddtion, and closing the panel
 * opens the TowerUseTreasurePanel list under the same parent.
 */
using UnityEngine;

public class TowerFirstPassPanel : MonoBehaviour
{
    public GameObject m_btExit;
    public UILabel[] m_lbAdds = new UILabel[4];

    public static bool m_bHasNewPass = false;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btExit, gameObject, "ClickExit", UIButtonMessage.Trigger.OnClick, true);
    }

    public static void Create(GameObject parent)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ElemTower/TowerFirstPassPanel", 0, null);
    }

    void Ready(object param)
    {
        transform.localPosition = new Vector3(0, 0, -5);
        name = "TowerFirstPassPanel";

        MasterWnd.InitCollider(gameObject, "ClickExit", true);

        Init();
    }

    public static bool CheckNewPass(GameObject parent)
    {
        if (m_bHasNewPass)
        {
            m_bHasNewPass = false;
            Create(parent);
            return true;
        }
        return false;
    }

    void Init()
    {
        // A missing checkpoint is logged, and the labels are left unfilled.
        TowerCheckpointData cp = TowerAreaData.GetCheckpointByID(TowerAreaData.iMyMaxCPID);
        if (cp == null)
        {
            Debug.LogError("error id =" + TowerAreaData.iMyMaxCPID);
            return;
        }

        G_AttributesReward ar = new G_AttributesReward();
        cp.GetPersonReward(ref ar);

        TowerMainPanel.InitAddtion(ar, m_lbAdds);
    }

    void ClickExit()
    {
        Destroy(gameObject);
        // transform.parent is still valid here, because Unity destroys the object only at the end
        // of the frame.
        TowerUseTreasurePanel.InitList(transform.parent.gameObject);
    }
}
