/*
 * Drop-down selector for the chat channel. Clicking slides open or shut a list of the two channels
 * other than the current one. Choosing one relabels the main button, swaps the input field and
 * closes the list. curChatType is static, so every instance, including later ones, starts from the
 * last chosen channel.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

public class PopupList : MonoBehaviour
{
		public static ChatShortCutType curChatType = ChatShortCutType.WORLD;
		public GameObject	go;
		public GameObject 	arrow;
		public GameObject	chatTypeButton;
        public List<GameObject> buttonChooseList = new List<GameObject>();
		private List<System.ValueType> chatTypeList = new List<System.ValueType> {
			{ChatShortCutType.WORLD},
			{ChatShortCutType.PRIVATE},
			{ChatShortCutType.TEAM}
		};
		/// <summary>
		/// Channels offered in the open list. Each open rebuilds it from chatTypeList minus
		/// curChatType, so it normally holds two.
		/// </summary>
		private List<System.ValueType> 			tempChatTypeList = new List<System.ValueType>();
		
		public GameObject	frame;
		public GameObject	privateInput;
		public GameObject	wholeInput;
		
		private bool IsHide = true;
		public bool isHide
		{
			get { return IsHide;}
		}
		/// <summary>
		/// True while a slide tween runs; clicks are ignored until OnTweenFinish clears it.
		/// </summary>
		private bool IsMove;
		
	private Vector3 posFrame;
	
	void Start()
	{
		// Despite its name, this holds the frame's starting scale. OnClick grows and shrinks the
		// frame relative to it.
		posFrame = frame.transform.localScale;
		ChangeButtonSprite(chatTypeButton, curChatType);
		ChangeInput(curChatType);
	}
	
	
	
	void Update()
	{
		
	}
	
	public void OnClick()
	{
        if (IsMove == true)  return;
        IsMove = true;

	    if (IsHide == true)
	    {
			arrow.SetActive(false);
			go.SetActive(true);
	    	ChatTypeListInit();
	 	}
	
		// 改变位置，用两个按键切换
    	TweenPosition tween = go.AddComponent<TweenPosition>();
        // A new tween component is added on each click and destroyed again in OnTweenFinish.
        tween.from = tween.transform.localPosition;
		tween.to = tween.from;
		// With two entries the height is 50 + 5 = 55. The list moves up 55 when opening and down
		// 55 when closing, and the frame's y scale grows by 75 while open.
		float height = (tempChatTypeList.Count - 1) * 50;
		height += 5;
		tween.to.y += (IsHide ? 1 : -1) * height;
        tween.duration = 0.15f;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OnTweenFinish";
		
		// 按钮关闭时 变小
		Vector3 endScale = IsHide == false ? posFrame : posFrame + new Vector3(0, height + 20, 0);
		TweenScale.Begin(frame, 0.15f, endScale);
	}
	
	void OnTweenFinish(UITweener tween)
    {
        IsMove = false;

		// IsHide flips only when the slide ends, so during the slide it still describes the
		// starting state.
		IsHide = !IsHide;
		Destroy(tween);
		if(IsHide)
		{
			go.SetActive(false);
			arrow.SetActive(true);
		}
    }
	
	// 更新按钮选择
	public void SelectChatType(GameObject button)
	{
		// The index comes from the button's name after the "Button" prefix, so "Button1" maps to
		// tempChatTypeList[1]. A name without a number there throws.
		int index = int.Parse(button.name.Remove(0, "Button".Length));
		//尽量不以按钮的顺序来选择类型
		ChangeButtonSprite(chatTypeButton, (ChatShortCutType)tempChatTypeList[index]);
		
		curChatType = (ChatShortCutType)tempChatTypeList[index];
		// After switching the input, OnClick closes the list; it does nothing if a slide is still
		// running.
		ChangeInput(curChatType);
		
		// 点击按钮 改变颜色 改变按钮 颜色和按钮列表位置
		OnClick();
	}
	
	public void ChangeInput(ChatShortCutType type)
	{
		switch(type)
		{
		case ChatShortCutType.PRIVATE:
			privateInput.SetActive(true);	// 私聊 输入框可用
			wholeInput.SetActive(false);
			break;
		case ChatShortCutType.WORLD:
		case ChatShortCutType.TEAM:
			privateInput.SetActive(false);	// 世界和组队输入框 世界可用
			wholeInput.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Only sets the child label's text; any other type leaves the label unchanged.
	/// </summary>
	public static void ChangeButtonSprite(GameObject button, ChatShortCutType type)
	{
		switch(type)
		{
		case ChatShortCutType.WORLD:
			button.GetComponentInChildren<UILabel>().text = "世 界";
			break;
		case ChatShortCutType.PRIVATE:
			button.GetComponentInChildren<UILabel>().text = "私 聊";
			break;
		case ChatShortCutType.TEAM:
			button.GetComponentInChildren<UILabel>().text = "战 队";
			break;
		}
	}
	
	private void ChatTypeListInit()
	{
		tempChatTypeList = new List<System.ValueType>(chatTypeList);
		// Removing the boxed current value works because boxed enums compare by value.
		tempChatTypeList.Remove(curChatType);
		
		for(int i = 0; i < tempChatTypeList.Count; i ++)
		{
			// buttonChooseList needs at least as many buttons as tempChatTypeList has entries.
			ChangeButtonSprite(buttonChooseList[i], (ChatShortCutType)tempChatTypeList[i]);
		}
	}
}
