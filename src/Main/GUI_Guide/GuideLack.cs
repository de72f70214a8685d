/*
 * Shows one missing requirement as a tile with an icon, a count, a caption and a buy button. Init
 * fills the tile from a LackRes according to its type, handling resources and talents only. Width
 * and Height measure the tile's widget bounds so GuideDialog can place tiles in a grid. InitIcon
 * is a separate static helper that loads the matching atlas into any sprite, for resource and item
 * types.
 */
using UnityEngine;

public class GuideLack : Obj<LackRes> {
    /// <summary>
    /// Stored as an int in LackRes.iType and cast back in Init, so these numbers must match the
    /// data.
    /// </summary>
    public enum ELackType{
        ELT_RES=0,
        ELT_TALENT=1,
        ELT_BUILD=2,
        ELT_ITEM=3,
        ELT_GRADE=4,
        ELT_ARMY=5,
    };

    public UIAtlas AtlasRes;
    public UIAtlas AtlasItem;
    public UIAtlas AtlasSkill;

    /// <summary>
    /// Numbering starts at 1, so GRADE_CIVIL is 4.
    /// </summary>
    public enum GradeType{
        GRADE_MASTER=1,
        GRADE_CLAN,
        GRADE_RANK,
        GRADE_CIVIL,
    };

    public UISprite Icon;
    public UILabel Count;
    public UILabel Caption;
    public GameObject ButtonBuy;

    /// <summary>
    /// Recomputed from all child widgets on each call, so it reflects the tile's contents only
    /// after Init has set them.
    /// </summary>
    public float Width {
        get {
            return NGUIMath.CalculateRelativeWidgetBounds(transform, transform).size.x;
        }
    }
    public float Height {
        get {
            return NGUIMath.CalculateRelativeWidgetBounds(transform, transform).size.y;
        }
    }

	// Use this for initialization
	void Start () {
        // Routes the buy button's click to OnButtonBuy on this object.
        GlobalMethod.RegistObjectMessage(ButtonBuy, gameObject, "OnButtonBuy", UIButtonMessage.Trigger.OnClick, true);
	}

    // Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Shows a message box, then destroys the tile's parent object rather than only the tile.
	/// </summary>
	private void OnButtonBuy()
	{
		MessageBox.Show(MessageBox.MB.OK,"尚未开放- -!", null, null, null, null, null, null);
		Destroy(transform.parent.gameObject);
	}

    public override void Init(LackRes data) {
        base.Init(data);

        // Other types leave the prefab's contents unchanged.
        switch ((ELackType)(data.iType)) {
            case ELackType.ELT_RES:
                // The id must be present in both CRes.dictIconName and GWord.dictResType, since
                // both are read by indexer.
                Icon.spriteName = CRes.dictIconName[data.iID];
                Count.text = data.iCount.ToString();
                Caption.text = "获取" + GWord.dictResType[data.iID];
                break;
            case ELackType.ELT_TALENT:
                // Talents have no icon; the centred count label carries the talent name instead.
                Icon.gameObject.SetActive(false);
                Count.text = "需要[" + Talent.GetNameByID(data.iID) + "]";
                Count.pivot = UIWidget.Pivot.Center;
                Caption.text = "激活";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing for a null sprite or for other types. onLoaded fires only after an atlas load,
    /// so it never fires for a resource id missing from CRes.dictIconName.
    /// </summary>
    public static void InitIcon(UISprite sp, ELackType type, int id, AssetBundleLoader.DelegateAtlas onLoaded = null) {
        if (sp) {
            switch (type) {
                case ELackType.ELT_RES:
                    if (CRes.dictIconName.ContainsKey(id)) {
                        AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", sp, (atlas, s) => {
                            // The sprite may be gone by the time the atlas arrives, so it is
                            // checked first.
                            if (s) {
                                s.spriteName = CRes.dictIconName[id];
                                s.MarkAsChanged();
                            }
                            if (onLoaded != null) {
                                onLoaded(atlas, s);
                            }
                        });
                    }
                    break;
                case ELackType.ELT_ITEM:
                    AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", sp, (atlas, s) => {
                        if (s) {
                            s.spriteName = Converter.Bytes2String(Item.GetBase(id).szIcon);
                            s.MarkAsChanged();
                        }
                        if (onLoaded != null) {
                            onLoaded(atlas, s);
                        }
                    });
                    break;
                default:
                    break;
            }
        }
    }
}
