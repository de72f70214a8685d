/*
 * A quantity dialog for offering one item type in worship. Show creates it from a prefab and
 * assigns itemData, and Start then reads itemData for the per-item XP and the starting count. The
 * plus and minus buttons and the text input all go through NumChange, which keeps count between 1
 * and itemData.iCount. Confirming sends a worship cost request and destroys the dialog. If the
 * whole stack is being offered and would overflow, it asks for confirmation first.
 */
using UnityEngine;

public class WndChangeNum : MonoBehaviour
{
    
    public GameObject buttonExit;             //退出按钮
    public GameObject buttonAdd;
    public GameObject buttonMinus;
    public GameObject buttonConfirm;
    public UILabel labelSacrifice;
    public UIInput inputNum;
    /// <summary>
    /// Callers set iCount to the largest useful quantity and iIndex to the overflow points, as
    /// WndSacrificeSub.GetItemSacrificeMaxNum does, rather than the slot index.
    /// </summary>
    public CMD_G_ItemData itemData;

    private int xp;                          
    private bool isCheck;
    private int count = 1;
    // Use this for initialization
    void Start()
    {
        // Start depends on itemData, so Show's callback must have assigned it before Start runs.
        // The count starts at the maximum.
        xp = ScriptInfo.CheckItemForWorship(itemData.iID,SacrificeData.m_SeleteSacrificeType);
        NumChange(itemData.iCount);

        GlobalMethod.RegistObjectMessage(buttonExit, gameObject, "ExitWindow", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(buttonConfirm, gameObject, "SacrificeItemClick", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(buttonAdd, gameObject, "NumAdd", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(buttonMinus, gameObject, "NumMinus", UIButtonMessage.Trigger.OnClick, true);
    }

    // Update is called once per frame
    void Update()
    {
        // isCheck records that the input had focus. On the first frame after focus is lost, the
        // typed text is submitted once.
        if (inputNum.selected == true)
        {
            isCheck = true;
        }
        else
        {
            if (isCheck == false)
                return;

            isCheck = false;

            OnSubmit(inputNum.label.text);
        }
    }


    void NumChange(int num)
    {
        count = num;
        inputNum.label.text = count.ToString();
        // Shows count times the per-item XP. For example, 3 items at 20 XP each show 60.
        labelSacrifice.text = "使用获得[FF0000]"+count*xp+"[-]祭祀点";
    }

    void NumAdd()
    {
        if (count < itemData.iCount)
        {
            NumChange(count+1);
        }
    }

    void NumMinus()
    {
        if (count > 1)
        {
            NumChange(count - 1);
        }
    }

    void SacrificeItemClick(GameObject go)
    {
        // Asks for confirmation only when the full maximum is chosen and iIndex reports overflow.
        // Smaller counts are sent at once. SacrificeItemRequest is named as the method for
        // MessageBox to use.
        if (itemData.iIndex > 0 && count == itemData.iCount)
        {
            MessageBox.Show(MessageBox.MB.F_CONFIRM, "祭祀值将会溢出"+itemData.iIndex+"点,是否继续进行献祭?", gameObject, "SacrificeItemRequest", null, null);
            return;
        }
        else
        {
            SacrificeItemRequest();
        }
    }

    /*
     * 祭祀
     */
    void SacrificeItemRequest()
    {
        CMD_G_WorshipCost data = new CMD_G_WorshipCost();
        data.dwUserID = PlayerInfo.m_dwGameID;
        data.iType = SacrificeData.m_SeleteSacrificeType;
        data.iItemID = itemData.iID;
        data.iNum = count;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_WorshipCost>(data);
        // After sending, the dialog destroys itself. The server's reply arrives later through
        // SacrificeMessage.
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_COST);

        UnityEngine.GameObject.Destroy(gameObject);
    }

    /*
     * 关闭窗口
     */
    void ExitWindow(GameObject go)
    {
        GameObject.Destroy(gameObject);
    }

    static public void Show(CMD_G_ItemData data)
    {
        // The prefab is attached under the "PanelUI 2 MessageBox" object, then itemData and a
        // local z of 33 are set in the load callback.
        AssetBundleLoader.AddChild(GameObject.Find("PanelUI 2 MessageBox"), "DynamicPrefabs/WndChangeNum", null,
           (go) =>
           {
               go.GetComponent<WndChangeNum>().itemData = data;
               go.transform.localPosition = new Vector3(0, 0, 33);
           });
    }

    public void OnSubmit(string text)
    {
        int num = 0;
        // Text that does not parse leaves num at 0, which becomes 1. Values above the stack are
        // cut down, so "99" with iCount 5 gives 5.
        int.TryParse(text, out num);
        if (num <= 0)
            num = 1;
        if (num > itemData.iCount)
            num = itemData.iCount;

        NumChange(num);
    }
}
