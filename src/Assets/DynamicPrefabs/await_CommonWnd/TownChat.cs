/*
 * Shows the latest chat text in a town label, cut to two lines with "...", plus quick buttons for
 * channels with pending reminders. Each instance joins mInstanceList in Start and leaves it in
 * OnDestroy. This lets the static UpdateTownChat and UpdateQuickButtons reach every live instance.
 * The last text is kept in a static field, so a newly started instance can show it at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TownChat : MonoBehaviour {
	
	/// <summary>
	/// Last displayed text, shared by all instances. It holds the trimmed result of
	/// UpdateTownChatTxt.
	/// </summary>
	private static string text = string.Empty;
	
	public static List<TownChat> mInstanceList = new List<TownChat>();
	
	public UILabel chatLabel;
	
	// Use this for initialization
	void Start () {
		mInstanceList.Add(this);
		chatLabel= transform.FindChild("Label").GetComponent<UILabel>();
		// The stored text is shown only once some chat exists.
		if(ChatInput.wholeChat.Count > 0)
			UpdateTownChatTxt(text);
		UpdateQuickButton();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void UpdateTownChatTxt(string txt)
	{
		// Color codes are swapped before storing, so the static text already holds the converted
		// colors.
		txt = ChangeColor(txt);
		
		text = txt;
		var w = chatLabel;
		if( w == null)
			return;
		UITextListEx.Paragraph paragraph = new UITextListEx.Paragraph();
		paragraph.text = txt;
		paragraph.line = new List<UITextListEx.LineKeyword>();
		// The wrap strips keyword markup and returns a printable string; the line data left in
		// paragraph is not used further.
		txt = UITextListEx.KeywordWrapText(ref paragraph, w.lineWidth, w, true, true);
		string extend = "...";
		
		Vector2 vSize = w.font.CalculatePrintedSize(txt, true, UIFont.SymbolStyle.None);
		Vector2 vExtendSize = w.font.CalculatePrintedSize(extend, true, UIFont.SymbolStyle.None);
		// Printed width times the label's x scale is compared against two full line widths.
		if(vSize.x * w.transform.localScale.x > w.lineWidth *2)
		{
			// Wraps to two line widths minus the width of "...", converted back to unscaled units.
			// It then keeps the first wrapped line and appends "...".
			string [] txtArr = w.font.WrapText(txt, (w.lineWidth * 2 - vExtendSize.x * w.transform.localScale.x) / w.transform.localScale.x, 0, true).Split(new char[]{'\n'});
			txt = txtArr[0];
			txt += extend;
		}
		w.text = txt;
		text = txt;
	}
	
	/// <summary> //向TownChat发送数据
	/// </summary>
	/// <param name="txt">
	/// A <see cref="System.String"/>
	/// </param>
	public static void UpdateTownChat(string txt)
	{
		foreach (var p in mInstanceList) {
			p.UpdateTownChatTxt(txt);
		}
	}
	
	/// <summary>//更改字体颜色
	/// </summary>
	/// <param name="txt">
	/// A <see cref="System.String"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.String"/>
	/// </returns>
	private static string ChangeColor(string txt)
	{
		string strTxt = txt;
		// 更改文本的颜色
		strTxt = strTxt.Replace("[692A00]", "[FF9601]");
		strTxt = strTxt.Replace("[187B00]", "[38FF7A]");
		strTxt = strTxt.Replace("[B404AE]", "[F52AD1]");
		strTxt = strTxt.Replace("[2471C8]", "[59A3FF]");
		strTxt = strTxt.Replace("[2471C8]", "[59A3FF]");
		return strTxt;
	}
	
	/// <summary> //快捷按钮点击事件 private team
	/// </summary>
	/// <param name="type">
	/// A <see cref="ChatChannelType"/>
	/// </param>
	private void ButtonChannel(ChatChannelType type)
	{
		switch(type)
		{
		case ChatChannelType.PRIVATE:
			// Clears this channel's reminder, then opens WndChat set to the private channel.
			ChatRemind.SetRemindState(3, false);
			MasterChat.SetChatType(ChatChannelType.PRIVATE, string.Empty);
			MasterWnd2.Create("WndChat", null, null, EventBlocker.EventBlockType.Cancel);
			break;
		case ChatChannelType.TEAM:
			ChatRemind.SetRemindState(4, false);
			MasterChat.SetChatType(ChatChannelType.TEAM, string.Empty);
			MasterWnd2.Create("WndChat", null, null, EventBlocker.EventBlockType.Cancel);
			break;
		}
	}
	
	//私聊按钮
	private void ButtonChannelPrivate(GameObject go)
	{
		ButtonChannel(ChatChannelType.PRIVATE);
	}
	//组队按钮
	private void ButtonChannelTeam(GameObject go)
	{
		ButtonChannel(ChatChannelType.TEAM);
	}
	
	//刷新快捷按钮（直接更新是私聊和团队按钮）
	public void UpdateQuickButton()
	{
		// All buttons are hidden first, so only flagged reminders stay visible.
		for(int i=0; i < buttonChannel.Length; i++)
		{
			buttonChannel[i].SetActive(false);
		}
		int index = 0;
		// Slots fill in the order of ChatRemind.mRemindTypeMap, one per flagged entry.
		// buttonChannel needs a slot for every flagged entry, or the lookup throws.
		foreach(KeyValuePair<int, object> iter in ChatRemind.mRemindTypeMap)
		{
			
			GameObject go;
			RemindData remind = (RemindData)iter.Value;
			if(remind.flag == true)
			{
				go = buttonChannel[index];
				go.SetActive(true);
			
				// A flagged key other than private or team still takes and shows a slot, but gets
				// no handler or label here.
				switch((ChatChannelType)iter.Key)
				{
				case ChatChannelType.PRIVATE:
					GlobalMethod.RegistObjectMessage(go, gameObject, "ButtonChannelPrivate",UIButtonMessage.Trigger.OnClick, true);
					go.GetComponentInChildren<UILabel>().text = "私";
					break;
				case ChatChannelType.TEAM:
					GlobalMethod.RegistObjectMessage(go, gameObject, "ButtonChannelTeam",UIButtonMessage.Trigger.OnClick, true);
					go.GetComponentInChildren<UILabel>().text = "战";
					break;
				}
				
				index ++;	// 计算有效按钮数 锁定按钮
			}
		}
	}
	
	public static void UpdateQuickButtons()
	{
		foreach (var p in mInstanceList) {
			p.UpdateQuickButton();
		}
	}
	
	private void OnDestroy()
	{
		chatLabel = null;
		mInstanceList.Remove(this);
	}
	
	public GameObject [] buttonChannel;
	
	
}
