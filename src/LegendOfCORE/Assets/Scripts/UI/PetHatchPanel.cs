/*
 * Panel for choosing an egg and starting a hatch. Create opens the prefab and calls InitData.
 * InitData builds the egg map, lists one item per egg with clicks routed to ClickEgg, and selects
 * the first egg it meets. SetSelectedEgg refreshes the time, gold cost, text and icon for the
 * chosen egg, and ClickHatch checks the hatch rules before sending the request. Any UpdateDisplay
 * call closes the panel.
 */
using UnityEngine;

public class PetHatchPanel : MasterWnd
{
    public GameObject m_btHatch;
    public GameObject m_eggList;
    public UILabel m_lbDesc;
    public UILabel m_lbName;
    public UILabel m_lbTime;
    public PropItem m_propGold;
    public UISprite m_spIcon;

    /// <summary>
    /// Stays null when the player has no eggs.
    /// </summary>
    PetEggData m_bSelectedEgg;
    XMap<int, System.Object> m_eggData;

	void Start () 
    {
	}

    void Awake()
    {
        GlobalMethod.RegistObjectMessage(m_btHatch, this.gameObject, "ClickHatch", UIButtonMessage.Trigger.OnClick, true);
    }
    public static void Create()
    {
        CreateNew("Pet/PetHatchPanel", null, delegate(GameObject go)
        {
            PetHatchPanel script = go.GetComponent<PetHatchPanel>();
            script.InitData();
        });
    }

    void InitData()
    {
        m_eggData = PetEggData.eggsData;
        foreach (PetEggData eggData in m_eggData.Values)
        {
            if (m_bSelectedEgg == null)
            {
                SetSelectedEgg(eggData);
            }
            PetEggItem.CreateEgg(m_eggList, eggData, delegate(GameObject go)
            {
                GlobalMethod.RegistObjectMessage(go, this.gameObject, "ClickEgg", UIButtonMessage.Trigger.OnClick, true);
            });
        }
    }

    void ClickHatch()
    {
        // With nothing selected, the panel closes after the toast.
        if (m_bSelectedEgg == null)
        {
            Toast.Show("您还没有选择宠物蛋！");
            OnButtonExit(null);
            return;
        }

        // The checks run in order (pet limit, a pet already incubating, then gold), and the first
        // failure shows its toast and stops.
        if (PetMain.petData.Count >= PetMain.iMaxPetNum)
        {
            Toast.Show("宠物达到上限！");
            return;
        }

        if (PetMain.GetBorningPet() != null)
        {
            Toast.Show("有宠物正在孵化！");
            return;
        }

        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        // The hatch gold cost is negated to the amount needed: a cost of -500 needs at least 500
        // gold.
        int goldLack = -PetBaseInfo.iHatchCostGold;

        if (goldLack > masterData.iGold)
        {
            Toast.Show("需要金币数" + goldLack);
            return;
        }

        // Sends the selected egg ID with a count of 1.
        PetMain.SendPetHatch(m_bSelectedEgg.iEggID, 1);
    }

    void SetSelectedEgg(PetEggData egg)
    {
        // Re-selecting the current egg skips reloading the labels and icon.
        if (egg == m_bSelectedEgg)
        {
            return;
        }

        m_bSelectedEgg = egg;
        // Shows the egg's hatch time from its config row, formatted as hh:mm:ss.
        m_lbTime.text = ToolString.TimeToString(m_bSelectedEgg.InfoPetEgg.iTime, "hh:mm:ss");

        G_NomalValue nomalV = new G_NomalValue();
        nomalV.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
        nomalV.iID = (int)E_PropItemType.eGold;
        // The gold display gets the positive amount, which is the negated hatch cost.
        nomalV.iCount = -PetBaseInfo.iHatchCostGold;

        m_propGold.SetInfoNew(nomalV);

        G_ItemBase itemBase = m_bSelectedEgg.InfoItemBase;
        m_lbDesc.text = Converter.RealTrim(System.Text.Encoding.UTF8.GetString(itemBase.szDesc));
        m_lbName.text = Converter.RealTrim(System.Text.Encoding.UTF8.GetString(itemBase.szName));
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", m_spIcon, delegate(UIAtlas atlas, UISprite sp)
        {
            sp.spriteName = Converter.RealTrim(System.Text.Encoding.UTF8.GetString(itemBase.szIcon));
        });
    }

    void ClickEgg(GameObject go)
    {
        PetEggItem script = go.GetComponent<PetEggItem>();
        SetSelectedEgg(script.eggData);
    }

    public override void UpdateDisplay(object obj)
    {
        // Any display update closes this panel, whatever object is passed.
        OnClose();
    }
}
