/*
 * Read-only member info card. Create adds the prefab under a parent and fills it through Init,
 * which sets the name label, loads the occupation's head atlas, applies the heraldry effect and
 * formats the grade and power labels.
 */
using UnityEngine;

public class TeamUserInfo : MonoBehaviour 
{
    public UILabel mLabelName;
    public UISprite mSpriteHead;
    public UISprite mSpriteEffect;
    public UILabel mLabelGrade;
    public UILabel mLabelPowerValue;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

    public void Init(string name, int occupation, int grade, int powerValue)
    {
        mLabelName.text = name;

        // With occupation 0 neither the head atlas nor the heraldry effect is set, but the text
        // labels are still filled.
        if (occupation != 0)
        {
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + occupation + "/ma" + occupation,
                mSpriteHead, delegate(UIAtlas atlas, UISprite sp)
                {
                    sp.MakePixelPerfect();
                });

            ViewPlayerBaseInfo.SetHeraldryEffectType(mSpriteEffect, occupation);
        }

        mLabelGrade.text = "[692A00]" + grade.ToString() + "[-]";
        mLabelPowerValue.text = "[692A00]战斗力：[-][0E7300]" + powerValue + "[-]";
    }

    public static void Create(GameObject parent, string name, int occupation, int grade, int powerValue)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/TeamDuplicate/TeamUserInfo", null,
            (GameObject go) =>
            {
                TeamUserInfo comp = go.GetComponent<TeamUserInfo>();
                // Init runs only inside the load callback, so the labels are empty until the
                // prefab has been added.
                comp.Init(name, occupation, grade, powerValue);
            });
    }
}
