using UnityEngine;

/// <summary>
/// This script restores the button sprite when another button is clicked.
/// </summary>

public class ImageButton : MonoBehaviour
{
    /// <summary>
    /// 记录上一次点击在父类中的名字
    /// </summary>
    public static string clickName = string.Empty;

    /// <summary>
    /// Sprite names of the button.
    /// </summary>
    public string spriteName0 = string.Empty;
    public string spriteName1 = string.Empty;

    /// <summary>
    /// 点击标记，等待后续帧处理
    /// </summary>
    bool flag;

    UISprite sp;

    void Start()
    {
        sp = GetComponentInChildren<UISprite>();
    }

    void Update()
    {
        if (!flag)
        {
            return;
        }
        //星星的位置操作
        if (clickName != transform.parent.name)
        {
            flag = false;
            sp.spriteName = spriteName0;
            sp.MakePixelPerfect();

            ChangeStarPosOffset(-5);
        }
    }

    public void OnClick()
    {
        // The star is raised only on a switch of button, so repeated clicks on the same button do
        // not keep raising it. Parents need distinct names.
        if(clickName != transform.parent.name)
        {
            ChangeStarPosOffset(5);
        }
        clickName = transform.parent.name;
        flag = true;
    }

    private void ChangeStarPosOffset(float y)
    {
        Transform starTrans = transform.parent.FindChild("Star");
        if (starTrans != null)
            starTrans.localPosition = new Vector3(starTrans.localPosition.x, starTrans.localPosition.y + y, starTrans.localPosition.z);
    }
}
