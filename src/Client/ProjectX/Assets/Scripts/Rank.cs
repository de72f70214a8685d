/*
 * A rank entry: Init stores the rank record and writes its trimmed name into the first child
 * UILabel. Once the icon atlas loads, it sets the first child UISprite to a fixed sprite name.
 */
using UnityEngine;

public class Rank : Obj<G_RankStatus> 
{
    private static AssetBundleLoader.DelegateAtlas zs = null;

    #region MonoBehavior
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion

    public override void Init(G_RankStatus data)
    {
        base.Init(data);

        base.GetComponentInChildren<UILabel>().text = Converter.RealTrim(ref data.strName);
        UISprite sp = base.GetComponentInChildren<UISprite>();
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", sp, (atlas, s) =>
        {
            s.spriteName = "icon_junxian";
        });
     }
    }
