/*
 * A tile for one enchantment body. Init shows either the name sprite or the lock, depending on
 * whether the player's grade reaches the body's level-1 grade requirement. It then sets three star
 * sprites from player data type 15, one per level. The ball sprite is lit when at least one star
 * is earned, and bAllOpen is set once all three are. Drag and pressed records are static and
 * shared by all EnchantSlot instances.
 */
using UnityEngine;

public class EnchantSlot : Unit {

	//目前点击拖拽Unit
	private static GameObject mDragging;
	public static GameObject goDragging {
		get{ return mDragging;}
		protected set{ mDragging = value;}
	}
	public override GameObject GetDragging {
		get{ return goDragging;}
		protected set{ goDragging = value;}
	}
	//目前滑动中的物件
	private static Unit mPressed;
	public static Unit goPressed {
		get{ return mPressed;}
		protected set{ mPressed = value;}
	}
	public override Unit GetPressed {
		get{ return goPressed;}
		protected set{ goPressed = value;}
	}

	public GameObject m_objLock;
	public UISprite m_spName;
	public GameObject m_objLight;
	public UISprite m_spBall;

	static readonly XMap<int, string> m_EnchantName = new XMap<int, string>() {
		{1, "txt_zousi"},
		{2, "txt_bosaier"},
		{3, "txt_aruisi"},
		{4, "txt_hadisi"},
		{5, "txt_hela"},
		{6, "txt_yadianna"},
	};

	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	private void OnClick() {
		Toggle(true);
		// The GameObject's name must parse as an integer ID; otherwise int.Parse throws a
		// FormatException.
		MasterWnd.Wnd.ShowItemTip(int.Parse(this.gameObject.name));
	}
	//设置skill
	public void Init(int body) {
		CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>();
		G_EnchantData data = new G_EnchantData();
		// The level-1 entry supplies the grade needed to unlock the body.
		EnchantStructs.GetEnchantData(body, 1, ref data);

		if(data.iGrade > md.iGrade) {
			m_spName.gameObject.SetActive(false);
			m_objLock.SetActive(true);
		} else {
			m_spName.gameObject.SetActive(true);
			m_objLock.SetActive(false);
		}

		m_spName.spriteName = GetEnchantName(body);
		m_spName.MakePixelPerfect();

		int iClick = 0;
		for(int i = 0; i < 3; i++)
		{
			// The key combines the body and the level (i+1). For body 3, star 0 checks level 1 and
			// star 2 checks level 3.
			long lVal = GlobalMethod.CombineInt32(body, (int)i + 1);
			UISprite sp = cachedTransform.Find("Status/slot" + i).GetComponent<UISprite>();
			if(PlayerData.MyData.hasData(15, lVal)) 
			{
				sp.spriteName = "win_xingxing1";
				iClick++;
			}
			else 
			{
				sp.spriteName = "win_xingxing2";
			}
			sp.MakePixelPerfect();
		}
		
		// Init only ever sets this flag to true; a later Init with fewer stars does not clear it.
		if(iClick >= 3) 
		{
			m_bAllOpen = true;
		}
		if(iClick == 0) {
			m_spBall.spriteName = "win_qiu2";
		} else {
			m_spBall.spriteName = "win_qiu1";
		}
	}



	public static string GetEnchantName(int iBid)
	{
		string name;
		// Unknown body IDs fall back to the sprite for body 1.
		if(!m_EnchantName.TryGetValue (iBid, out name))
			name = m_EnchantName[1];

		return name;
	}

	private bool m_bAllOpen = false;
	public bool bAllOpen
	{
		get{return m_bAllOpen;}
	}
}
