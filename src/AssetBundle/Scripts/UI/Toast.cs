/*
 * Shows short pop-up messages ("toasts") under the UI node named by strRoot, each built from a
 * parameter string that encodes typed parts. MakeParam encodes one part as key@value%value, and
 * JoinParam joins parts with '\0'. Show either queues the string or passes it to ShowForce, which
 * loads a prefab under the root. Ready then lays out the parts through ParseParam and pushes older
 * toasts upward in AdjustPosition. Static helpers build the strings for rewards, upgrades and
 * unlocks, and FuncUnlock runs a chained effect whose steps share the static btnFunc and
 * mFuncToast.
 */
using UnityEngine;
using System.Collections.Generic;

public class Toast : MonoBehaviour
{
    /// <summary>
    /// Cap used both for toasts on screen (ShowForce) and for strings waiting in queParam (Show).
    /// </summary>
    const int nSlot = 3;
    /// <summary>
    /// One deferred toast: the encoded parameter string and the prefab path to load it with.
    /// </summary>
    private struct stToast
    {
        public string content;
        public string pathPrefab;

        public stToast(string str, string prefab)
        {
            content = str;
            pathPrefab = prefab;
        }
    }

    /// <summary>
    /// Toast根节点路径
    /// </summary>
    public const string strRoot = "PanelUI 3 Toast";

    /// <summary>
    /// Toast值类型：字符串
    /// </summary>
    public const string STRING = "string";
    /// <summary>
    /// Toast值类型：图标
    /// Format：strAtlasPath%strSpriteName
    /// Format：strAtlasPath%strSpriteName%iWidth%iHeight
    /// </summary>
    public const string ICON = "icon";
    /// <summary>
    /// Toast值类型：音效
    /// </summary>
    public const string AUDIO = "audio";
    /// <summary>
    /// Toast值类型：动画
    /// Format：strAnimPath%strAnimName%bLoop
    /// Format：strAnimPath%strAnimName%bLoop%fScale
    /// </summary>
    public const string ANIM = "anim";
    /// <summary>
    /// Toast值类型：粒子发生器
    /// Format：strFlyIconPath
    /// </summary>
    public const string PARTICLE = "particle";
    /// <summary>
    /// Toast值类型：物品图标
    /// Format：iItemID
    /// Format：iItemID%fIconSize
    /// </summary>
    public const string ITEM = "item";

    /// <summary>
    /// Toast strings held back while Show defers display; Dequeue replays them and ClearQueue drops
    /// them.
    /// </summary>
    private static Queue<stToast> queParam = new Queue<stToast>();
    /// <summary>
    /// Toasts currently on screen, oldest first: Ready appends, OnDestroy removes, and ShowForce
    /// evicts index 0 when the cap is reached.
    /// </summary>
    private static List<Toast> listToast = new List<Toast>();
    /// <summary>
    /// 主相邻组件 消息文字节点
    /// </summary>
    public UILabel label;
    /// <summary>
    /// 主相邻组件 消息气泡根节点
    /// </summary>
    public UISlicedSprite spSingleBg;
    /// <summary>
    /// Toast总数
    /// </summary>
    public static int nCount;

    public UIToast uiToast;

    /// <summary>
    /// 实现属性版本的Transform，只查询一次
    /// </summary>
    private Transform mTrans;
    /// <summary>
    /// Resolves transform on first access and reuses it afterwards.
    /// </summary>
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    /// <summary>
    /// State for the single function-unlock sequence in progress; FuncUnlock and onUnlockToast
    /// overwrite it, so a second unlock started before the first ends takes it over.
    /// </summary>
    private static Toast mFuncToast;
    private static UIButton btnFunc;
    private GameObject goFunc;

    /// <summary>
    /// Sets up a freshly loaded toast. UIToast is added here before AdjustPosition reads its
    /// appearDura, and the toast joins listToast only after AdjustPosition, so it does not tween
    /// itself.
    /// </summary>
    private void Ready(object param)
    {
        // The as-cast means a non-string argument is treated like an empty one and no parts are
        // built.
        string Param = param as string;
        uiToast = gameObject.AddComponent<UIToast>();
        uiToast.twWid = spSingleBg;
        // Clears the template label; ParseParam adds new labels that copy its font and scale
        // rather than writing into it.
        if (label)
            label.text = string.Empty;
        if (!string.IsNullOrEmpty(Param))
        {
            ParseParam(Param);
        }

        AdjustPosition();
        listToast.Add(this);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Keeps listToast in step when a toast is destroyed by eviction, ClearToasts or its own
    /// tweens.
    /// </summary>
    void OnDestroy()
    {
        listToast.Remove(this);
    }

    /// <summary>
    /// 构造Toast参数（单个属性）
    /// </summary>
    /// <param name="key">Toast值类型</param>
    /// <param name="values">具体值，如果有多个用'%'相连接</param>
    /// <returns></returns>
    public static string MakeParam(string key, params string[] values)
    {
        // Example: MakeParam("icon", "Atlas/UI/UICommon", "x", "0", "35") gives
        // "icon@Atlas/UI/UICommon%x%0%35".
        System.Text.StringBuilder sb = new System.Text.StringBuilder(key);
        sb.Append('@');
        foreach (string value in values)
        {
            sb.Append(value).Append('%');
        }
        // The builder always holds at least the '@', so this drops the trailing '%', or the '@'
        // itself when no values are passed, leaving just the key.
        if (sb.Length > 1)
        {
            sb.Remove(sb.Length - 1, 1);
        }
        return sb.ToString();
    }
    /// <summary>
    /// 组合Toast参数
    /// </summary>
    /// <param name="Params">由MakeParam得到的多个字符串，用'\0'相连接</param>
    /// <returns></returns>
    public static string JoinParam(params string[] Params)
    {
        // Example: JoinParam("a@1", "b@2") gives "a@1\0b@2". No arguments give an empty string,
        // which Rewarded uses to skip showing anything.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (string param in Params)
        {
            sb.Append(param).Append('\0');
        }
        // Removes the separator added after the last part.
        if (sb.Length > 0)
        {
            sb.Remove(sb.Length - 1, 1);
        }
        return sb.ToString();
    }
    /// <summary>
    /// 组合Toast参数
    /// </summary>
    /// <param name="Params">由MakeParam得到的List，用'\0'相连接</param>
    /// <returns></returns>
    public static string JoinParam(List<string> Params)
    {
        // Same joining as the params overload, for callers that collect parts in a list.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (string param in Params)
        {
            sb.Append(param).Append('\0');
        }
        if (sb.Length > 0)
        {
            sb.Remove(sb.Length - 1, 1);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 解析至child GameObject
    /// </summary>
    protected void ParseParam(string Param)
    {
        // Splits the joined string back into the parts built by MakeParam. Only parts that add to
        // listChild (text, icons, items) take part in the layout below; audio, animation and
        // particle parts do not.
        string[] Params = Param.Split('\0');
        List<GameObject> listChild = new List<GameObject>();
        string text = string.Empty;
        foreach (string param in Params)
        {
            // Collects the raw parts for the log line written after the loop.
            text += param + " ";
            string[] attrs = param.Split('@');
            string key = attrs[0];
            string value = null;
            if (attrs.Length > 1) value = attrs[1];
            // Empty keys, such as those produced by consecutive '\0' separators, are skipped.
            if (string.IsNullOrEmpty(key))
                continue;
            switch (key)
            {
                // Unknown keys fall through to the text case, so a part with no '@' is shown as
                // its own text because value is then null and the key is used.
                case Toast.STRING:
                default:
				if (this.label != null)
                    {
                        string str = string.IsNullOrEmpty(value) ? key : value;
				        UILabel lbl = NGUITools.AddWidget<UILabel>(gameObject);
				        lbl.font = this.label.font;
				        lbl.text = str;
				        lbl.pivot = UIWidget.Pivot.Left;
				        // New widgets start transparent; the visible alpha is left to the UIToast
				        // added in Ready.
				        lbl.alpha = 0;
				        lbl.transform.localScale = this.label.transform.localScale;
				        listChild.Add(lbl.gameObject);
                    }
                    break;

                case Toast.ICON:
					// Expects atlas%sprite, or atlas%sprite%width%height, in which case the sprite
					// is scaled to that size once the atlas loads instead of made pixel-perfect.
					string[] vals = value.Split('%');
					UISprite sp = NGUITools.AddSprite(this.gameObject, null, vals[1]);
					AssetBundleLoader.LoadAtlas(vals[0], sp, delegate(UIAtlas atlas, UISprite sprite){
						if (vals.Length > 2)
							GlobalMethod.ScaleSprite(sprite, float.Parse(vals[2]), float.Parse(vals[3]));
						else sprite.MakePixelPerfect();
                        sprite.alpha = 0;
                        sprite.pivot = UIWidget.Pivot.Left;
					});
				    listChild.Add(sp.gameObject);
                    break;

                case Toast.AUDIO:
                    // Plays the sound named by the value; it adds nothing to the bubble.
                    AudioMain.PlaySoundAudio(value, AudioMain.STYLE.New);
                    break;

                case Toast.ANIM:
                    {
                        // Expects path%name with optional loop and scale; loop defaults to true
                        // and scale to 1 when absent.
                        string[] vals2 = value.Split('%');
                        bool bLoop = true;
                        float Scale = 1.0f;
                        if (vals2.Length > 2)
                            bLoop = bool.Parse(vals2[2]);
                        if (vals2.Length > 3)
                            Scale = float.Parse(vals2[3]);
                        GlobalMethod.CreateEffectAnimation(gameObject, vals2[0], vals2[1], bLoop, Scale, "_UniqueAnimation");
                    }
                    break;

                case Toast.PARTICLE:
                    {
                        string[] vals3 = value.Split('%');
                        // Loads the prefab as a child, then uses it as a hidden template for a
                        // particle emitter added to the toast itself, emitting 2 to 4 particles in
                        // a 100 by 50 region.
                        AssetBundleLoader.AddChild(gameObject, vals3[0], null, delegate(GameObject go)
                        {
                            MyParticleSystem par = gameObject.AddComponent<MyParticleSystem>();
                            par.m_rogion = new Vector3(100, 50);
                            par.m_fSurvivalTimeMin = 1f;
                            par.m_fSurvivalTimeMax = 1f;
                            par.m_iCountMin = 2;
                            par.m_iCountMax = 4;
                            par.m_iTotalTime = 2;
                            par.m_particleClone = go.transform;
                            go.SetActive(false);
                        });
                    }
                    break;

                case Toast.ITEM:
                    {
                        // Expects itemID%size; both fields are parsed, so the size must be
                        // present.
                        string[] vals4 = value.Split('%');
                        G_ItemBase item = Item.GetBase(int.Parse(vals4[0]));
                        float size = float.Parse(vals4[1]);
                        GameObject go = NGUITools.AddChild(gameObject);
                        go.name = Toast.ITEM + item.iID;
                        UISprite border = NGUITools.AddSprite(go, null, Item.ItemQualityBorder[item.iQuality]);
                        // Quality border loaded from the common atlas, picked by the item's
                        // quality.
                        AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", border, delegate(UIAtlas atlas, UISprite sprite)
                        {
                            Rect rect = sprite.sprite.inner;
                            // Scaling by size / width and size / height makes the final scale
                            // equal size on both axes, e.g. size 35 on a 70 by 50 inner rect gives
                            // scale (35, 35).
                            float scaleX = size / rect.width;
                            float scaleY = size / rect.height;
                            sprite.alpha = 0;
                            sprite.pivot = UIWidget.Pivot.Left;
                            sprite.cachedTransform.localScale = new Vector3(rect.width * scaleX, rect.height * scaleY, 1f);
                        });
                        // Item icon placed in the same child object as the border, with the same
                        // sizing.
                        UISprite icon = NGUITools.AddSprite(go, null, Converter.Bytes2String(item.szIcon));
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", icon, delegate(UIAtlas atlas, UISprite sprite) {
                            Rect rect = sprite.sprite.inner;
                            float scaleX = size / rect.width;
                            float scaleY = size / rect.height;
                            sprite.alpha = 0;
                            sprite.pivot = UIWidget.Pivot.Left;
                            sprite.cachedTransform.localScale = new Vector3(rect.width * scaleX, rect.height * scaleY, 1f);
                            // Moves the icon one unit toward the camera so it draws over the
                            // border.
                            sprite.cachedTransform.localPosition += new Vector3(0f, 0f, -1f);
                        });
                        listChild.Add(go);
                    }
                    break;
            }
        }
        Debug.Log("[TOAST] >> " + text);

        // Lays out the children left to right with 5 units between them and then centres the row.
        // Example: widths 30 and 50 give x = 0 and 35; left ends at 85 after the final spacing is
        // taken off, and shifting by 42.5 moves them to -42.5 and -7.5.
        float left = 0;
        float height = 0;
        foreach (GameObject go in listChild)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, go.transform);
            go.transform.localPosition = new Vector3(left, 0, -5);
            left += b.size.x + 5;
            // The row height is the tallest child, used to size the background.
            if (height < b.size.y)
                height = b.size.y;
		}
        left -= 5;
        foreach (GameObject go in listChild)
        {
            go.transform.localPosition -= new Vector3(left / 2, 0, 0);
        }

        if (spSingleBg)
        {
            spSingleBg.alpha = 0;
            // Stretches the bubble background to the row size plus its sliced borders (left and
            // right on x, top and bottom on y).
            spSingleBg.transform.localScale = new Vector3(left + spSingleBg.border.x + spSingleBg.border.z, height + spSingleBg.border.y + spSingleBg.border.w, 1f);
        }
    }

    /// <summary>
    /// Makes room for a new toast by retargeting every toast already on screen upward.
    /// </summary>
    void AdjustPosition()
    {
        foreach (Toast toast in listToast)
        {
            Vector3 Origin = Vector3.zero;
            TweenPosition tp = toast.GetComponent<TweenPosition>();
            if (tp != null)
            {
                // Keeps the distance still left on an unfinished move, so a running tween is
                // replaced rather than cut short.
                Origin = tp.to - toast.transform.localPosition;
                GameObject.Destroy(tp);
            }

            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(toast.cachedTransform);

            tp = toast.gameObject.AddComponent<TweenPosition>();
            tp.from = toast.transform.localPosition;
            // The new target is the current position, plus any remaining offset, plus the height
            // of that toast's own widgets.
            tp.to = tp.from + Origin + new Vector3(0, b.size.y, -0);
            tp.duration = uiToast.appearDura;
            // On arrival only the tween component is removed, and the toast stays in place.
            tp.onFinished = OnTweenFinished;

        }
        // The new toast itself is placed at a fixed spot, 60 units up on the root.
        transform.localPosition = new Vector3(0, 60, -0);
    }

    /// <summary>
    /// Entry point for most toasts. In any status past STAT_TOWN, the string is queued for Dequeue
    /// instead, and onAdded is not kept with it.
    /// </summary>
    public static void Show(string str, AssetBundleLoader.DelegateAdded onAdded = null, string prefab = "DynamicPrefabs/UIToast/Toast")
    {
        if (MasterData.Status > MasterData.MasterStatus.STAT_TOWN)
        {
            // With the queue full, the oldest pending toast is dropped to make room.
            if (queParam.Count == Toast.nSlot)
                queParam.Dequeue();
            queParam.Enqueue(new stToast(str, prefab));
            Debug.Log("[TOAST] >> Push: " + str);
            return;
        }
        ShowForce(str, onAdded, prefab);
    }

    /// <summary>
    /// Shows immediately regardless of status. The string is passed to the loader as the new
    /// object's parameter, and onAdded lets callers customise the loaded object.
    /// </summary>
    public static void ShowForce(string str, AssetBundleLoader.DelegateAdded onAdded = null, string prefab = "DynamicPrefabs/UIToast/Toast")
    {
        // Evicts the oldest on-screen toast so no more than nSlot are shown. It is removed from
        // the list here, and OnDestroy then removes nothing.
        if (listToast.Count >= Toast.nSlot)
        {
            Toast toast = listToast[0];
            listToast.Remove(toast);
            GameObject.Destroy(toast.gameObject);
        }
        GameObject root = GameObject.Find(Toast.strRoot);
        if (root != null)
        {
            AssetBundleLoader.AddChild(root, prefab, str, onAdded);
        }
        else
        {
            Debug.LogWarning(Toast.strRoot + " NOT EXIST!");
        }
    }

    /// <summary>
    /// Reports whether any label under the toast root holds exactly the given text, including any
    /// colour markup the label text contains.
    /// </summary>
    public static bool IsToasting(string content)
    {
        GameObject root = GameObject.Find(Toast.strRoot);
        Toast[] toasts = root.GetComponentsInChildren<Toast>();
        foreach (Toast toast in toasts)
        {
            foreach (UILabel lbl in toast.GetComponentsInChildren<UILabel>())
            {
                if (lbl.text == content)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only increases count as rewards here, so losses produce no part.
    /// </summary>
    private static bool testRewardValue(int Value)
    {
        return Value > 0;
    }
    /// <summary>
    /// Builds one toast from the differences between two master-data snapshots, adding an icon and
    /// a coloured "+n" label for each increased resource, and shows nothing when no field
    /// qualifies.
    /// </summary>
    public static void Rewarded(ref CMD_G_MasterData before, ref CMD_G_MasterData after)
    {
        List<string> listParams = new List<string>();
        int nValue = after.iFood - before.iFood;
        if (testRewardValue(nValue))
        {
            string color = (nValue > 0) ? "[00FF00]+" : "[FF0000]";
            listParams.Add(MakeParam(ICON, "Atlas/UI/UICommon", CRes.dictIconName[ScriptInfo.VALUE_TYPE_FOOD], "0", "35"));
            // NGUI colour markup: the hex tag colours the text and "[-]" restores the previous
            // colour.
            listParams.Add(MakeParam(STRING, color + nValue + "[-]"));
        }

        nValue = after.iGold - before.iGold;
        if (testRewardValue(nValue))
        {
            string color = (nValue > 0) ? "[00FF00]+" : "[FF0000]";
            listParams.Add(MakeParam(ICON, "Atlas/UI/UICommon", CRes.dictIconName[ScriptInfo.VALUE_TYPE_GOLD], "0", "35"));
            listParams.Add(MakeParam(STRING, color + nValue + "[-]"));
        }

        nValue = after.iDiamond - before.iDiamond;
        if (testRewardValue(nValue))
        {
            string color = (nValue > 0) ? "[00FF00]+" : "[FF0000]";
            listParams.Add(MakeParam(ICON, "Atlas/UI/UICommon", CRes.dictIconName[ScriptInfo.VALUE_TYPE_DIAMOND], "0", "35"));
            listParams.Add(MakeParam(STRING, color + nValue + "[-]"));
        }

        nValue = after.iGradeXp - before.iGradeXp;
        // Experience is shown only when the grade is unchanged between snapshots.
        if (nValue != 0 && after.iGrade == before.iGrade)
        {
            // 转级
            if (nValue < 0)
            {
                G_MasterExperience scrmaster;
                scrmaster = new G_MasterExperience();
                ScriptInfo.GetMasterExperience(after.iGrade, ref scrmaster);
                // A drop in experience is recomputed using the maximum experience configured for
                // after.iGrade, subtracted from the raw difference.
                nValue = -scrmaster.iMaxExp - before.iGradeXp + after.iGradeXp;
            }

            listParams.Add(MakeParam(ICON, "Atlas/UI/UICommon", CRes.dictIconName[ScriptInfo.VALUE_TYPE_MASTERXP], "0", "20"));
            listParams.Add(MakeParam(STRING, "[00FF00]+" + nValue + "[-]"));
        }

        nValue = after.iRankXp - before.iRankXp;
        if (nValue > 0)
        {
            listParams.Add(MakeParam(ICON, "Atlas/UI/UICommon", CRes.dictIconName[ScriptInfo.VALUE_TYPE_RANKXP], "0", "35"));
            listParams.Add(MakeParam(STRING, "[00FF00]+" + nValue + "[-]"));
            // Besides the toast, a rank-experience gain and a potential gain each trigger a guide
            // prompt.
            GuidePrompt.PromptUpgradeRank();
        }

        nValue = after.iPotential - before.iPotential;
        if (testRewardValue(nValue))
        {
            listParams.Add(MakeParam(ICON, "Atlas/UI/UICommon", CRes.dictIconName[ScriptInfo.VALUE_TYPE_TALENTNUM], "0", "35"));
            listParams.Add(MakeParam(STRING, "[00FF00]+" + nValue + "[-]"));
            GuidePrompt.PromptLearnTalent();
        }

        nValue = after.iStamina - before.iStamina;
        if (testRewardValue(nValue))
        {
            string color = (nValue > 0) ? "[00FF00]+" : "[FF0000]";
            listParams.Add(MakeParam(ICON, "Atlas/UI/UICommon", CRes.dictIconName[ScriptInfo.VALUE_TYPE_STAMINA], "0", "35"));
            listParams.Add(MakeParam(STRING, color + nValue + "[-]"));
        }

        string param = Toast.JoinParam(listParams);
        if (!string.IsNullOrEmpty(param))
        {
            Toast.Show(param);
        }
    }

    /// <summary>
    /// Shows an item icon at size 35 next to the item's quoted name and count.
    /// </summary>
    public static void Rewarded(int iItemID, int iItemCount)
    {
        G_ItemBase itCfg = Item.GetBase(iItemID);
        string content = Toast.JoinParam(
            Toast.MakeParam(Toast.ITEM, iItemID.ToString(), "35"),
            Toast.MakeParam(Toast.STRING, Item.QuoteName(ref itCfg, iItemCount)));
        if (MasterEventSender.AnimationChest == 0)
        {
            Toast.Show(content);
        }
        else
        {
            // While the chest animation flag is nonzero, the toast is queued for a later Dequeue,
            // bypassing the cap that Show applies.
            queParam.Enqueue(new stToast(content, "DynamicPrefabs/UIToast/Toast"));
        }
    }
    #region Server

    /// <summary>
    /// Loads a success prefab with an empty string, so Ready builds no parts. The callback then
    /// shortens the stay to 0.5 s, floats it up 100 units over that time and picks the banner
    /// sprite on the "txtOp" child; other codes keep the prefab's sprite.
    /// </summary>
    public static void Success(CMD_GAME sub)
    {
        Toast.Show(string.Empty, delegate(GameObject go)
        {
            Toast toast = go.GetComponent<Toast>();
            toast.uiToast = go.AddComponent<UIToast>();
            toast.uiToast.stayDura = 0.5f;
            TweenPosition.Begin(go, toast.uiToast.stayDura, go.transform.localPosition + new Vector3(0f, 100f, 0f));
            UISprite textSprite = go.transform.FindChild("txtOp").GetComponent<UISprite>();
            switch (sub)
            {
                case CMD_GAME.SUB_G_SMITHING_EQUIP_SUC:
                    textSprite.spriteName = "txt_qianghua2";
                    break;
                case CMD_GAME.SUB_G_EMBED_EQUIP_SUC:
                    textSprite.spriteName = "txt_xiangqian2";
                    break;
                case CMD_GAME.SUB_G_FORGE_EQUIP_SUC:
                    textSprite.spriteName = "txt_xilian2";
                    break;
            }
        }, "DynamicPrefabs/UIToast/ToastSuccess");
    }

    /// <summary>
    /// Same float-up setup as Success, using its own prefab and no sprite choice.
    /// </summary>
    public static void SuccessPower()
    {
        Toast.Show(string.Empty, delegate(GameObject go)
        {
            Toast toast = go.GetComponent<Toast>();
            toast.uiToast = go.AddComponent<UIToast>();
            toast.uiToast.stayDura = 0.5f;
            TweenPosition.Begin(go, toast.uiToast.stayDura, go.transform.localPosition + new Vector3(0f, 100f, 0f));
        }, "DynamicPrefabs/UIToast/ToastSuccessPower");
    }

    /// <summary>
    /// Shows the message mapped to t. If the lookup throws, an empty toast is shown instead.
    /// </summary>
    public static void Error<T>(XMap<T, string> dict, T t) where T : struct
    {
        try
        {
            Toast.Show(dict[t]);
        }
        catch
        {
            Toast.Show(string.Empty);
        }
    }
    #endregion

    public static void MasterUpgrade(int iGrade)
    {
        // Opens the upgrade window only once login has succeeded; otherwise nothing is shown.
        if (EnterGame.LoginSuc) MasterUpgradeWnd.Create(iGrade);
    }

    public static void BuildingUpgrade(string strBuild, int iGrade)
    {
        string param = Toast.JoinParam(
            Toast.MakeParam(Toast.STRING, "[00FF00]" + strBuild + "[-]升到了[00FF00]" + iGrade + "[-]级"),
            Toast.MakeParam(Toast.ANIM, "DynamicPrefabs/UIEffects/ui_4014", "4014_", true.ToString(), "1.25"));
        // Building and rank upgrades, VIP and daily-activity notices go through ToastSingle
        // instead of the stacked toasts here.
        ToastSingle.Show(param, false);
    }

    public static void RankUpgrade(int level)
    {
        G_RankStatus scrRank;
        scrRank = new G_RankStatus();
        ScriptInfo.GetRankStatus(level, ref scrRank);
        string param = Toast.JoinParam(
            Toast.MakeParam(Toast.STRING, "获得新的称号：[[00FF00]" + Converter.RealTrim(ref scrRank.strName) + "[-]]"),
            Toast.MakeParam(Toast.ANIM, "DynamicPrefabs/UIEffects/ui_4014", "4014_", true.ToString(), "1.25"));
        ToastSingle.Show(param, false);
    }

    public static void TaskFinish(string taskName)
    {
        string param = Toast.JoinParam(
            Toast.MakeParam(Toast.ICON, "Atlas/UI/UIMain", "txt_renwuwanchegn"),
            Toast.MakeParam(Toast.PARTICLE, "DynamicPrefabs/UIToast/ParticleClone"));
        // Combines a completion banner with the particle effect built in ParseParam.
        Toast.Show(param);
    }

    /// <summary>
    /// 强化失败飘字
    /// </summary>
    public static void EnchantFail()
    {
        string param = Toast.JoinParam(
            Toast.MakeParam(Toast.ICON, "Atlas/UI/UIEnchant", "txt_fumoshibai"));
        Toast.Show(param);
    }

    /// <summary>
    /// VIP通知
    /// </summary>
    /// <param name="isVip"></param>
    public static void VIP(bool isVip)
    {
        string param = string.Empty;
        if (isVip)
        {
            param = Toast.JoinParam(
                Toast.MakeParam(Toast.STRING, "VIP付费成功！"),
                Toast.MakeParam(Toast.ANIM, "DynamicPrefabs/UIEffects/ui_4014", "4014_", true.ToString(), "1.25"));
        }
        else
        {
            param = Toast.JoinParam(
                Toast.MakeParam(Toast.STRING, "VIP开通成功！"),
                Toast.MakeParam(Toast.ANIM, "DynamicPrefabs/UIEffects/ui_4014", "4014_", true.ToString(), "1.25"));
        }
        ToastSingle.Show(param, false);
    }

    /// <summary>
    /// 日常任务——完成任务
    /// </summary>
    /// <param name="iQuestID"></param>
    public static void DailyQuestFinish(int iQuestID)
    {
        G_DailyQuest scrQuest;
        scrQuest = new G_DailyQuest();
        ScriptInfo.GetDailyQuestData(iQuestID, ref scrQuest);
        string strName = Converter.RealTrim(ref scrQuest.szSubQuestName);
        // Passes plain text, which ToastSingle receives without MakeParam encoding.
        ToastSingle.Show("完成任务[00FF00]" + strName + "[-]，活跃度+" + scrQuest.iActiveReward, false);
    }

    /// <summary>
    /// 日常任务——升级
    /// </summary>
    /// <param name="iLevel"></param>
    public static void DailyUpgrade(int iLevel)
    {
        string param = Toast.JoinParam(
            Toast.MakeParam(Toast.STRING, "活跃等级提升到" + iLevel + "!"),
            Toast.MakeParam(Toast.ANIM, "DynamicPrefabs/UIEffects/ui_4014", "4014_", true.ToString(), "1.25"));
        ToastSingle.Show(param, false);
    }

    /// <summary>
    /// 出队操作
    /// </summary>
    public static void Dequeue()
    {
        // Replays every pending toast through Show, which checks the game status again for each
        // one. Callbacks are not kept in the queue, so null is passed.
        while (queParam.Count > 0)
        {
            stToast elem = queParam.Dequeue();
            Toast.Show(elem.content, null, elem.pathPrefab);
        }
    }

    /// <summary>
    /// 清空缓存队列
    /// </summary>
    public static void ClearQueue()
    {
        queParam.Clear();
    }

    /// <summary>
    /// 清除屏幕上的toast
    /// </summary>
    public static void ClearToasts()
    {
        // Destroys every toast object under the root, and OnDestroy removes each one from
        // listToast. The pending queue is left untouched.
        GameObject root = GameObject.Find(Toast.strRoot);
        Toast[] toasts = root.GetComponentsInChildren<Toast>();
        if (toasts != null)
        {
            foreach (Toast toast in toasts)
            {
                GameObject.Destroy(toast.gameObject);
            }
        }
    }

    /// <summary>
    /// Removes only the tween, leaving its object in place.
    /// </summary>
    private static void OnTweenFinished(UITweener tween)
    {
        GameObject.Destroy(tween);
    }
    /// <summary>
    /// Destroys the whole object the tween ran on.
    /// </summary>
    private static void OnTweenFinal(UITweener tween)
    {
        GameObject.Destroy(tween.gameObject);
    }

    /// <summary>
    /// Third step of the unlock sequence. It removes the finished unlock animation, then flies the
    /// cloned icon along an arc toward the real button.
    /// </summary>
    private static void OnEffectFinished(UITweener tween)
    {
        GameObject.Destroy(tween.gameObject);
        MainUI.UpdateLayout(btnFunc.gameObject);

        Transform pnRoot = GameObject.Find("PanelUI").transform;
        Transform pnFunc = btnFunc.transform;
        TweenArc tweenPos = mFuncToast.goFunc.AddComponent<TweenArc>();
        tweenPos.from = mFuncToast.goFunc.transform.localPosition;
        // Builds the target by adding up the x and y local positions from the button up to the
        // PanelUI node.
        while (pnFunc != null && pnFunc != pnRoot)
        {
            tweenPos.to += new Vector3(pnFunc.localPosition.x, pnFunc.localPosition.y, tweenPos.to.z);
            pnFunc = pnFunc.parent;
        }
        // Converts that target into the toast's space, where the cloned icon lives.
        tweenPos.to -= mFuncToast.transform.localPosition;
        tweenPos.onFinished = OnUnlockFinished;
        // Keeps the real button hidden while the clone is in flight.
        btnFunc.gameObject.SetActive(false);
    }

    /// <summary>
    /// Last step: a 0.1 s alpha tween from 1 to 1 acts only as a delay before OnTweenFinal destroys
    /// the cloned icon. The real button is shown again at the same moment.
    /// </summary>
    private static void OnUnlockFinished(UITweener tween)
    {
        TweenAlpha alpha = tween.gameObject.AddComponent<TweenAlpha>();
        alpha.from = 1;
        alpha.to = 1;
        alpha.duration = 0.1f;
        alpha.onFinished = OnTweenFinal;
        btnFunc.gameObject.SetActive(true);

        MainUI ui = MainUI.Singleton;
        if (btnFunc == ui.btnDungeon)
        {
        }
        else if (btnFunc == ui.btnSkill)
        {
        }
        else if (btnFunc == ui.btnArray)
        {
            // For the array button, the first army whose ID differs from the master's occupation
            // is picked for auto-embattle, and a two-step guide is launched instead of the next
            // popup.
            XMap<long, System.ValueType> dict = PlayerData.MyData.GetDict(PlayerData.ARMY);
            foreach (CMD_G_ArmyInfo item in dict.Values)
            {
                if (item.iArmyID != PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE).iOccupation)
                {
                    MasterArray.autoEmbattle = item.iArmyID;
                    break;
                }
            }
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(ui.btnArray.gameObject), "OnClick",
                null, 0f, GuideMark.ArrowLayout.Hori);
            GuideArrow.Insert(GuideStatus.Success, @"WndArray/FullFrame/pnBorder/Button - Exit", "OnClick",
                null, 0f, GuideMark.ArrowLayout.Hori);
            GuideArrow.Launch(0);
            return;
        }
        PopupWnd.Dequeue();
    }

    /// <summary>
    /// Second step, called once the unlock toast prefab has loaded. It builds the burst effect,
    /// clones the button icon into the toast and starts the unlock animation that leads to
    /// OnEffectFinished.
    /// </summary>
    private static void onUnlockToast(GameObject go)
    {
        mFuncToast = go.GetComponent<Toast>();
        // A 9999 by 9999 collider on the toast covers the screen and catches clicks while the
        // effect plays.
        GlobalMethod.AttachBoxCollider(mFuncToast.gameObject, new Vector3(9999f, 9999f, 0f));
        UISprite[] container = new UISprite[3];
        container[0] = NGUITools.AddSprite(mFuncToast.gameObject, null, "4016_1");
        container[1] = NGUITools.AddSprite(mFuncToast.gameObject, null, "4016_2");
        container[2] = NGUITools.AddSprite(mFuncToast.gameObject, null, "4016_3");
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/UIEffects/ui_4016", container[0],
            delegate(UIAtlas atlas, UISprite sp) {
                // The three burst sprites start at 60, 30 and 0 degrees, then each spins to -120
                // and fades over dura before destroying itself.
                sp.cachedTransform.Rotate(new Vector3(0f, 0f, 60f));
            });
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/UIEffects/ui_4016", container[1],
            delegate(UIAtlas atlas, UISprite sp) {
                sp.cachedTransform.Rotate(new Vector3(0f, 0f, 30f));
            });
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/UIEffects/ui_4016", container[2], null);

        float dura = 1f;
        foreach (UISprite sp in container)
        {
            sp.MakePixelPerfect();
            sp.transform.localPosition = new Vector3(0f, 0f, -1f);
            TweenRotation spin = TweenRotation.Begin(sp.gameObject, dura, Quaternion.Euler(0f, 0f, -120f));
            spin.onFinished = OnTweenFinal;
            TweenAlpha.Begin(sp.gameObject, dura, 0f);
        }

        // The button is switched on briefly so GetComponentInChildren can find its sprite, because
        // by default it skips inactive objects.
        btnFunc.gameObject.SetActive(true);
        UISprite icon = btnFunc.GetComponentInChildren<UISprite>();
        btnFunc.gameObject.SetActive(false);
        GameObject func = NGUITools.AddChild(mFuncToast.gameObject, icon.gameObject);
        Transform trans = func.transform;
        trans.localScale = icon.cachedTransform.localScale;
        // Places the clone at z -3, in front of the burst sprites at -1.
        trans.localPosition = new Vector3(0f, 0f, -3f);
        mFuncToast.goFunc = func;

        AssetBundleLoader.LoadAtlas("DynamicPrefabs/UIEffects/ui_4017", null,
            delegate(UIAtlas atlas, UISprite sp) {
                UISprite unlock = NGUITools.AddSprite(mFuncToast.gameObject, atlas, "4017_1");
                unlock.MakePixelPerfect();
                unlock.transform.localPosition = new Vector3(0f, 0f, -5f);
                UISpriteAnimationEx anim = unlock.gameObject.AddComponent<UISpriteAnimationEx>();
                anim.SetCurSprite("4017_", false, null);
                anim.SetDefaultSprite("4017_5");
                // With dura at 1 this gives 10 frames per second.
                anim.mFPS = (int)(10 / dura);
                // The unlock sprite's fade-out leads into OnEffectFinished.
                TweenAlpha.Begin(unlock.gameObject, dura, 0f).onFinished = OnEffectFinished;
            });
    }

    /// <summary>
    /// 解锁功能飘字
    /// </summary>
    /// <param name="func"></param>
    public static void FuncUnlock(UIButton func)
    {
        // Runs only for a button that is still hidden, so an unlocked function is announced once.
        if (func.gameObject.activeSelf) return;
        btnFunc = func;
        // The blank run in the text leaves a gap where the cloned icon sits.
        Toast.Show("开启了                  功能  ", onUnlockToast);
    }
}
