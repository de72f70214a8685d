/*
 * A list entry for one training id. It is locked when the given grade is below that id's required
 * grade, and while unlocked a click sends SetTrainInfo with the id to its parent panel.
 */
using UnityEngine;

public class TrainItem: MonoBehaviour
{
	public UISprite m_spriteLock;
	private GameObject m_fatherPanel;
	private int m_iTrainID;
	private bool m_bUnlock = true;

	void Start()
	{

	}

	void Update()
	{

	}

	void SetLock( bool bIsUnLock )
	{
		m_spriteLock.gameObject.SetActive( !bIsUnLock );
		// With the collider disabled, a locked item no longer receives clicks.
		collider.enabled = bIsUnLock;
		m_bUnlock = bIsUnLock;
	}

	public void Init( int iTrainID, int iGrade, GameObject fatherPanel )
	{
		m_iTrainID = iTrainID;

		GetComponentInChildren<UILabel>().text = "iTrainID" + iTrainID;


        G_PetField petField = new G_PetField();
        ScriptInfo.GetPetField( iTrainID, ref petField);

		// Equal grades count as unlocked.
		if ( iGrade < petField.iGrade )
		{
			SetLock( false );
		}
		else
		{
			SetLock( true );
		}

		m_fatherPanel = fatherPanel;
	}

	void OnClick()
	{
		if ( m_bUnlock )
		{	
			m_fatherPanel.SendMessage("SetTrainInfo", m_iTrainID);
		}
	}
}
