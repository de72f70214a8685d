/*
 * Draws an integer as a row of digit sprites, one child object per digit. SetValue stores the
 * absolute value and the alignment. Once the SimpleSprite prefab is loaded, ReCalculate clears the
 * children and adds digits from least significant leftward; ShiftAll then moves the row to match
 * the alignment. The Zoom effect grows the scale from 0 to 1 in Update.
 */
using UnityEngine;

public class ArtDigits : MonoBehaviour
{
	public enum EAlign
	{
		Left,
		Middle,
		Right,
	};
	
	public enum EEffect
	{
		None,
		Zoom,
	};
	
	private const float m_fZoomTime = 0.2f;
	
	private EEffect m_EffectStyle = EEffect.None;
	public UIAtlas m_Atlas;
	public string m_szNumberPrefix = "";
	public int m_uiAtlasDepth;
	
	private int m_iValue = 0;
	private int m_iShift = 0;
	/// <summary>
	/// Built in Awake as prefix plus digit, so m_szNumberPrefix must already be set when Awake
	/// runs.
	/// </summary>
	private string[] m_szNumbers = new string[10];
	
	private EAlign m_AlignStyle = EAlign.Middle;
	
	private float m_fZoomSize = 1.0f;
	
	protected void Awake()
	{
		if (AssetBundleLoader.Singleton)
		{
			AssetBundleLoader.LoadAtlas ("DynamicPrefabs/BattleText/" + m_Atlas.name);
		} 
		
		for (var i=0; i<m_szNumbers.Length; i++)
		{
			m_szNumbers[i] = m_szNumberPrefix + i.ToString();
		}
	}
	
	private void ReCalculate()
	{
		ClearDigits();
		
		int iValue = m_iValue;
		
		// do-while so a value of 0 still yields one "0" sprite. For 305, the sprites for 5, 0 and
		// 3 are added in that order.
		do
		{
			AddDigit(m_szNumbers[iValue%10]);
			iValue /= 10;
		}
		while (iValue != 0);
		
		ShiftAll();
	}
	
	private void ShiftAll()
	{
		Vector3 v = new Vector3();
		switch(m_AlignStyle)
		{
		default:
			break;
		case EAlign.Middle:
			// Digits lie between -m_iShift and 0. Middle centres the row on the origin, Left moves
			// it to start at the origin, and Right leaves it ending there.
			v.Set(m_iShift/2, 0, 0);
			break;
		case EAlign.Left:
			v.Set(m_iShift, 0, 0);
			break;
		case EAlign.Right:
			v.Set(0, 0, 0);
			break;
		}
		
		for (int i=0 ;i<transform.childCount; ++i)
			transform.GetChild(i).localPosition += v;
	}
	
	private void AddDigit(string szNumber)
	{
		GameObject goDigit = AssetBundleLoader.AddChild("DynamicPrefabs/SimpleSprite", gameObject);
		goDigit.GetComponent<UISprite>().atlas = m_Atlas;
		goDigit.GetComponent<UISprite>().spriteName = szNumber;
		goDigit.GetComponent<UISprite>().depth = this.m_uiAtlasDepth;
		goDigit.GetComponent<UISprite>().MakePixelPerfect();
		
		// Adding half the width before placing and half after centres each digit. With 20-wide
		// digits, the first sits at -10 and the second at -30, and m_iShift ends at 40. The cast
		// comes before the /2, so a width of 15 adds 7 each time.
		m_iShift += (int)goDigit.transform.localScale.x/2;
		goDigit.transform.localPosition = new Vector3(-m_iShift, 0, -1);
		m_iShift += (int)goDigit.transform.localScale.x/2;
	}
	
	public void ClearDigits()
	{
		m_iShift = 0;
		foreach(Transform t in transform)
		{
			Destroy(t.gameObject);
		}
	}
	
	public void SetValue(int iValue, EAlign a)
	{
		m_iValue = Mathf.Abs(iValue);
		m_AlignStyle = a;
		
		// Digits appear only after the prefab load callback runs.
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/SimpleSprite", delegate(GameObject go)
			{
				ReCalculate();
			});
	}
	
	public void SetValueEffect(int iValue, EAlign a, EEffect efx = EEffect.None)
	{
		m_EffectStyle = efx;
		switch(efx)
		{
		case EEffect.Zoom:
			// Zoom starts from zero scale. Update adds deltaTime/0.2 each frame and clamps at 1,
			// so the number reaches full size in 0.2 seconds.
			m_fZoomSize = 0.0f;
			break;
		case EEffect.None:
			break;
		default:
			break;
		}
		
		SetValue(iValue, a);
	}
	
	private void Update()
	{
		switch (m_EffectStyle)
		{
		case EEffect.Zoom:
			{
				m_fZoomSize += Time.deltaTime/m_fZoomTime;
				if (1.0f < m_fZoomSize)
				{
					m_fZoomSize = 1.0f;
				}
				this.transform.localScale = new Vector3(m_fZoomSize, m_fZoomSize, 1.0f);
			}
			break;
		case EEffect.None:
			break;
		default:
			break;
		}
	}
}
