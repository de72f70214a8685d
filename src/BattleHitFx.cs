/*
 * Shows a short-lived hit text on a UILabel. SetFx loads a prefab under the parent for four of the
 * kinds, then SetFxCB colours the label, writes the value into the prefab's digits and restarts
 * the timer. Update raises the prefab by 100 units per second and, after half a second, empties
 * the label and destroys the prefab.
 */
using UnityEngine;

public class BattleHitFx : MonoBehaviour {

	UILabel			m_lbFx;
	EHitFx		m_Fx;
	float		m_fTime;
	bool		m_bActive;
	GameObject 	m_goHitFx;
	/// <summary>
	/// Reset to 1 for EHitFx.暴击 and then moved halfway to 2 each frame: 1, 1.5, 1.75, and so on.
	/// </summary>
	float		m_fFxSize = 1f;
	void Start(){
		m_lbFx = GetComponent<UILabel>();
	}
	
	void Update(){
		// After 0.5 seconds the text is cleared once. m_bActive stops this from repeating while
		// the timer keeps counting.
		if(  m_bActive && m_fTime>0.5f ){
			m_bActive = false;
			m_lbFx.text = string.Empty;
			
			//destory
			if( null != m_goHitFx ){
				Destroy(m_goHitFx);
				m_goHitFx = null;
			}
			
			return ;
		}
		
		m_fTime += Time.deltaTime;
		
		if( null != m_goHitFx )
		{
			// Rises 100 units per second, so it is 50 units up at the half-second timeout.
			m_goHitFx.transform.localPosition = new Vector3(0f,m_fTime*100,-2f);
		}
		
		switch( m_Fx ){
		
			case EHitFx.暴击:
			{
				if( m_fFxSize < 2f )
				{
					m_fFxSize += (2f - m_fFxSize) / 2f;
					
				}
			}
			break;
		}
		
		
		
	}
	
	public enum EHitFx
	{
		NULL,
		闪避,
		暴击,
		伤害,
		扣魔,
		治疗,
		晕迷,
		气绝,
		
	}
	
	
	public void SetFx( EHitFx eFx, int iValue )
	{
		
		// Kinds missing from this map, such as 扣魔, only recolour the label.
		XMap<int, object> fxmap = new XMap<int, object>
		{
			{(int)EHitFx.闪避,"BtTx_Dodge"},
			{(int)EHitFx.伤害,"BtTx_Damage"},
			{(int)EHitFx.暴击,"BtTx_CritHitRed"},
			{(int)EHitFx.治疗,"BtTx_Heal"},
		};
		
		// m_lbFx is set in Start, so calls made before Start do nothing.
		if( null == m_lbFx )
		{
			return;
		}

		// The previous prefab is destroyed so that only one shows at a time.
		if( null != m_goHitFx )
		{
			Destroy(m_goHitFx);
			m_goHitFx = null;
		}
		
		if( fxmap.ContainsKey( (int)eFx ) )
		{
			// SetFxCB runs in the callback after m_goHitFx is assigned, because the 伤害, 暴击 and 治疗
			// cases use it.
			AssetBundleLoader.AddChild(transform.parent.gameObject
			, "DynamicPrefabs/BattleText/" + (string)fxmap[(int)eFx]
			,null
			,(GameObject go)=>{
				
					m_goHitFx = go;
					SetFxCB(eFx,iValue);
			});
		}
		else
		{
			SetFxCB(eFx,iValue);
		}
	}
	
	private void SetFxCB(EHitFx eFx, int iValue)
	{
		// Digits show no sign, so -35 is shown as 35.
		iValue = Mathf.Abs( iValue );
		
		
		m_Fx = eFx;
		m_fTime = 0f;
		m_bActive = true;
		
		switch( m_Fx )
		{
		case EHitFx.闪避:
			{
					m_lbFx.color = Color.green;
				break;
			}
		case EHitFx.伤害:
			{
					m_lbFx.color = Color.red;
				m_goHitFx.transform.FindChild("Number").GetComponent<ArtDigits>().SetValueEffect(iValue,ArtDigits.EAlign.Middle,ArtDigits.EEffect.None);
				break;
			}
		case EHitFx.扣魔:
			{
				m_lbFx.color = Color.blue;
				break;
			}
		case EHitFx.暴击:
			{
				m_lbFx.color = Color.red;
				m_fFxSize = 1f;
				m_goHitFx.transform.FindChild("Text").GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;
				m_goHitFx.transform.FindChild("Number").GetComponent<ArtDigits>().SetValueEffect(iValue,ArtDigits.EAlign.Left,ArtDigits.EEffect.None);
				break;
			}
		case EHitFx.治疗:
			{
				m_lbFx.color = Color.green;
				m_goHitFx.transform.FindChild("Number").GetComponent<ArtDigits>().SetValueEffect(iValue,ArtDigits.EAlign.Middle,ArtDigits.EEffect.None);
				break;
			}
		}	
		
		// Resets scale and position so the rise starts from the origin. Kinds without a prefab
		// skip this.
		if( null != m_goHitFx ){
					m_goHitFx.transform.localScale = Vector3.one;
					m_goHitFx.transform.FindChild("Text").GetComponent<UISprite>().MakePixelPerfect();
					m_goHitFx.transform.localPosition = new Vector3(0f,0f,-2f);
		}
		
	}
	
	public void ClearFx(){
	}
	
}
