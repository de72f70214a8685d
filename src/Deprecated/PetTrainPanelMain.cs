/*
 * Lists every pet in PetMain.petData as a button and shows the clicked pet in a detail panel.
 * Awake passes 11 to InitBaseInfo and Start calls Init. ExtraDataInit wires the back button, fills
 * the list and hides the detail panel until a pet is clicked.
 */
using UnityEngine;

public class PetTrainPanelMain : BaseBuildingPanel 
{
	public GameObject m_btBack;
	public PetTrainInfoPanel m_petTrainInfoPanel;
	public GameObject m_PetList;

	private PetBaseInfo m_selectedPet = null;

	void Start () 
	{
		Init();
	}

	void Awake()
	{
		InitBaseInfo(11);
	}

	protected override void ExtraDataInit ()
	{
		GlobalMethod.RegistObjectMessage( m_btBack, this.gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick );
		
		LoadPet();

		m_petTrainInfoPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Destroys the whole panel rather than hiding it.
	/// </summary>
	private void ClickBack()
	{
		Destroy(gameObject);
		Debug.Log("change!");
	}

	private void LoadPet()
	{
		XMap<int, object> allPet = PetMain.petData;
		int count = 0;
        foreach ( PetBaseInfo pet in allPet.Values )
		{
			count++;
			// The first pet enumerated becomes the default selection.
			if ( m_selectedPet == null )
			{
				m_selectedPet = pet;
			}

			PetItemButton.CreatePetButton( m_PetList, pet, (go) => {
				GlobalMethod.RegistObjectMessage(go, this.gameObject, "ClickPetButton", UIButtonMessage.Trigger.OnClick);
				// count is declared outside the loop and read inside the callback, so the grid is
				// repositioned by whichever callback runs once count has reached the pet total.
				if (count >= allPet.Count)
				{
					m_PetList.GetComponent<UIGrid>().repositionNow = true;
				}
			});
		}
	}

	private void ClickPetButton(GameObject param)
	{
		PetItemButton button = param.GetComponent<PetItemButton>();
		m_selectedPet = button.petData;
		m_petTrainInfoPanel.SetPetInfo(button.petData);
	}

	public override void UpdateDisplay (object obj)
    {
	}
}
