/*
 * Pre-battle preparation window for the seat contest, drawing everything from
 * ServerClanPvPData.myData.battleReadyInfo. InitInterface fills each battle clan row with three
 * users and shows the cost and availability of the next power grade. It also lists the current
 * grade's attributes and sets the XP bar. The upgrade button sends an inspire request only when
 * resources suffice, and it sets bChange so that OnDestroy asks for fresh user data. PlayAnimation
 * plays the success effect and locks the button for the 1.25-second effect.
 */
using UnityEngine;

public class WndSCPvPBattleReady : BaseWnd
{
    public static WndSCPvPBattleReady mInstance = null;

	public GameObject buttonExit;
    public SCPowerGradeIcon gradeIcon;
    public UILabel labelGrade;
    public UILabel labelInfo;
    public IconValue[] iconCosts;
    public GameObject buttonPowerUpgrade;
    public UISlider progressBar;
    public SCPvPBattleClan[] battleClan;
    /// <summary>
    /// Set after any upgrade request. On close, OnDestroy uses it to send SendUpdateUserData once.
    /// </summary>
    public bool bChange = false;

	void Start ()
	{
        mInstance = this;

        GlobalMethod.RegistObjectMessage(buttonPowerUpgrade, gameObject, "ButtonPowerUpgrade");
		GlobalMethod.RegistObjectMessage(buttonExit, gameObject, "ButtonExit");
	}

	void Update ()
	{
		
	}

    void OnDestroy()
    {
        mInstance = null;
        if(bChange)
        {
            ServerClanPvPMessage.SendUpdateUserData();
        }
    }

    protected override void InitDisplay(object obj)
    {
        InitInterface();
    }

    void InitInterface()
    {
        for (int i = 0; i < battleClan.Length; ++i)
        {
            UserReadyInfo[] userReadyInfo = new UserReadyInfo[3];
            for (int j = 0; j < 3; ++j )
            {
                // FightNumber is a flat array holding three users per clan; for example, clan 1's
                // users sit at indices 3, 4 and 5.
                userReadyInfo[j] = readyInfo.FightNumber[i * 3 + j];
                Debug.LogError(userReadyInfo[j].iGameServerID + ".." + userReadyInfo[j].cUserName + "..i = " + i +",j=" + j);
            }

            battleClan[i].UpdateDisplay(userReadyInfo);
        }

        G_CSFightInspire inspire = new G_CSFightInspire();
        // The next grade is looked up with ID 1. A result of 0 or less means no further grade
        // exists, so the upgrade button's collider is turned off.
        if (SCPvPStruct.GetCSFightInspire(1, readyInfo.iPersonPowerGrade + 1, ref inspire) <= 0)
        {
            GlobalMethod.SetColliderEnable(buttonPowerUpgrade, false);
        }
        else
        {
            SCPvPStruct.GetCSFightInspire(1, readyInfo.iPersonPowerGrade + 1, ref inspire);
            GlobalMethod.SetColliderEnable(buttonPowerUpgrade, true);
        }
        GlobalMethod.CostRewardToIconValue(inspire.iCostID, iconCosts, string.Empty);

        gradeIcon.InitDisplay(readyInfo.iPersonPowerGrade);
        labelGrade.text = readyInfo.iPersonPowerGrade.ToString();

        if (readyInfo.iPersonPowerGrade <= 0)
            labelInfo.text = "需要升级到1级";
        else
        {
            SCPvPStruct.GetCSFightInspire(readyInfo.iPersonPowerId, readyInfo.iPersonPowerGrade, ref inspire);
            labelInfo.text = string.Empty;
            // Up to four attributes are shown, and a line break follows entries 1 and 3 whether or
            // not they are set. So a grade with attributes only in slots 0 and 2 shows one per
            // line.
            for(int i = 0; i < 4; ++i)
            {
                if(inspire.iPowerID[i] > 0)
                {
                    Debug.LogError(inspire.iPowerID[i]);
                    labelInfo.text += GWord.dictAttrType[inspire.iPowerID[i]] + " + " + inspire.iNum[i] + "    ";
                }
                    
                if (i % 2 == 1)
                    labelInfo.text += "\n";
            }
        }


        // XP is read as a percentage: 40 gives a slider value of 0.4.
        progressBar.sliderValue = readyInfo.iPersonPowerXp / 100f;
    }

    public void UpdateDisplay(object obj)
    {
        InitInterface();
    }

    

    void ButtonPowerUpgrade(GameObject go)
    {
        G_CSFightInspire inspire = new G_CSFightInspire();
        SCPvPStruct.GetCSFightInspire(1, readyInfo.iPersonPowerGrade + 1, ref inspire);
        
        if(GlobalMethod.CalcLackResource(inspire.iCostID, true))
        {
            bChange = true;
            ServerClanPvPMessage.SendInspire(readyInfo.iPersonPowerId);
        }
    }

    void ButtonExit(GameObject go)
    {
        Destroy(gameObject);
    }

    CMD_G_CSReadyInfo readyInfo{ get { return ServerClanPvPData.myData.battleReadyInfo; } }

    public static void Create(GameObject parent)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ServerClanPvP/WndSCPvPBattleReady", null,
        delegate(GameObject go)
        {
            go.transform.localPosition = new Vector3(0, 0, 30);
            go.GetComponent<WndSCPvPBattleReady>().OnOpen();
        });
    }

    public void PlayAnimation()
    {
        Toast.SuccessPower();
        GlobalMethod.CreateEffectAnimation(gameObject, "DynamicPrefabs/UIEffects/ui_4018", "4018_", true, 1.25f, "_UniqueAnimation");
        GlobalMethod.SetColliderEnable(buttonPowerUpgrade, false, true);
        // Invoke by name turns the collider back on after the same 1.25 seconds given to the
        // effect.
        Invoke("ButtonAnimationEnd", 1.25f);
    }

    void ButtonAnimationEnd()
    {
        GlobalMethod.SetColliderEnable(buttonPowerUpgrade, true, true);
    }
}
