/*
 * Draws a world boss HP bar split into stacked layers, each worth a fifth of the max HP read from
 * the shared WorldBossData. UpdateHP picks the foreground and background sprite colours from the
 * layer count, fills the slider with the share of the top layer that remains, and labels the layer
 * count as xN.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossHPBar : MonoBehaviour
{
	const int HP_DIVIDE_VALUE = 1000000;
	/// <summary>
	/// Number of layers the max HP is cut into.
	/// </summary>
	const int HP_MAX_NUM = 5;
	
	public UISlider HPBar;
	public UILabel labelHPBarNum;
	public UILabel labelHp;
	
	/// <summary>
	/// Sprite names keyed by layer number; lookups wrap with modulo the table size of 7.
	/// </summary>
	private readonly Dictionary<System.ValueType, object> barSpriteNames = new Dictionary<System.ValueType, object>
	{
		{ 0, "win_jindutiaodi" },
		{ 1, "win_chenjindutiao" },
		{ 2, "win_zijindutiao" },
		{ 3, "win_baijindutiao" },
		{ 4, "win_lanjinditiao" },
		{ 5, "win_lvjindutiao" },
		{ 6, "win_huangjindutiao" }
	};
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void UpdateHP(int hp)
	{
		WorldBossData data = (WorldBossData)PlayerData.GlobalData[PlayerData.WorldBoss];
		
		// The text always comes from the boss record's current HP, not from the hp argument.
		labelHp.text = data.curBossInfo.iHP + "/" + data.bossHPmax;
		
		// Zero hp empties the bar and shows x0 without touching the sprites.
		if(hp == 0)
		{
			HPBar.sliderValue = 0;
			labelHPBarNum.text = "x0";
		}
		else
		{
			// Ceiling of HP over layer size: with max 1000000 each layer is 200000, so 450000 HP
			// gives 449999/200000 + 1 = 3 layers.
			int bossLifeNum = (data.curBossInfo.iHP - 1) / (data.bossHPmax / HP_MAX_NUM) + 1;
			
			UISprite SecondSp = HPBar.transform.FindChild("SecondGround").GetComponent<UISprite>();
			UISprite ForeSp = HPBar.transform.FindChild("Foreground").GetComponent<UISprite>();
			
			if(bossLifeNum > 1)
			{
				// The background takes the colour of the next layer down; on the last layer it is
				// hidden instead.
				SecondSp.spriteName = barSpriteNames[(bossLifeNum - 1) % barSpriteNames.Count] as string;
			}
			else
			{
				SecondSp.gameObject.SetActive(false);
			}
			
			ForeSp.spriteName = barSpriteNames[bossLifeNum % barSpriteNames.Count] as string;
			// Fill within the top layer; using hp-1 keeps an exact boundary near full, e.g. hp
			// 400000 with layer 200000 gives 199999/200000.
			HPBar.sliderValue = (float)((hp-1) % (data.bossHPmax / HP_MAX_NUM)) / (float)(data.bossHPmax / HP_MAX_NUM);
			labelHPBarNum.text = "x" + bossLifeNum;
		}
	}
}
