/**
 * @file MasterEnchant.cs
 * @brief masterwnd 附魔界面
 */
using UnityEngine;

using System.Collections.Generic;

/**
 * @class MasterEnchant
 * @brief 附魔界面
 */
public class MasterEnchant : MasterWnd 
{
    /// <summary>
    /// Fixed count of enchant attributes per body. It matches the three attribute indices (1 to 3)
    /// that ShowItemTip and InitDisplay walk for each body.
    /// </summary>
    public const int nEnchantAttrs = 3; ///< how many enchant attributes for OneBody

    public ItemSlot slotBody;       ///< 身体，只是为了填充附魔后的身体图片

    /// <summary>
    /// InitBody initialises indices 0 to 5 with body ids 1 to 6, so this array needs at least six
    /// slots. ShowItemTip reads the slot for body n at index n - 1.
    /// </summary>
    public EnchantSlot[] unitEnchants;  ///<身体附魔表个数

    public UIImageButton btnEnchant;    ///< 附魔按钮
    public UILabel lbEnchantCost;       ///< 附魔消耗文本
    public UILabel lbLevel;          ///< 附魔等级文本
    public UILabel lbAttr;           ///< 附魔属性文本
    public Number numAttr;           ///< 附魔实际属性
    public UISlider sldLevel;       ///< 附魔等级
    public GameObject goCost;       ///< 附魔消耗物品列表
    /// <summary>
    /// Holds one entry per attribute index of the selected body, with index k stored at Attrs[k -
    /// 1]. Update reads Attrs[0].radioButtonRoot, so the array must not be empty. The button and
    /// lucky-item handlers act on whichever entry is checked.
    /// </summary>
    public EnchantEntry[] Attrs;       ///< 一个身体的附魔属性

    public UISprite sspSelected;        ///<选中的身体sprite s
    public UISprite spRewardBg;         ///<奖励背景
    public UISprite spEnchantBack;      ///<附魔游祸属性背景图片
    public UISprite spEnchantType;      ///<附魔属性图片
    public UICheckbox ckItem;          ///< 是否使用幸运道具
    public IconValue ivItem;           ///< 幸运道具
    public UISlider sldSuc;            ///< 附魔成功几率
    public UILabel lbSuc;              ///< 附魔成功文本

    public GameObject btItemReward;    ///< 草原宝箱
    public GameObject btResReward;    ///< 魔念石宝箱
    //动画Obj
    private UISpriteAnimationEx animationReward;  ///<草原宝箱

    /// <summary>
    /// Cached transforms of Attrs, filled once in Start and rotated every frame in Update.
    /// </summary>
    private Transform[] attrTrans;

    /// <summary>
    /// Pool of cost icons created under goCost. UpdateCost reuses them by position and only adds
    /// new ones when the current cost needs more than the pool holds.
    /// </summary>
    private List<IconValue> liIVal = new List<IconValue>();

    /// <summary>
    /// Hides the level text, attribute number and success label until OnActivate fills them. It
    /// caches the entry transforms and wires the two chest buttons and the lucky-item checkbox.
    /// </summary>
    private void Start()
    {
        lbLevel.text = string.Empty;
        numAttr.gameObject.SetActive(false);
        lbSuc.gameObject.SetActive(false);
        attrTrans = new Transform[Attrs.Length];
        for (int i = 0; i < Attrs.Length; ++i)
        {
            attrTrans[i] = Attrs[i].transform;
        }
        G_ValueRange stFishRange = new G_ValueRange();
        ScriptInfo.GetValueRange(1008, ref stFishRange);

        // Clicks on the chest buttons are routed by method name to OnItemReward and OnResReward on
        // this object.
        GlobalMethod.RegistObjectMessage(btItemReward, gameObject, "OnItemReward", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btResReward, gameObject, "OnResReward", UIButtonMessage.Trigger.OnClick);

        // Toggling the lucky-item checkbox recalculates the success bar through OnLuckyItem.
        ckItem.onStateChange = OnLuckyItem;
    }

    /// <summary>
    /// Each frame the shared radio-button root turns -1° about z and every entry turns +1°, so the
    /// entries spin against the root. The checked entry's check sprite also turns +5°. These steps
    /// are per frame, not per second, so the speed follows the frame rate.
    /// </summary>
    void Update()
    {
        Transform tfRoot = Attrs[0].radioButtonRoot;
        tfRoot.Rotate(0.0f, 0.0f, -1.0f);

        foreach (Transform t in attrTrans)
        {
            t.Rotate(0.0f, 0.0f, +1.0f);
        }

        foreach (EnchantEntry e in Attrs)
        {
            if (e.isChecked)
            {
                e.checkSprite.cachedTransform.Rotate(0, 0, +5);
            }
        }
    }

    /// <summary>
    /// With the lucky item checked, the bar shows full: the fail count is taken to be iMaxTry.
    /// Otherwise it shows the entry's real fail count. With iMaxTry 10 and 3 fails, unchecked gives
    /// 3/10 (0.3) and checked gives 10/10.
    /// </summary>
    private void OnLuckyItem(bool state)
    {
        foreach (EnchantEntry entry in Attrs)
        {
            if (entry.isChecked)
            {
                int iTotalTry = entry.NextUpgrade.iMaxTry;
                int iFailCount = state ? iTotalTry : entry.iFailCount();
                SetSliderSuc(true, iFailCount, iTotalTry);
            }
        }
    }

    /// <summary>
    /// Click handler that OnActivate attaches for entries that are not yet active. It activates the
    /// first checked entry, passing its lucky item id only when the checkbox is checked, and 0
    /// otherwise.
    /// </summary>
    private void OnButtonActive()
    {
        foreach (EnchantEntry entry in Attrs)
        {
            if (entry.isChecked)
            {
                entry.Active(ckItem.isChecked ? entry.LuckyItem : 0);
                break;
            }
        }
    }

    /// <summary>
    /// Click handler for active entries. An entry already at getMaxGrade only gets a toast.
    /// Otherwise the message is sent only when CalcLackResource returns true for the next upgrade's
    /// cost id.
    /// </summary>
    private void OnButtonEnchant()
    {
        foreach (EnchantEntry entry in Attrs)
        {
            if (entry.isChecked)
            {
                CMD_G_EnchantData stBase = entry.Data;
                if (stBase.iGrade >= entry.getMaxGrade())
                {
                    Toast.Show("已经附魔到最高等级！", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }

                G_EnchantUpgrade stUpgrade = entry.NextUpgrade;
                if (GlobalMethod.CalcLackResource(stUpgrade.iCostID, true) == true)
                {
                    CMD_G_EnchantData stData = entry.Data;
                    int itemID, num;
                    entry.findLuckyItem(out itemID, out num);
                    // The lucky item id goes into the message only when the checkbox is checked.
                    CMD_G_Enchant stMsg = new CMD_G_Enchant() { dwUserID = PlayerData.MyData.UserID, iBID = stData.iBID, iIDX = stData.iIDX, iItemID = ckItem.isChecked ? entry.LuckyItem : 0 };
                    // If the checkbox is on but fewer than one lucky item is owned, a yes/no
                    // dialog is shown. Its confirm path targets MasterMessage's
                    // "SendActiveEnchant" with the same message; otherwise the message is sent at
                    // once.
                    if (num < 1 && ckItem.isChecked)
                    {
                        MessageBox.Show(MessageBox.MB.YN, "提示" + '\0' + "附魔石不足，是否进行普通附魔？", MasterMessage.Instance.gameObject, "SendActiveEnchant", stMsg);
                    }
                    else
                    {
                        MasterMessage.Send("SendActiveEnchant", stMsg);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// The bar ratio is fail / total. A total of 0 leaves the ratio at 1.0 instead of dividing by
    /// zero. For example, 4 and 8 give a bar of 0.5 and the text "4/8".
    /// </summary>
    private void SetSliderSuc(bool bActive, int iFailCount = 0, int iTotalCount = 0)
    {
        sldSuc.gameObject.SetActive(bActive);
        if (bActive)
        {
            float ratio = 1.0f;
            if (iTotalCount != 0)
            {
                ratio = (float)iFailCount / iTotalCount;
            }
            sldSuc.sliderValue = ratio;
            lbSuc.text = iFailCount + "/" + iTotalCount;
        }
    }

    /// <summary>
    /// Loads the IconValue prefab asynchronously and runs UpdateCost only in the load callback.
    /// This way UpdateCost's AddChild calls on the same path come after the load.
    /// </summary>
    private void PrepareCost(EnchantEntry entry)
    {
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/IconValue", delegate(GameObject go)
        {
            UpdateCost(entry);
        }
        );
    }

    /// <summary>
    /// PickCostReward splits the next upgrade's cost into resources (li1) and items (li2). Both
    /// loops share iIndex, so items continue the same two-column grid after the resources. Trace
    /// with icon width w: the first icon goes at (60,0), the second at (75+w,60), the third at
    /// (0,25) and the fourth at (w+15,25). Integer division iIndex / 2 picks the row: y = row * -35
    /// + 60.
    /// </summary>
    private void UpdateCost(EnchantEntry entry)
    {
        G_EnchantUpgrade stUpgrade = entry.NextUpgrade;

        List<G_Resource> li1 = new List<G_Resource>();
        List<G_Resource> li2 = new List<G_Resource>();

        GlobalMethod.PickCostReward(stUpgrade.iCostID, li1, li2);

        int iIndex = 0;
        Vector3 vPos = new Vector3(60.0f, 0.0f, .0f);
        foreach (G_Resource res in li1)
        {
            IconValue iv = null;
            if (iIndex < liIVal.Count)
            {
                iv = liIVal[iIndex];
            }
            else
            {
                GameObject prefab = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/IconValue", goCost);
                iv = prefab.GetComponent<IconValue>();
                // The label colour is set only when a pooled icon is first created; reused icons
                // keep it.
                iv.lbValue.color = NGUIMath.HexToColor(0xFFEEACFF);
                liIVal.Add(iv);
            }
            // The count is negated so the cost shows as a deduction.
            iv.Init(GuideLack.ELackType.ELT_RES, res.iID, -res.iCount, string.Empty);
            
            iv.transform.localPosition = vPos;
            ++iIndex;

            float x = ((iIndex) % 2 == 0 ? 0.0f : vPos.x + iv.Size.x + 15.0f);
            vPos = new Vector3(x, iIndex / 2 * -35.0f + 60.0f, 0.0f);
        }
        foreach (G_Resource item in li2)
        {
            IconValue iv = null;
            if (iIndex < liIVal.Count)
            {
                iv = liIVal[iIndex];
            }
            else
            {
                GameObject prefab = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/IconValue", goCost);
                iv = prefab.GetComponent<IconValue>();
                iv.lbValue.color = NGUIMath.HexToColor(0xFFEEACFF);
                liIVal.Add(iv);
            }
            iv.Init(GuideLack.ELackType.ELT_ITEM, item.iID, -item.iCount, string.Empty);

            iv.transform.localPosition = vPos;
            ++iIndex;

            float x = ((iIndex) % 2 == 0 ? 0.0f : vPos.x + iv.Size.x + 15.0f);
            vPos = new Vector3(x, iIndex / 2 * -35.0f + 60.0f, 0.0f);
        }

        //附魔幸运道具
        int itemID, num;
        // Shows the lucky item as x1, with green text when at least one is owned and red
        // otherwise. An itemID of 0 only logs an error and leaves ivItem as it was.
        entry.findLuckyItem(out itemID, out num);

        GlobalMethod.SetColliderEnable(ckItem.gameObject, true, true, 0xFFEEACFF);

        if (itemID != 0)
        {
            ivItem.Init(GuideLack.ELackType.ELT_ITEM, itemID, 1, "x");

            ivItem.lbValue.color = (num >= 1 ? Color.green : Color.red);
        }
        else
        {
            Debug.LogError("effect item NOT FOUND");
        }
    }

    /// <summary>
    /// Fills the detail panel from the first checked entry and does nothing when bChecked is false.
    /// Each call re-registers btnEnchant's click target: OnButtonEnchant for an active entry,
    /// OnButtonActive for an inactive one. It ends by refreshing the cost list.
    /// </summary>
    private void OnActivate(bool bChecked)
    {
        if (bChecked)       //check
        {
            foreach (EnchantEntry entry in Attrs)
            {
                if (entry.isChecked)
                {
                    //设置附魔背景
                    spEnchantBack.spriteName = entry.spBack.spriteName;
                    spEnchantBack.MakePixelPerfect();

                    //check状态的设置图片为属性类别名称
                    spEnchantType.spriteName = entry.strTypeName();
                    spEnchantType.MakePixelPerfect();

                    G_EnchantData stData = entry.Base;

                    string sAttrName = string.Empty;
                    GWord.dictAttrType.TryGetValue(stData.iAID, out sAttrName);

                    int iTotalCount = entry.NextUpgrade.iMaxTry;
                    int iFailCount = ckItem.isChecked ? iTotalCount : entry.iFailCount();
                    SetSliderSuc(true, iFailCount, iTotalCount);

                    if (entry.isActive)
                    {
                        lbLevel.gameObject.SetActive(false);
                        sldLevel.gameObject.SetActive(true);
                        numAttr.gameObject.SetActive(true);

                        lbAttr.text = "[FF5600]" + sAttrName + ": +[-]";
                        lbLevel.text = ((ENUM_EnchantLevel)(entry.Data.iGrade)).ToString();
                        // Grades are zero-based, so both values get +1 for display. With grade 2
                        // and max grade 4, the text is 3/5 and the slider 0.6. The enchant button
                        // hides once current equals max.
                        int iCurrentLv = entry.Data.iGrade + 1;
                        int iMaxLv = entry.getMaxGrade() + 1;
                        sldLevel.sliderValue = (float)(iCurrentLv) / iMaxLv;
                        sldLevel.GetComponentInChildren<UILabel>().text = iCurrentLv.ToString() + "/" + iMaxLv;

                        float fValue = entry.CurrUpgrade.fAttrValue;
                        numAttr.SetValue(EquipmentTip.AttrFormat(stData.iAID, fValue, false));

                        GlobalMethod.RegistObjectMessage(btnEnchant.gameObject, gameObject, "OnButtonEnchant", UIButtonMessage.Trigger.OnClick);
                        btnEnchant.gameObject.SetActive(iCurrentLv < iMaxLv);
                        GlobalMethod.SetGameObjectColor(btnEnchant.gameObject, Color.white);

                    }
                    else
                    {
                        btnEnchant.gameObject.SetActive(true);
                        lbLevel.gameObject.SetActive(true);
                        sldLevel.gameObject.SetActive(false);
                        numAttr.gameObject.SetActive(false);

                        // For an inactive entry, iGrade is the master level the entry needs. Below
                        // that level the button turns grey, but its click still goes to
                        // OnButtonActive.
                        if ((TownMain.MasterInfo.iGrade < stData.iGrade))
                        {
                            lbLevel.text = "达到等级[FF0000]" + stData.iGrade + "[-]后可激活";
                            GlobalMethod.SetGameObjectColor(btnEnchant.gameObject, Color.grey);
                        }
                        else
                        {
                            lbLevel.text = "[00FF00]可以激活[-]";
                            GlobalMethod.SetGameObjectColor(btnEnchant.gameObject, Color.white);
                        }

                        lbAttr.text = string.Format("[FFEEAC]强化{0}[-]", sAttrName);
                        GlobalMethod.RegistObjectMessage(btnEnchant.gameObject, gameObject, "OnButtonActive", UIButtonMessage.Trigger.OnClick);
                    }
                    PrepareCost(entry);
                    break;
                }
            }
        }

    }

    /** 
     * @brief 初始化外观选择表
     */
    public void InitBody()
    {
        // Slots 0 to 5 get body ids 1 to 6. The chest animation is then switched on or off
        // according to whether any reward can be claimed.
        unitEnchants[0].Init(1);
        unitEnchants[1].Init(2);
        unitEnchants[2].Init(3);
        unitEnchants[3].Init(4);
        unitEnchants[4].Init(5);
        unitEnchants[5].Init(6);

        //宝箱
        SetAnimationReward(MasterEnchantReward.HasActiveReward());
    }

    /// <summary>
    /// Waits one frame before building the list. It then picks, over bodies 1 to 6 and attributes 1
    /// to 3, the body whose enchant data needs the highest grade not above the master's grade.
    /// Because the comparison is a strict &gt;, a tie keeps the earliest body, and if nothing
    /// qualifies body 1 is used. Example: with master grade 20 and requirements 5 (body 1), 20
    /// (body 3) and 25 (body 4), body 3 is chosen. An OnClick message is then sent to that body's
    /// object under small/GOBody.
    /// </summary>
    protected override System.Collections.IEnumerator InitDisplay()
    {
        yield return 1;
        InitBody();

        CMD_G_MasterData md = TownMain.GetMasterInfo();
        int iBody = 1;
        int iGrade = 0;
        for (int i = 1; i <= 6; ++i)
        {
            for (int j = 1; j <= 3; ++j)
            {
                G_EnchantData data = default(G_EnchantData);
                if (EnchantStructs.GetEnchantData(i, j, ref data) && data.iGrade <= md.iGrade &&
                    iGrade < data.iGrade)
                {
                    iGrade = data.iGrade;
                    iBody = i;
                }
            }
        }
        cachedTransform.Find("small/GOBody/" + iBody).gameObject.SendMessage("OnClick");
    }

    /// <summary>
    /// Loads the three attribute entries of the chosen body from player data, keyed by
    /// CombineInt32(body, index). A missing record becomes grade -1 (not active). If Attrs[0] is
    /// already checked, OnActivate runs directly; otherwise Attrs[0] is checked.
    /// </summary>
    public override void ShowItemTip(object obj)   //外观选择
    {
        if (obj is int)                     // 身体外观 
        {
            int iBody = (int)obj;

            for (int index = 1; index < 4; ++index)
            {
                long llKey = GlobalMethod.CombineInt32(iBody, index);

                CMD_G_EnchantData stBase;
                if (PlayerData.MyData.tryGetData<CMD_G_EnchantData>(PlayerData.ENCHANT, llKey, out stBase) == false)
                {
                    // On a miss, stBase keeps the default value of its out parameter, so only
                    // these three fields are filled in.
                    stBase.iBID = iBody;
                    stBase.iIDX = index;
                    stBase.iGrade = -1;  // NOT ACTIVE
                }

                Attrs[index - 1].Init(stBase);

            }

            //Click第一个
            if (Attrs[0].isChecked)
            {
                OnActivate(true);
            }
            else
            {
                Attrs[0].isChecked = true;
            }

            EnchantSlot slot = unitEnchants[iBody - 1];
            sspSelected.sprite = slot.m_spName.sprite;
            sspSelected.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Enchant data refreshes Attrs[iIDX - 1], where iIDX is 1 to 3, and then the detail panel. The
    /// body slots and chest animation are re-initialised for any obj.
    /// </summary>
    public override void UpdateDisplay(object obj)
    {
        if (obj is CMD_G_EnchantData)       //附魔
        {
            CMD_G_EnchantData stData = (CMD_G_EnchantData)obj;

            Attrs[stData.iIDX - 1].Init(stData);
            OnActivate(true);
        }
        InitBody();
    }

    // play effect 
    public void PlayAnimation()
    {
        // Plays effect 5034 on the checked entry when its grade is above 0, and 5033 at grade 0 or
        // below. Only the first checked entry gets the effect.
        foreach (EnchantEntry entry in Attrs)
        {
            if (entry.isChecked)
            {
                if (entry.Data.iGrade > 0)
                {
                    GlobalMethod.CreateEffectAnimation(entry.gameObject, "DynamicPrefabs/UIEffects/ui_5034", "5034_",
                                                        new Vector3(0.0f, 120.0f, 0.0f), 0, true, 1.0f, "_UniqueAnimation");
                }
                else
                {
                    GlobalMethod.CreateEffectAnimation(entry.gameObject, "DynamicPrefabs/UIEffects/ui_5033", "5033_",
                                                        new Vector3(0.0f, 120.0f, 0.0f), 0, true, 1.0f, "_UniqueAnimation");
                }
                break;
            }
        }
    }

    //回收
    public void PlayAnimationMystery()
    {
        // Plays the 5032 effect on the resource chest button.
        GlobalMethod.CreateEffectAnimation(btResReward, "DynamicPrefabs/UIEffects/ui_5032", "5032_", true, 1.0f, "_UniqueAnimation");
    }
    //成就
    public void PlayAnimationAchieve()
    {

    }


    //宝箱动画
    private void SetAnimationReward(bool bActive)
    {
        // Attaches the 5032 effect to the grass chest while a reward is claimable, and removes it
        // otherwise.
        if (bActive)
        {
            GlobalMethod.CreateEffectAnimation(btItemReward, "DynamicPrefabs/UIEffects/ui_5032", "5032_",
                                               Vector3.zero, 6, false, 1.0f, "_UniqueAnimation");
        }
        else
        {
            GlobalMethod.DeleteEffectAnimation(btItemReward);
        }
    }

    //草原宝箱
    void OnItemReward()
    {
        MasterEnchantReward.Create();
    }

    //魔念石宝箱
    void OnResReward()
    {
        // The body id is parsed from the name of the pressed EnchantSlot object, so that name must
        // be an integer or int.Parse throws.
        int iBody = int.Parse(EnchantSlot.goPressed.name);

        MasterEnchantAddtion.Create(gameObject, iBody);
    }
}
