/*
 * Shows a text-only info window for the clan PvP activity. Init reads active-event entry 38
 * through ScriptInfo and writes its two description byte fields into labelInfo, and the OK button
 * destroys the window.
 */
using UnityEngine;

public class WndSCActivityInfo : BaseWnd
{
	public UILabel labelInfo;
	public GameObject buttonOK;

	void Start ()
	{
        GlobalMethod.RegistObjectMessage(buttonOK, gameObject, "ButtonOK");
        
        Init();
	}

	void Update ()
	{
    }

    public void Init()
    {
        G_ActiveEventType eventType = new G_ActiveEventType();
        ScriptInfo.GetActiveEventType(38, ref eventType);

        // Each byte field is converted on its own, and the two are joined with no separator
        // between them.
        labelInfo.text = ChatInput.BytesToString(eventType.cDescript) + ChatInput.BytesToString(eventType.cDescript2);

    }

    void ButtonOK(GameObject go)
    {
        Destroy(gameObject);
    }

    public static void Create(GameObject parent)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ServerClanPvP/WndSCActivityInfo", null,
        delegate(GameObject go)
        {
            go.GetComponent<WndSCActivityInfo>().Init();
            go.transform.localPosition = new Vector3(0, 0, -20);
        });
    }
}
