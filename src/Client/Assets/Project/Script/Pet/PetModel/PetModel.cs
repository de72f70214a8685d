/*
 * Moves the player's fighting or training pet around the city map. The static Create methods load
 * the PetModel prefab under the PetMain object with a Param, and Ready uses it to place the pet at
 * its home tile and start random walking or training runs. MoveEnd keeps the loop going after each
 * move. After BackHome, the next arrival calls WhenPetGetHome, which destroys the pet, returns the
 * worker and spawns the next training or fighting pet. GoHome and the Change methods act on the
 * static m_activePet.
 */
using UnityEngine;

public class PetModel : CityObject
{
	private  struct Param
	{
		public int iMapID;
		public int iPetID;
		public E_PetMainState eStatus;
	};

	E_PetMainState m_petMainState;
	E_PetSubState m_petSubState;

	int m_iPetID;
	int m_iHomeMapID;

	/// <summary>
	/// Gate for spawning a training pet; BackHome clears it, so a later arrival spawns a training
	/// pet only if it was set true again.
	/// </summary>
	public static bool m_bWorkerGet;

    private UISprite m_spriteSkin; 
	//host
	static PetModel m_activePet = null;
	public static bool bHaveActivePet
	{
		get
		{
            // Uses Unity's object truth test, so a destroyed pet also counts as none.
            if (m_activePet)
				return true;
			return false;
		}
	}

    void Awake()
    {
        m_spriteSkin = this.GetComponentInChildren<UISprite>();
    }

	public static void GoHome()
	{
        if (m_activePet)
		{
			m_activePet.BackHome();
		}
	}

	public static void ChangeFightPet(int iMapID, int iPetID)
	{
		// A fight pet is handled only while no pet is training; an existing pet is sent home
		// first, and its arrival spawns the replacement.
		if (PetMain.GetTrainPet() == null)
		{
			if (m_activePet == null)
				CreateFightPet(iMapID, iPetID);
			else
			{
				m_activePet.BackHome();
			}
		}
	}

	public static void ChangeTrainPet(int iMapID, int iPetID)
	{
		if (m_activePet == null)
		{
				if(m_bWorkerGet)
					CreateTrainPet(iMapID, iPetID);
		}
		else
		{
			m_activePet.BackHome();
		}
	}

	static void CreateFightPet(int iMapID, int iPetID)
	{
		GameObject container = GameObject.Find("PetMain") as GameObject;

		Param p;
		p = new Param();
		p.iMapID = iMapID;
		p.iPetID = iPetID;
		p.eStatus = E_PetMainState.eFight;

        AssetBundleLoader.AddChild(container, "DynamicPrefabs/Pet/PetModel", p, null);
	}

	public static void CreateTrainPet(int iMapID, int iPetID)
	{
		GameObject container = GameObject.Find("PetMain") as GameObject;

		Param p;
		p = new Param();
		p.iMapID = iMapID;
		p.iPetID = iPetID;
		p.eStatus = E_PetMainState.eTrain;

        AssetBundleLoader.AddChild(container, "DynamicPrefabs/Pet/PetModel", p, null);
	}

	void Ready(object param)
	{
		Param p = (Param)param;
		Born(p.iMapID, p.iPetID);
		if (p.eStatus == E_PetMainState.eFight)
		{
            WalkToRandID();
		}
		else if (p.eStatus == E_PetMainState.eTrain)
		{
			Training();
		}

		m_petMainState = p.eStatus;
	}

	void Born(int iMapID, int iPetID)
	{
		Init(iMapID);
		m_iPetID = iPetID;
		m_iHomeMapID = iMapID;

        m_spriteSkin.atlas = m_spriteSkin.atlas;
        Debug.LogWarning("no animation");
	}

	void Training()
	{
        int iMapID = CityMap.RandEmptyBoxID();
		// RandEmptyBoxID returns -1 when no tile is free; the pet then stays put and no further
		// move starts.
		if (iMapID == -1)
		{
			//no empty box could walk!!
			Debug.LogWarning("no empty id !");
			return;
		}
		
		m_petMainState = E_PetMainState.eTrain;
		RunTo(iMapID);
	}
	
	void Wait()
	{
        int iWaitTime = Random.Range(2, 6);
		Stay(iWaitTime);
	}

	void BackHome()
	{
		m_bWorkerGet = false;
		m_petSubState = E_PetSubState.eBackHome;
		
		if (m_petMainState == E_PetMainState.eFight)
		{
			RunTo(m_iHomeMapID);
		}
		else
		{
			WalkTo(m_iHomeMapID);
		}
	}

	void WhenPetGetHome()
	{
		m_activePet = null;
		// Destroy takes effect at the end of the frame, so the rest of this method still runs with
		// this object's fields.
		Destroy(this.gameObject);
		WorkerMain.RecoverWorker((int)E_BuildingID.驯龙场);

		PetBaseInfo petData = PetMain.GetTrainPet();
		if (petData != null)
		{
			if (m_bWorkerGet)
				CreateTrainPet(m_iHomeMapID, petData.iPetID);
		}
		else
		{
			petData = PetMain.GetFightPet();
			if (petData != null)
				CreateFightPet(m_iHomeMapID, petData.iPetID);
		}
	}

	protected override void MoveEnd()
	{
		switch(m_petMainState)
		{
		case E_PetMainState.eTrain:
			{
				//　come back home;
				if (m_petSubState == E_PetSubState.eBackHome)
				{
					WhenPetGetHome();
				}
				else
				{
					Training();
				}
			}
			break;
		case E_PetMainState.eFight:
			{
				//　come back home;
				if (m_petSubState == E_PetSubState.eBackHome)
				{
					WhenPetGetHome();
				}
				else
				{
					BaseAI();
				}
			}
			break;
		default:
			break;
		}
	}
	
	public int iPetID
	{
		get{return m_iPetID;}
	}
	
	public override void BaseAI()
	{
		WalkToRandID();
	}
}
