/*
 * Plays the opening story as numbered text steps, then hands over to a battle. After a one-second
 * delay it asks GuideStoryChapter for the 片头动画 script of mStep and types it into the label. Clicks
 * either finish the typing or advance. When the next step has no script,
 * DuplicateMessage.LoadBattle is called at most once. LateUpdate watches
 * DuplicateMessage.flagBattle and, once it is raised, loads the battle scene.
 */
using UnityEngine;
using System.Collections;

public class OpeningStory : MonoBehaviour
{
    /// <summary>
    /// The current step, starting at 1. Create may overwrite it before the delayed first step runs.
    /// </summary>
    public int mStep =1;
    /// <summary>
    /// The step that ButtonBattle jumps to before skipping.
    /// </summary>
    private int mStepMax = 33;
    public LabelStory mLabelStory;
    public  GameObject mButtonSkip;
    public GameObject mButtonBack;
    public GameObject mButtonBattle;
    public UISprite mSpriteCircle;      // 转动的圆圈提示
    public UISprite mSpriteHand;            // 小手指（指向右下角）
    private bool mIsStart = false;
    /// <summary>
    /// Set to true by Create once the prefab is instantiated; no code here clears it.
    /// </summary>
    public static bool mIsExit = false;

    void Start()
    {
        StartCoroutine(WaitToStart(1f));
    }

    void Update()
    {
        if (!mIsStart)
            return;

        if (mLabelStory.IsEnd())
        {
            mSpriteCircle.gameObject.SetActive(false);
            mSpriteHand.gameObject.SetActive(true);
        }
        else
        {
            mSpriteCircle.gameObject.SetActive(true);
            mSpriteHand.gameObject.SetActive(false);
        }

        // Turning by 360 × deltaTime degrees gives one full turn per second at any frame rate.
        mSpriteCircle.cachedTransform.Rotate(new Vector3(0, 0, 360 * Time.deltaTime));

    }
    //---------------------------------------------
    bool bClick = false;
    private void LateUpdate()
    {
        // The flag is cleared before the asynchronous add, so the loader prefab is added only once
        // per raise. Nothing happens while a screen capture is running.
        if (DuplicateMessage.flagBattle && !ScreenCapture.CaptureFlag)
        {
            DuplicateMessage.flagBattle = false;
            AssetBundleLoader.AddChild(null, "DynamicPrefabs/LoadBattle", null, delegate(GameObject go)
            {
                go.transform.localPosition = new Vector3(0, 0, -1.8f);
                // The loader object is kept across the scene change.
                DontDestroyOnLoad(go);
                BattleMain.m_BattleType = BattleMain.BattleType.Scene;  // 单机战斗
                BattleMain.m_bMultiplayerBattle = false;
                BattleMain.m_iSceneBg = 5;
                // 进入战斗场景
                if (Loading.NextLevelName != "Battle")
                {
                    Loading.LoadLevel("Battle");
                }
                else
                {
                    // When Loading already targets "Battle", the scene is loaded directly instead
                    // of going through Loading again.
                    Application.LoadLevel("Battle");
                }
            });
        }
    }
    #region Private Function
    /// <summary>
    /// 等待waitTime时间开始
    /// </summary>
    /// <param name="waitTime"></param>
    /// <returns></returns>
    IEnumerator WaitToStart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        StoryStep();
        mIsStart = true;
    }

    /// <summary>
    /// 播放下一步
    /// </summary>
    private bool StoryStep()
    {
        // The battle button handler is registered again on every step.
        Init();
        GuideDialog.Param param = new GuideDialog.Param();
        if (GuideStoryChapter.FindStroyScript(ref param, GuideStory.Cond.片头动画, mStep))
        {
            // Returns false when no script exists for mStep; ButtonSkip treats that as the end of
            // the story.
            mLabelStory.SetText(param.content, 0.05f);
        }
        else
        {
            return false;
        }
       
        return true;
    }

    private void Init()
    {
        GlobalMethod.RegistObjectMessage(mButtonBattle, gameObject, "ButtonBattle", UIButtonMessage.Trigger.OnClick, true);
    }
    private void ButtonBattle()
    {
        // ButtonSkip then increments mStep to 34, so the battle loads unless the chapter has a
        // script for step 34.
        mStep = mStepMax;
        ButtonSkip();
    }

    private void ButtonSkip()
    {
        mStep++;
        if (!StoryStep())
        {
            // bClick keeps repeated clicks past the end from calling LoadBattle more than once.
            if (!bClick)
            {
                Debug.LogError("++++++++++++++++++++++++++");
                bClick = true;
                DuplicateMessage.LoadBattle();
            }
        }
    }

    private void ButtonBack()
    {
        // mStep never goes below 1.
        if (mStep > 1)
        {
            mStep--;
            StoryStep();
        }
    }
    private void OnClick()
    {
        if (!mIsStart)
            return;

        // While text is still being typed, a click calls DisplayText instead of advancing.
        if (mLabelStory.IsEnd())
        {
            ButtonSkip();
        }
        else
        {
            mLabelStory.DisplayText();
        }
    }
    #endregion Private Function
    #region Public Function
    /// <summary>
    /// 提供外部调用的创建函数
    /// </summary>
    static public void Create(int step = 1, GameObject parent = null)
    {
        if (parent == null)
        {
            parent = GameObject.Find("PanelUI 1 Window");
        }
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/WindowPrefab/OpeningStory", null, (GameObject go) =>
        {
            if (go != null)
            {
                // The step is applied to the new instance, and the delayed first step reads it a
                // second after Start.
                go.GetComponent<OpeningStory>().mStep = step;
                mIsExit = true;
            }
        });
    }
    #endregion
}
