/*
 * Shows the world-selection map. Start greys out and disables world buttons 0 to 9, then raises
 * isUpdate. The next Update enables and wires up each of worlds 0 to 6 that DuplicateData reports
 * open and whose entry grade the player meets. Clicking a world stores its ID in entryIDTemp and
 * opens the dungeon-scene window, whose Start reads it. GetTitle builds a world's name and
 * level-range label, and Destroy resets the shared statics.
 */
using UnityEngine;

public class DuplicateWorldMap : WndBase
{
    /// <summary>
    /// The world whose data the scene window shows, set by DuplicateScenario.SendMessageEntryScene.
    /// entryIDTemp holds the picked world before it is loaded.
    /// </summary>
    public static int entryWorldSceneID;
    public static int entryIDTemp;
    public UISlicedSprite spBlack;

    public static bool isUpdate = false;
    void Awake()
    {
        isUpdate = false;

        spBlack.cachedTransform.localScale = new Vector3(AutoScale.iManualWidth * 3, AutoScale.iManualHeight + 2, 1);
    }
    void Start() 
    {
        Debug.Log("enter duplicate");
        WorldMapInit();
        isUpdate = true;
    }

    void Update() 
    {
        if (isUpdate)
        {
            isUpdate = false;
            for (int i = 0; i < 7; i++)
            {
                if (DuplicateData.IsWorldSceneOpen(i))
                {
                    CMD_G_MasterData masterCmd = TownMain.GetMasterInfo();
                    G_WorldScene info;
                    info = new G_WorldScene();
                    ScriptInfo.GetWorldScene(i + 1, ref info);
                    // A world opens only when the player's grade reaches its table entry grade.
                    if (masterCmd.iGrade >= info.iEnterGroup)
                    {
                        WorldSceneButtonInit(i, true);
                    }
                }
            }
            TaskLocalMsg.CheckWordDuplicateCheckP();
        }
    }

    private void OnHideFinish(UITweener tween)
    {
        GameObject.Destroy(gameObject);
    }

    protected override void OnOpen()
    {
        OnOpenSound();
    }

    protected override void OnClose()
    {
        OnCloseSound();
        TweenPosition tweenPos = TweenPosition.Begin(gameObject, 0.5f, new Vector3(0, AutoScale.iManualHeight, 0));
        tweenPos.method = UITweener.Method.EaseIn;
        tweenPos.onFinished = OnHideFinish;
        Transform UI = transform.Find("UI");
        if (UI)
        {
            UIAnchor[] UIChildArray = UI.GetComponentsInChildren<UIAnchor>();
            foreach (UIAnchor anchor in UIChildArray)
            {
                anchor.enabled = false;
            }
        }
    }

    void WorldMapInit()
    {
        for (int i = 0; i < 10; i++)
        {
            WorldSceneButtonInit(i ,false);
        }
    }
    public void WorldSceneButtonInit(int ID,bool isFulfil)
    {
        // Each button is found by its path "WorldScene/" + ID.
        GameObject WorldScene = GameObject.Find("WorldScene/" + ID);
             
        if (isFulfil)
        {
            WorldScene.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
            GlobalMethod.RegistObjectMessage(WorldScene, gameObject, "ButtonEntryScenario", UIButtonMessage.Trigger.OnClick, true);
        }
        else
        {
            WorldScene.transform.FindChild("Background").GetComponent<UISprite>().color = Color.gray;
        }
        // The collider follows isFulfil, so worlds that are not unlocked receive no clicks.
        WorldScene.GetComponent<BoxCollider>().enabled = isFulfil;
    }
    private void ButtonEntryScenario(GameObject go)
    {
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
        // The world ID is parsed from the clicked object's name, so buttons must be named by
        // number.
        entryIDTemp = System.Convert.ToInt32(go.name);
        Debug.Log("进入世界场景：ID= " + entryIDTemp);
        DuplicateScenario.Create();
        DuplicateMessage.m_ReOpen = true;
        System.GC.Collect();
        DuplicateScenario.m_EntryID = 0;
    }

    public override void OnButtonExit(GameObject go) 
    {
        // A non-null caller also reopens the scene window, while a null one only closes.
        if (go != null)
        {
            base.OnButtonExit(go);
            DuplicateScenario.Create();
        }
        else
        {
            base.OnButtonExit(go);
        }
    }

    public static string GetTitle(int ID, int percent)
    {
        G_WorldScene info;
        info = new G_WorldScene();
        ScriptInfo.GetWorldScene(ID + 1, ref info);
        // The name comes from a fixed byte buffer with its trailing NUL bytes trimmed.
        string name = System.Text.Encoding.UTF8.GetString(info.cSceneName).TrimEnd('\0');
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }

        string level;

        // The upper bound is the next world's entry grade, or 50 if that is not positive. World 6
        // and above use 99. For example, entry grades 20 and 30 give "20-30级".
        if (ID < 6)
        {
            G_WorldScene scene = new G_WorldScene();
            ScriptInfo.GetWorldScene(ID + 2, ref scene);
            if (scene.iEnterGroup <= 0) { scene.iEnterGroup = 50;}
            level = info.iEnterGroup + "-" + scene.iEnterGroup + "级";
        }
        else
        {
            level = info.iEnterGroup + "-" + 99 + "级";
        }
        // A negative percent leaves out the percentage part.
        if (percent < 0)
        {
            return name + " " + level;
        }
        else
        {
            return name + " " + level + " " + percent + "%";
        }
    }
    public static void Destroy()
    {
        entryIDTemp = 0;
        entryWorldSceneID = 0;
        isUpdate = false;
        DuplicateData.mTownOpen = true;
    }
}
