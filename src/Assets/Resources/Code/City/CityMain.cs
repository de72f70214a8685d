/*
 * Drives the city scene. Once login is flagged through SetLoginState, Update starts the InitCity
 * coroutine, which rebuilds buildings, NPCs, panels and activity visuals over several frames.
 * Static flags record login, city init and whether the scene is loaded; OnDestroy resets the scene
 * flags and a logout clears them along with cached game data. The same component also loops cloud
 * tweens across the screen and polls fireworks once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CityMain : MonoBehaviour
{

    /// <summary>
    /// Cloud tweens; Start hands each to OnClondFinished, which replaces it with a new randomised
    /// tween that calls back into the same method when it ends.
    /// </summary>
    public TweenPosition[] m_clondList = new TweenPosition[2];

    static bool m_bLoginFinished = false;

    static CityMain m_hinstance = null;
    static bool m_bCityInit = false;

    public static bool m_bInMainScence = false;

    float m_fLastTime = 0f;
    float m_fDuration = 0f;

    static float m_testTime = 0.0f;
    void Start()
    {
        m_hinstance = this;
        m_bInMainScence = true;

        // Cleared on each scene start so Update runs InitCity again for this scene even if an
        // earlier scene had completed it.
        m_bCityInit = false;

        m_fLastTime = Time.time;
        foreach (TweenPosition tween in m_clondList)
        {
            OnClondFinished(tween);
        }

		InvokeRepeating("OnFireWorks", 0f, 1f);
    }

    void Awake()
    {
    }

    void Update()
    {
        // InitCity sets m_bCityInit in its first step, so the coroutine starts once per scene and
        // login rather than every frame.
        if (!m_bCityInit && m_bLoginFinished)
        {
            StartCoroutine(InitCity());
        }
    }

	public static void CheckClanMember()
	{
		if (ClanData.MyData == null)
		{
			return;
		}

		// When the clan data holds no member map, a member-list request is sent to the server.
		XMap<long, System.ValueType> mapMember = ClanData.MyData[(int)ClanData.MEMBER] as XMap<long, System.ValueType>;
		if (mapMember ==  null)
		{
			ClanEventSender.Sender.SendClanListMember();
		}
	}

    /// <summary>
    /// Spawns only the NPCs whose function MainUI reports as open, checked one by one for the four
    /// names.
    /// </summary>
    public static void InitNPC()
    {
        if (MainUI.GetFunc(MainUI.FUNC.Sage))
        {
            NPCRole.Born("Sage");
        }
        if (MainUI.GetFunc(MainUI.FUNC.Saintess))
        {
            NPCRole.Born("Saintess");
        }
        if (MainUI.GetFunc(MainUI.FUNC.ProfiteerModel))
        {
            NPCRole.Born("ProfiteerModel");
        } 
        if (MainUI.GetFunc(MainUI.FUNC.Blacksmith))
        {
            NPCRole.Born("Blacksmith");
        }
    }

    void OnDestroy()
    {
        m_bCityInit = false;
        m_bInMainScence = false;
		m_hinstance = null;
        // Building data stays in BuildingManager; only each building's model reference is cleared
        // with the scene.
        foreach (BuildingDataInfo bInfo in BuildingManager.buildingDataList.Values)
        {
            bInfo.buildingModel = null;
        }

        Treasure.CrearObject();

        WorkerMain.m_bRedBag = false;
    }

    /// <summary>
    /// Each yield return 1 waits one frame, spreading setup over several frames; the flag is set
    /// first so Update does not start a second run while this one is waiting.
    /// </summary>
    IEnumerator InitCity()
    {
        if (!m_bCityInit)
        {
            m_bCityInit = true;
            MasterData.Status = MasterData.MasterStatus.STAT_TOWN;  // 从战斗回城

            BuildingDataInfo.UpdateAllBuildingSkin(); 
            foreach (BuildingDataInfo bInfo in BuildingManager.buildingDataList.Values)
            {
                bInfo.UpdateBuilding();
            }

            yield return 1;

            SetCivilGrade(BuildingDataInfo.iCiviliGrade);

            InitNPC();
            yield return 1;

            Treasure.UpdateTreasure();

            SpotSettingPanel.CheckStatus();

			CheckClanMember();

            yield return 1;
            
			TowerMainPanel.ReCreate();

            WndWorldBossBattle.ReCreate();
            WndBossReward.ReShow();

            ReOpenWnd();
            yield return 1;

            TowerNetMsg.ShowMsg();



            yield return 1;

            FamilyReunionDinner.UpdateDinner();


            yield return 1;
            // The city light is created only while a city-light activity record exists.
            ActivitiesData cityLight = ActivitiesData.GetFirstDataByType((int)ENUM_ActiveType.ACTIVE_CITY_LIGHT);
            if (cityLight != null)
            {
                CityDayAndLight.Create();
            }
            yield return 1;
            ActivitiesData newYearData = ActivitiesData.GetFirstDataByType((int)ENUM_ActiveType.ACTIVE_YUANXIAO);
            // Unlike the light, the activity face is both shown and removed from here, depending
            // on whether an ACTIVE_YUANXIAO activity record exists.
            bool bCityActivity = newYearData == null ? false : true;
            CityActivityFace.SetFace(bCityActivity);

			yield return 1;

			ActivitiesData timeCountDown = ActivitiesData.GetFirstDataByType((int)ENUM_ActiveType.ACTIVE_TIME_COUNTDOWN);
			if (timeCountDown != null)
			{
				// The countdown is created only while that activity is open, and is given the
				// activity's status time.
				if (timeCountDown.GetOpenStatus() == ActivityStatusControl.E_Status.eOpen)
				{
					TimeCountDown.Create((int)timeCountDown.GetStatusTime());
				}
			}

			TaskListPanel.CheckTask();
        }
    }


    /// <summary>
    /// True lets Update start city init. False also resets the init and guide flags, closes the
    /// current window and clears the cached data of the listed systems, so the next login starts
    /// from empty state.
    /// </summary>
    public static void SetLoginState(bool bLogin)
    {
        m_bLoginFinished = bLogin;

        if (!m_bLoginFinished)
        {
            m_bCityInit = false;
            EnterGame.bGuideInit = false;

            MasterWnd.CloseCurWnd();
            
            TASKS.ClearData();
            TownMain.ResetMasterInfo();
            PetMain.ClearPetData();
            ActivitiesData.Clear();
            VIPData.SetTimeOver();
			BuildingModel.ClearAllState();
            BuildingManager.ClearAllData();
            Treasure.ClearTreasureData();
            WorkerMain.ClearWorkerData();
            EventNetMsg.ClearEventData();
            GuidePrompt.RemoveAll();
			ResourceRegionData.ClearAllSpots();
			ResourceSpotData.SetActivityClose(-1);
            TowerAreaData.Clear();
        }
    }

    public static void SetCivilGrade(int iCivilGrade)
    {
        // Needs a live city instance; the pending-upgrade flag is cleared before the effect so a
        // later call does not replay it until it is set again.
        if (m_hinstance && BuildingDataInfo.m_bCivilUpgrade)
        {
            BuildingDataInfo.m_bCivilUpgrade = false;
            FxCivilUpgrade.SummonFx();
        }
    }

    public static bool HasLogined()
    {
        return m_bLoginFinished;
    }

    public static bool InMainScence()
    {
        return m_bInMainScence;
    }

    public static CityMain Instance
    {
        get
        {
            return m_hinstance;
        }
    }



    /// <summary>
    /// Replaces the finished tween with a new one on the same object, so each cloud crosses again
    /// at a random height and speed. The delay staggers clouds: if less than half of the previous
    /// duration has passed since the last restart, the new cloud waits out the rest of that half.
    /// In Start, the first cloud gets no delay and, if its duration is 200, the second waits 200 /
    /// 2 - 0 = 100.
    /// </summary>
    public void OnClondFinished(UITweener tween)
    {
        Destroy(tween);

        TweenPosition newTween = tween.gameObject.AddComponent<TweenPosition>();

        float f = Time.time - m_fLastTime;

        if (f > m_fDuration / 2f)
        {
            f = 0;
        }
        else
        {
            f = m_fDuration / 2f - f;
        }

        newTween.delay = f;

        // Range with int arguments returns an int from 150 to 299, so durations are whole seconds;
        // the height uses the float overload.
        newTween.duration = UnityEngine.Random.Range(150, 300);
        float height = UnityEngine.Random.Range(-340, 340f);
        newTween.from = new Vector3(-1000f, height, -45f);
        newTween.to = new Vector3(880f, height, -45f);
        newTween.onFinished = OnClondFinished;
        newTween.gameObject.transform.localPosition = newTween.from;

        m_fLastTime = Time.time;
        m_fDuration = newTween.duration;
    }

    public static bool IsCityInit()
    {
        return m_bCityInit;
    }

    /// <summary>
    /// Unboxes the building ID and sends a production speed-up only while that building is
    /// producing; otherwise a toast is shown.
    /// </summary>
    void SendProductSpeedEx(System.Object param)
    {
        int iBuilding = (int)param;
        BuildingDataInfo bInfo = BuildingManager.GetBuildingData(iBuilding);
        if (bInfo != null)
        {
            if (bInfo.mainState == BuildingMainState.eProducting)
            {
                BuildingManager.SendProductSpeedMsg(iBuilding);
            }
            else
            {
                Toast.Show("该建筑无需加速");
            }
        }
        else
        {
            Toast.Show("[ff0000]严重错误[-]");
        }
    }

    /// <summary>
    /// Same checks as SendProductSpeedEx, for a building that is upgrading.
    /// </summary>
    void SendUpgradeSpeedEx(System.Object param)
    {
        int iBuilding = (int)param;
        BuildingDataInfo bInfo = BuildingManager.GetBuildingData(iBuilding);
        if (bInfo != null)
        {
            if (bInfo.mainState == BuildingMainState.eUpGrading)
            {
                BuildingManager.SendUpgradeSpeedMsg(iBuilding);
            }
            else
            {
                Toast.Show("该建筑无需加速");
            }
        }
        else
        {
            Toast.Show("[ff0000]严重错误[-]");
        }
    }

	void OnFireWorks()
	{
		FxCivilUpgrade.CheckFireWorkList();
	}

    /// <summary>
    /// Reopens the window the battle asked for by name, then clears that name so a later return
    /// does not reopen it.
    /// </summary>
    void ReOpenWnd()
    {
        switch (BattleMain.GetReOpenWndName())
        {
            case "WndSCPvPSeat":
                WndSCPvPSeat.Create();
                break;
            case "WndSCPvPFinalEight":
                // Uses the last activity's data while its bLastActivity flag is set, else the
                // player's own data.
                WndSCPvPFinalEight.Create(ServerClanPvPData.LastData.bLastActivity?ServerClanPvPData.LastData:ServerClanPvPData.myData);
                break;
            default:break;

        }
        BattleMain.SetReOpenWndName(string.Empty);
    }
 
}
