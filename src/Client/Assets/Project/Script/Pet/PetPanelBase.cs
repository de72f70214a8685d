/*
 * Base for pet panels, with tab handlers that open the hatch or train window through PetMain or
 * report that skill books are unavailable.
 */
using UnityEngine;

public class PetPanelBase : MonoBehaviour
{
	protected int m_iBuildingID;
	protected int m_iBuildingGrade;
	
	void ClickClose()
	{
	}
	
	void ClickMainHatch()
	{
		PetMain.CreateWindow("DynamicPrefabs/Pet/PetHatchPanel");
	}
	
	void ClickMainTrain()
	{
		PetMain.CreateWindow("DynamicPrefabs/Pet/PetTrainPanel");
    }

	void ClickMainLearnBook()
	{
        MessageBox.Show(MessageBox.MB.OK, "宠物技能未开放！", null, null, null, null, null, null);
    }
}
