/*
 * Sets up one stage marker on the dungeon map and handles clicks on it. EnemyCreate is the entry
 * point: it stores the stage ID, difficulty and state, then hides the marker or wires a
 * press-scale effect, a button sprite chosen from the scene data, star and light prefabs, and an
 * entry animation. The m_scene property rebuilds scene data from the shared world ID and this
 * stage's ID on every read. A click records the selection on DuplicateScenario, moves the light
 * here and opens the enemy info window after a short delay, with WndEnemyInfo.bExit blocking
 * further clicks meanwhile.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour
{
    //属性
    public EnemyState  m_EnemyState;       //敌人状态
    /// <summary>
    /// Zero-based stage index; m_scene adds one before the table lookup, and it also indexes
    /// DuplicateScenario.mSceneInfoEx and names the sibling searched by EnemyClick.
    /// </summary>
    public int         m_sceneID;              //关卡ID
    public int         m_difficulty;           //副本难度
    public bool        mIsTask;            //判断任务中的敌人
    public GameObject  m_ButtonIcon;           //按钮
    public BoxCollider m_Collider;             //碰撞器

    private GameObject  starInfo;          //星星信息
    /// <summary>
    /// Filled by EnemyCreate only when isTask is true; TaskStateUpdate changes mIsTask but leaves
    /// this data as it was.
    /// </summary>
    public TaskDuplicate mTaskEnemy;   //任务关卡数据

    /// <summary>
    /// Cached by EnemyCreate; until then FuncStart, FuncEnd and TaskStateUpdate only skip their
    /// sprite work.
    /// </summary>
    private UISprite sp;               //按钮图片

    //对应关卡信息
    public G_FightingScene m_scene {
        get {
            // A fresh lookup runs on every read, with both IDs shifted to one-based: world 0 and
            // stage 4 query scene 1, 5 at the stored difficulty.
            G_FightingScene sceneInfo = new G_FightingScene();
            ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, m_sceneID + 1, m_difficulty, ref sceneInfo);
            return sceneInfo;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    //按下时切换为按下图片
    private void FuncStart()
    {
        if (sp != null)
        {
            // Swaps the last character for "2", so a name ending in "_1" becomes "_2"; the name
            // must end in a one-character suffix, and an empty name makes Remove throw.
            sp.spriteName = sp.spriteName.Remove(sp.spriteName.Length - 1) + 2;
        }
    }

    //松开时恢复为普通图片
    private void FuncEnd()
    {
        if (sp != null)
        {
            // Swaps the last character back to "1", undoing FuncStart.
            sp.spriteName = sp.spriteName.Remove(sp.spriteName.Length - 1) + 1;
        }
    }

    //创建敌人
    public void EnemyCreate(GameObject go, int ID, int difficulty, EnemyState state, bool isTask = false, bool isSelect = false, int taskTotalTimes = 0, int taskCurrentTimes = 0)
    {
        // The fields are stored before the switch, so even an invisible stage keeps its ID and
        // state.
        m_EnemyState = state;
        m_sceneID = ID;
        m_difficulty = difficulty;
        mIsTask = isTask;

        ImageButton imageButton = m_ButtonIcon.GetComponentInChildren<ImageButton>();
        // Cached for the press callbacks and TaskStateUpdate.
        sp = m_ButtonIcon.GetComponentInChildren<UISprite>();

        switch (state)
        {
            case EnemyState.INVISIBLE:
                //敌人不可见，碰撞器关闭
                m_Collider.enabled = false;
                // The whole marker is deactivated, so no stars, light or click handler are set up
                // for it.
                this.gameObject.SetActive(false);
                break;
            case EnemyState.VISIBLE:
            case EnemyState.VISIBLE_CAN_FIGHTING:
            case EnemyState.VISIBLE_AND_FOUGHT:

                //按钮按下缩放效果
                Transform iconTrans = this.transform.FindChild("Button - Icon");
                // An existing scale component is reused, so calling EnemyCreate again does not
                // stack a second one.
                UIButtonScaleEx buttonScale = iconTrans.gameObject.GetComponent<UIButtonScaleEx>();
                if (buttonScale == null)
                {
                    buttonScale = iconTrans.gameObject.AddComponent<UIButtonScaleEx>();
                }
                buttonScale.hover = Vector3.one;
                buttonScale.pressed = new Vector3(1.1f, 1.1f, 1);
                buttonScale.duration = 0.2f;
                buttonScale.tweenTarget = this.transform.FindChild("Button - Icon");
                // FuncStart and FuncEnd are private, so the scale component can only reach them
                // through these method names on this GameObject.
                buttonScale.funcGo = this.gameObject;
                buttonScale.funcStart = "FuncStart";
                buttonScale.funcEnd = "FuncEnd";

                //敌人可见，让碰撞器开启
                m_Collider.enabled = true;

                // A scene with one difficulty gets the normal sprite and a three-star display from
                // mSceneInfoEx entry 0; otherwise entries 0 and 1 feed a five-star display. Stars
                // appear only for stages already fought.
                if (m_scene.iDifficultyNum == 1)
                {
                    imageButton.spriteName0 = "win_putong_1";
                    imageButton.spriteName1 = "win_putong_1";
                    if (state == EnemyState.VISIBLE_AND_FOUGHT)
                    {
                        StarCreate(DuplicateScenario.mSceneInfoEx[ID][0].sceneInfo.iSceneStar, 0, 3);
                    }
                }
                else
                {
                    imageButton.spriteName0 = "win_jingying_1";
                    imageButton.spriteName1 = "win_jingying_1";
                    if (state == EnemyState.VISIBLE_AND_FOUGHT)
                    {
                        StarCreate(DuplicateScenario.mSceneInfoEx[ID][0].sceneInfo.iSceneStar, DuplicateScenario.mSceneInfoEx[ID][1].sceneInfo.iSceneStar, 5);
                    }
                }
                // Routes clicks on the icon to EnemyClick on this object.
                GlobalMethod.RegistObjectMessage(m_ButtonIcon, this.gameObject, "EnemyClick", UIButtonMessage.Trigger.OnClick, true);
                sp.spriteName = imageButton.spriteName0;
                sp.MakePixelPerfect();

                // A selected stage gets a light that stays; an unselected fightable stage gets
                // light type 2, removed after 3 seconds.
                if (isSelect)
                {
                    AddLight();
                }
                else if (state == EnemyState.VISIBLE_CAN_FIGHTING)
                {
                    AddLight(2, true, 3);
                }

                // This block runs after the difficulty sprite is set, so the task sprite replaces
                // it.
                if (isTask)
                {
                    mTaskEnemy.sceneID = ID;
                    mTaskEnemy.difficulty = difficulty;
                    mTaskEnemy.totalTimes = taskTotalTimes;
                    mTaskEnemy.currentTimes = taskCurrentTimes;
                    imageButton.spriteName0 = "win_renwu_1";
                    imageButton.spriteName1 = "win_renwu_1";
                    sp.spriteName = imageButton.spriteName0;
                    sp.MakePixelPerfect();
                }

                // BuildIn reads spriteName0 as set just above, so the drop animation ends on the
                // task or difficulty sprite.
                if (!isSelect && state == EnemyState.VISIBLE_CAN_FIGHTING)
                {
                    BuildIn();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Star values count half stars: starNormalValue fills slots 0 to 2 with up to 6 halves,
    /// starHardValue fills slots 3 and 4 with up to 4. Any maxStar other than 3 or 5 makes no
    /// display.
    /// </summary>
    public void StarCreate(int starNormalValue,int starHardValue, int maxStar)
    {
        if (maxStar != 5 && maxStar != 3)
        {
            return;
        }
        if (starNormalValue > 6)
        {
            starNormalValue = 6;
        }
        if (starHardValue > 4)
        {
            starHardValue = 4;
        }


        // Only one star display exists per marker; the previous one is destroyed before the new
        // one loads.
        if (starInfo != null)
        {
            GameObject.Destroy(starInfo);
        }

        // The prefab loads through a callback, so starInfo is set only when it arrives, and the
        // clamped values are captured by the lambda.
        AssetBundleLoader.AddChild(this.transform.FindChild("Button - Icon").gameObject, "DynamicPrefabs/Duplicate/Star/Star" + maxStar, null, (go) =>
        {
            starInfo = go;
            starInfo.name = "Star";
            starInfo.transform.localPosition = new Vector3(0, 11, 0);


            // Hides every slot past the full stars; an odd value puts a half star at the first
            // hidden slot. Value 3: slots 1 and 2 are hidden and slot 1 gets a half star, showing
            // 1.5 stars.
            for (int i = starNormalValue / 2; i < 3; i++)
            {
                Transform star = starInfo.transform.FindChild(i.ToString());
                star.gameObject.SetActive(false);

                if (i == starNormalValue / 2 && starNormalValue % 2 == 1)
                {
                    AssetBundleLoader.AddChild(starInfo, "DynamicPrefabs/Duplicate/Star/StarHalf", null, (starHalf) =>
                    {

                        starHalf.transform.localPosition = star.localPosition;
                        starHalf.GetComponent<UISprite>().MakePixelPerfect();
                    });
                }
            }

            // The three-star prefab has no slots 3 and 4, so it stops here.
            if (maxStar <= 3)
            {
                return;
            }

            // Same rule on slots 3 and 4: hard value 1 hides both and puts a half star on slot 3.
            for (int i = 3 + starHardValue / 2; i < 5; i++)
            {
                Transform star = starInfo.transform.FindChild(i.ToString());
                star.gameObject.SetActive(false);

                if (i == 3 + starHardValue / 2 && starHardValue % 2 == 1)
                {
                    AssetBundleLoader.AddChild(starInfo, "DynamicPrefabs/Duplicate/Star/StarHalf", null, (starHalf) =>
                    {

                        starHalf.transform.localPosition = star.localPosition;
                        starHalf.GetComponent<UISprite>().MakePixelPerfect();
                    });
                }
            }
        });

    }

    //敌人点击
    public void EnemyClick(GameObject go)
    {
        Debug.LogError(EnterGame.bGuideInit + "...." + MasterWnd.Creating + "..." + PopupWnd.queuedWnds());
        // Clicks are ignored while a window is being created or before the guide has initialised.
        if (MasterWnd.Creating || !EnterGame.bGuideInit)
            return;

        Debug.LogError(MasterWnd.Wnd + "..." + WndEnemyInfo.bExit);
        if (MasterWnd.Wnd != null || WndEnemyInfo.bExit)       //已有敌人详情窗口，不再对smallWindow操作
            return;

        //删除之前的Light
        Transform sparksTrans = this.transform.parent.FindChild(DuplicateScenario.sceneSelectID + "/Light");
        if (sparksTrans != null)
        {
            GameObject.Destroy(sparksTrans.gameObject);
        }

        //播放关卡移动音效
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
        DuplicateScenario.sceneSelectID = m_sceneID;
        //添加Light
        AddLight(1, false, 0);
        //暂停光效
        GuideArrow.Pause();

        // Set here and never cleared in this class, so later clicks return early until other code
        // resets it.
        WndEnemyInfo.bExit = true;

        // The delay of 0.21 seconds runs just past the 0.2-second press-scale tween set in
        // EnemyCreate.
        StartCoroutine(WaitToOpen(0.21f));
    }

    IEnumerator WaitToOpen(float waitTime)
    {
        yield return new WaitForSeconds (waitTime);

        MasterWnd.Create("Duplicate/WndEnemyInfo", null, (go) =>
        {
            // The info window is parented under DuplicateScenario and its z is set to -133,
            // keeping its local x and y.
            go.transform.parent = WndBase.GetInstance<DuplicateScenario>().transform;

            Vector3 pos = go.transform.localPosition;
            pos.z = -133;
            go.transform.localPosition = pos;
        });
    }

    /// <summary>
    /// 给敌人添加光环
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isDestroy"></param>
    /// <param name="delayTime"></param>
    private void AddLight(int type = 1, bool isDestroy = false, float delayTime = 0)
    {
        //敌人添加光环
        AssetBundleLoader.AddChild(this.gameObject, "DynamicPrefabs/Duplicate/Light" + type, null, (light) =>
        {
            // EnemyClick finds this object by the name "Light" to remove it when another stage is
            // chosen.
            light.name = "Light";
            light.transform.localPosition = new Vector3(light.transform.localPosition.x, light.transform.localPosition.y, -1);
            if (isDestroy)
            {
                // Only temporary lights get a timed destroy; the delay starts once the prefab has
                // loaded.
                StartCoroutine(WaitToDestroy(delayTime, light));
            }
        });
    }

    /// <summary>
    /// 等待指定时间，销毁GameObject
    /// </summary>
    /// <param name="waitTime"></param>
    /// <param name="go"></param>
    /// <returns></returns>
    IEnumerator WaitToDestroy(float waitTime, GameObject go)
    {
        yield return new WaitForSeconds(waitTime);
        GameObject.Destroy(go);
    }

    //任务状态更新
    public void TaskStateUpdate(bool isTask)
    {
        // The flag is stored even before EnemyCreate has run; the sprite is only updated once sp
        // is cached.
        mIsTask = isTask;
        if (sp == null)
        {
            return;
        }
        ImageButton imageButton = m_ButtonIcon.GetComponentInChildren<ImageButton>();

        // Uses the same rule as EnemyCreate: the task sprite wins, otherwise the scene's
        // difficulty count picks the sprite.
        if (mIsTask)
        {
            imageButton.spriteName0 = "win_renwu_1";
            imageButton.spriteName1 = "win_renwu_1";
        }
        else
        {
            if (m_scene.iDifficultyNum == 1)
            {
                imageButton.spriteName0 = "win_putong_1";
                imageButton.spriteName1 = "win_putong_1";
            }
            else
            {
                imageButton.spriteName0 = "win_jingying_1";
                imageButton.spriteName1 = "win_jingying_1";
            }
        }
        sp.spriteName = imageButton.spriteName0;
        sp.MakePixelPerfect();
    }

    /// <summary>
    /// 关卡入场
    /// </summary>
    public void BuildIn()
    {
        ImageButton imageButton = m_ButtonIcon.GetComponentInChildren<ImageButton>();
        // The current sprite name is kept so the first tween's callback can restore it after the
        // temporary entry sprite.
        string spName = imageButton.spriteName0;
        imageButton.spriteName0 = "win_renwu_3";
        imageButton.spriteName1 = "win_renwu_3";

        Transform tf = imageButton.transform;
        Vector3 startPoint = tf.localPosition;
        Vector3 originPos = tf.position;
        // Lifts the icon to world y 1.1 and tweens its local position back to where it was.
        tf.position = new Vector3(originPos.x, 1.1f, originPos.z);

        TweenPosition twPosition = TweenPosition.Begin(imageButton.gameObject, 0.25f, startPoint);
        twPosition.method = UITweener.Method.EaseIn;
        // After the 0.25-second drop, three 0.25-second scale tweens run in turn: squash to 1.1 by
        // 0.9, stretch to 1.0 by 1.1, then back to 1. The animation takes one second in all.
        twPosition.onFinished = delegate(UITweener tween)
        {
            imageButton.spriteName0 = spName;
            imageButton.spriteName1 = spName;
            TweenScale twScale1 = TweenScale.Begin(tween.gameObject, 0.25f, new Vector3(1.1f, 0.9f, 1));
            twScale1.method = UITweener.Method.EaseOut;
            twScale1.onFinished = delegate(UITweener tween1)
            {
                TweenScale twScale2 = TweenScale.Begin(tween1.gameObject, 0.25f, new Vector3(1.0f, 1.1f, 1));
                twScale2.method = UITweener.Method.EaseOut;
                twScale2.onFinished = delegate(UITweener tween2)
                {
                    TweenScale twScale3 = TweenScale.Begin(tween2.gameObject, 0.25f, Vector3.one);
                    twScale3.method = UITweener.Method.EaseOut;
                };
            };
        };
    }
}
