/*
 * Shows a combo popup under the parent object. SetData sets the alpha to 1 and loads the popup
 * prefab, filling in the combo and damage numbers. Update then lowers the alpha and destroys the
 * popup when it reaches zero.
 */
using UnityEngine;

public class BattleComboIndicator : MonoBehaviour 
{
	private const float DISAPEAR_TIME = 1.0f;
	
	private GameObject m_goComboFx;
	
	private Color m_fColor = new Color(1, 0, 0, 0);

	void Start ()
	{
	}
	
	void Update()
	{
		if (m_fColor.a > 0.001f)
		{
			// Alpha falls by 0.5 per second, so starting from 1 the popup lasts about 2 seconds
			// after the last SetData.
			m_fColor.a -= Time.deltaTime / 2;
		}
		else
		{
			m_fColor.a = 0;
			if (null != m_goComboFx)
			{
				Destroy(m_goComboFx);
				m_goComboFx = null;
			}
		}
	}
	
	public void SetData(int count, int dmg)
	{
		m_fColor.a = 1;
		if (null != m_goComboFx)
		{
			// The old popup is removed at once. The new one is stored only when the load callback
			// runs.
			Destroy(m_goComboFx);
			m_goComboFx = null;
		}
		
		AssetBundleLoader.AddChild(transform.parent.gameObject, "DynamicPrefabs/BattleText/BtTx_Combo", null,
			delegate(GameObject go){
				m_goComboFx=go;
				m_goComboFx.transform.FindChild("ComboNumber").GetComponent<ArtDigits>().SetValueEffect(count, ArtDigits.EAlign.Right, ArtDigits.EEffect.None);
				m_goComboFx.transform.FindChild("DamageNumber").GetComponent<ArtDigits>().SetValueEffect(dmg, ArtDigits.EAlign.Left, ArtDigits.EEffect.None);
				m_goComboFx.transform.FindChild("ComboText").GetComponent<UISprite>().MakePixelPerfect();
				m_goComboFx.transform.FindChild("DamageText").GetComponent<UISprite>().MakePixelPerfect();
				m_goComboFx.transform.localScale = Vector3.one;
				m_goComboFx.transform.localPosition = new Vector3(0, 125, -2);
				
			});
	}

}
