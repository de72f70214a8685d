/*
 * Shows the opening dialog: Start looks up and displays the 开场对话 script for step 1 through
 * GuideStoryChapter. Create instantiates the prefab under a parent and sets mStep on the new
 * instance.
 */
using UnityEngine;

public class OpeningStoryDialog : MonoBehaviour
{
    public int mStep = 1;

    void Start()
    {
        DialogStep(1);
    }

    void Update()
    {
    }

    #region Public Function

    /// <summary>
    /// 对话
    /// </summary>
    /// <param name="step">对话步骤</param>
    static public void DialogStep(int step)
    {
        GuideDialog.Param param = new GuideDialog.Param();
        if (GuideStoryChapter.FindStroyScript(ref param, GuideStory.Cond.开场对话, step))
        {
            GuideStoryChapter.CreateStory(GuideStory.Cond.开场对话, param);
        }
    }
    /// <summary>
    /// 提供外部调用的创建函数
    /// </summary>
    static public void Create(int step = 1, GameObject parent = null)
    {
        if (parent == null)
        {
            // The default parent is looked up by its scene object name.
            parent = GameObject.Find("PanelUI 1 Window");
        }
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/WindowPrefab/OpeningStoryDialog", null, (GameObject go) =>
        {
            if (go != null)
            {
                go.GetComponent<OpeningStoryDialog>().mStep = step;
            }
        });
    }
    #endregion
}
