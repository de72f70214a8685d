/*
 * Shows a resource name, with a count when there is one. Ready accepts either a CRes object or a
 * G_Resource struct; both paths end in Init(id, Value), which sets the label and fits the
 * background around the tooltip's contents.
 */
using UnityEngine;

public class ResourceTip : ToolTip<CRes, G_Resource>
{
    public UILabel lbValue;
    public UISlicedSprite spBg;

    void Ready(object param)
    {
        CRes res = param as CRes;
        if (res != null)
        {
            Init(res);
        }
        else
        {
            G_Resource data = (G_Resource)param;
            Init(data.iID, data.iCount);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void Init(CRes obj)
    {
        base.Init(obj);
        Init(mObj.Data.iID, mObj.Data.iCount);
    }

    public void Init(int id, int Value)
    {
        // The background is hidden while the bounds of this transform are measured, so its own old
        // size is not counted.
        spBg.gameObject.SetActive(false);

        // The count is shown only when it is positive. Otherwise only the resource name appears;
        // with a value of 5 the label reads "5 name".
        if (Value > 0)
            lbValue.text = Value + " " + GWord.dictResType[id];
        else
            lbValue.text = GWord.dictResType[id];

        Bounds bd = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
        // The border sizes are added twice as padding, e.g. content 100 wide with border.x 8 gives
        // a width of 116.
        spBg.transform.localScale = new Vector3(bd.size.x + spBg.border.x * 2, bd.size.y + spBg.border.y * 2, 1);

        spBg.gameObject.SetActive(true);
    }

    public static void Show(GameObject parent, CRes res, AssetBundleLoader.DelegateAdded onCreated = null)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIToolTip/ResTip", res, onCreated);
    }

    public static void Show(GameObject parent, int id, int Value, AssetBundleLoader.DelegateAdded onCreated = null)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIToolTip/ResTip", new G_Resource() { iID = id, iCount = Value }, onCreated);
    }
}
