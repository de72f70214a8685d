/*
 * Shows one army entry. Init loads the avatar atlas named from the army's trimmed resource string
 * into the icon sprite, and puts the trimmed army name in the label.
 */
using UnityEngine;

public class BarracksArmyItem : MonoBehaviour {
    public UISprite m_spIcon;
    public UILabel m_lbName;

    private static AssetBundleLoader.DelegateAtlas wz;

    public static BarracksArmyItem Create(GameObject parent, G_Army armyBase)
    {
        return null;
    }

    public void Init(G_Army armyBase)
    {
        string strRes = Converter.RealTrim(armyBase.cResource);
        // The sprite is set to its native pixel size only inside the callback, once the atlas has
        // been delivered.
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/" + "tx_" + strRes, m_spIcon, (atlas, sp) =>
                                    {
                                        sp.MakePixelPerfect();
                                    });

        m_lbName.text = Converter.RealTrim(armyBase.cArmyName);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
