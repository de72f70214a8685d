/*
 * Fades a night-light overlay in and out of the city UI by the local clock. Create loads the
 * prefab, Start shows the overlay in the last stored state and schedules RepeatCheckTime every 60
 * seconds, and that check turns the hour into a light flag that UpdateLight fades with a
 * TweenAlpha. The lit flag is static, so a recreated instance starts in the state the previous one
 * left. UpdateRegion separately builds a 1700x960 light texture from a base texture and stamps
 * atlas sprites into it, remembering which names it has already stamped.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityDayAndLight : MonoBehaviour 
{
    public enum E_LightType
    {
        eBuilding=0,
        eNPC=1,
        eGoods=2,
    }
    
    /// <summary>
    /// Maps each E_LightType to the prefix joined with an ID to form a sprite name in
    /// UpdateBuilding: goods ID 3 gives "g3" and NPC ID 3 gives "npc3".
    /// </summary>
    public static XMap<int, System.Object> m_strLightName = new XMap<int, System.Object>()
    {
        {(int)E_LightType.eBuilding, string.Empty},
        {(int)E_LightType.eGoods, "g"},
        {(int)E_LightType.eNPC, "npc"}
    };

	//Tex
	public Texture2D m_mainTexture;
    public UITexture m_lightSprite;
	//region atlas
    public UIAtlas m_regionAtlas;
	public TweenAlpha m_alpha;
    /// <summary>
    /// Names already handled by UpdateRegion; any name found here is skipped.
    /// </summary>
    List<string> m_manegedLight = new List<string>();
	public GameObject m_objLight;

	//正在被管理的
	Texture2D m_lightTexture;

	static CityDayAndLight m_hIntance = null;
	/// <summary>
	/// Being static, it outlives each instance; Start uses it for the overlay's initial visibility
	/// and UpdateLight compares against it so a fade runs only when the state changes.
	/// </summary>
	static bool m_bLight = false;

    bool m_bInit = false;

	// Use this for initialization
	void Start()
	{
		m_objLight.SetActive(m_bLight);
        InvokeRepeating("RepeatCheckTime", 0.0f, 60.0f);
	}

	// Update is called once per frame
	void Update()
	{
	}

	void Tests()
	{
		foreach(string reg in m_regionAtlas.GetListOfSprites())
		{
			UpdateRegion(reg);
		}
	}

	/// <summary>
	/// Copies the named sprite's pixels from the region atlas into the shared light texture,
	/// creating that texture from the main texture on first use. The name is recorded before the
	/// sprite lookup, so a name missing from the atlas is not tried again.
	/// </summary>
	void UpdateRegion(string strName)
	{
		if (m_manegedLight.Contains(strName))
		{
			return;
		}
		m_manegedLight.Add(strName);
		if (m_lightTexture == null)
		{
            m_lightTexture = new Texture2D(1700, 960);
			m_lightTexture.SetPixels(m_mainTexture.GetPixels());
			m_lightTexture.Apply();

            m_lightSprite.mainTexture = m_lightTexture;
		}
		UIAtlas.Sprite spriteIML = m_regionAtlas.GetSprite(strName);
        if (spriteIML != null)
		{
	        Texture2D spriteTex = (Texture2D)m_regionAtlas.texture;
	        Rect r = spriteIML.outer;
	        // The atlas rect's y counts from the top while GetPixels counts rows from the bottom,
	        // so the origin is flipped: a 50-high rect at yMin 100 in a 1024-high texture starts
	        // reading at row 874.
	        Color[] colors = spriteTex.GetPixels((int)r.xMin, spriteTex.height - (int)r.yMin - (int)r.height, (int)r.width, (int)r.height);
            
            //调整一下中心点
            int offX = ((int)((spriteIML.paddingLeft - spriteIML.paddingRight) * r.width) + 1700 - (int)r.width) / 2;
            // Together with offX, centres the sprite on the 1700x960 texture and shifts it by its
            // padding difference: a 100-wide sprite with no padding gets offX (0 + 1700 - 100) / 2
            // = 800.
            int offY = ((int)((spriteIML.paddingBottom - spriteIML.paddingTop) * r.height) + 960 - (int)r.height) / 2;

            ToolTextrue.Reset(m_lightTexture, colors, (int)r.width, (int)r.height, offX, offY);
		}
	}

    void UpdateBuilding(int iType, int iID)
    {
        // The cast expects the map to hold a string for the given type.
        string strIML = (string)m_strLightName[iType] + iID;
        UpdateRegion(strIML);
    }

    /// <summary>
    /// On the first call only, scales the overlay to AutoScale's manual screen size; then treats
    /// 19:00 through 07:59 local time as night.
    /// </summary>
    void RepeatCheckTime()
    {
        if (m_bInit == false)
		{
			Vector3 sca = m_objLight.transform.localScale;
			sca.x = AutoScale.iManualWidth;
			sca.y = AutoScale.iManualHeight;
			sca.z = 1.0f;
			m_objLight.transform.localScale = sca;
			m_bInit = true;
		}
        int iHour = System.DateTime.Now.Hour;
        bool bLight = false;
		if (iHour >= 19 || iHour <= 7)
		{
            bLight = true;
		}
        UpdateLight(bLight);
    }

	void UpdateLight(bool bLight)
	{
		if (bLight == m_bLight)
		{
			return;
		}
		m_bLight = bLight;
        // The object is activated even when fading out so the fade is visible; OnFinished hides it
        // only after the fade to zero.
        m_objLight.SetActive(true);
		if (bLight)
		{
            m_alpha.from = 0.0f;
            m_alpha.to = 1.0f;
            m_alpha.onFinished = null;
        }
        else
        {
            m_alpha.from = 1.0f;
            m_alpha.to = 0.0f;
            m_alpha.onFinished = OnFinished;
        }
        m_alpha.duration = 3.0f;
        m_alpha.enabled = true;
		// Reset restarts the tween from the new from value set above.
		m_alpha.Reset();
	}

    void OnFinished(UITweener tween)
    {
        m_objLight.SetActive(false);
    }

    public static CityDayAndLight Instance
    {
        get
        {
            return m_hIntance;
        }
    }
    
    /// <summary>
    /// With no instance, loads the prefab under Anchor/PanelUI and takes the instance in the
    /// callback; with one, runs the time check at once so the light follows the current hour.
    /// </summary>
    public static void Create()
    {
        if (m_hIntance == null)
        {
            GameObject parent = GameObject.Find("Anchor/PanelUI");
            if (parent != null)
            {
                AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Activities/CityDayAndLight", null, delegate(GameObject go)
                {
                    m_hIntance = go.GetComponent<CityDayAndLight>();
                });
            }
        }
        else
        {
            m_hIntance.RepeatCheckTime();
        }
    }
    
    /// <summary>
    /// Clearing the static instance lets the next Create load a fresh prefab.
    /// </summary>
    void OnDestroy()
    {
        m_hIntance = null;
    }

    public static void Clean()
    {
    }
}
