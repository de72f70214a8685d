/*
 * A list entry for one training id, created through AssetBundleLoader and set up in Ready, which
 * also names the object after the id. When the grade of building 11 is below the id's required
 * grade, the collider is disabled so the item cannot be clicked. bCanTrain and CanTrainState check
 * the id's food, gold and worker costs against the master's stock.
 */
using UnityEngine;

public class TrainItemNew : MonoBehaviour 
{
	private int m_iTrainID;
	public GameObject m_lock;

	void Start()
	{
	
	}
	
	void Update()
	{
	
	}

	public static void CreateItem( GameObject parent, int iTrainID )
	{
		AssetBundleLoader.AddChild( parent, "DynamicPrefabs/Pet/TrainItemNew", iTrainID, null );
	}

	void Ready( object param )
	{
		int iTrainID = (int)param;
		InitItem( iTrainID );
		name = iTrainID.ToString();
	}

	void InitItem( int iTrainID )
	{
		m_iTrainID = iTrainID;

		// The lock is hidden in both branches, and only the collider shows the locked state.
		m_lock.SetActive(false);
		if ( (int)BuildingManager.GetBuildingData(11).iBuildingGrade >= InfoField.iGrade )
		{
			m_lock.SetActive(false);
            Destroy(m_lock);
		}
		else
		{
			collider.enabled = false;
		}
	}

    /// <summary>
    /// Reads a fresh copy from ScriptInfo on each access.
    /// </summary>
    public G_PetField InfoField
    {
        get
        {
            G_PetField field = new G_PetField();
            ScriptInfo.GetPetField(m_iTrainID, ref field);
            return field;
        }
    }


	public int iTrainID
	{
		get 
		{
			return m_iTrainID;
		}
	}

	public bool bCanTrain 
	{
		get 
		{
			bool bRet = true;
			
            G_PetField field = new G_PetField();
            ScriptInfo.GetPetField(m_iTrainID, ref field);

			CMD_G_MasterData masterData = TownMain.GetMasterInfo();
			// Costs are negated to get the amount needed. For example, iFood -50 needs at least 50
			// food, so a stock of 40 fails.
			if ( -field.iFood > masterData.iFood )
				bRet = false;
			if ( -field.iGold > masterData.iGold )
				bRet = false;
			if ( -field.iWorker > masterData.iWorker )
				bRet = false;
			
			return bRet;
		}
	}

    public bool CanTrainState(ref string strRet)
    {
        bool bRet = true;

        G_PetField field = new G_PetField();
        ScriptInfo.GetPetField(m_iTrainID, ref field);

        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        // strRet always starts with 需要： and gains the name and amount of each lacking resource.
        // When nothing is lacking, callers get only the prefix.
        strRet = "需要：";
        if (-field.iFood > masterData.iFood)
        {
            bRet = false;
            strRet += "食物" + (-field.iFood);
        }
        if (-field.iGold > masterData.iGold)
        {
            bRet = false;
            strRet += "金币" + (-field.iGold);
        }
        if (-field.iWorker > masterData.iWorker)
        {
            bRet = false;
            strRet += "工人" + (-field.iWorker);
        }

        return bRet;
    }
}
