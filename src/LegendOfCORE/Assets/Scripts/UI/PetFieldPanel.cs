/*
 * Menu panel for the pet field building, with buttons for hatching, training, feeding and washing.
 * Start runs the inherited Init and routes each button's click to its handler. Every handler
 * destroys this panel before opening the next one. Feed and wash open the same pet training panel
 * and differ only in the window type they set.
 */
using UnityEngine;

public class PetFieldPanel : BuildingUpgradePanel
{
    public GameObject m_btHatch;
    public GameObject m_btTrain;
    public GameObject m_btFeed;
    public GameObject m_btWash;

	// Use this for initialization
	void Start () 
    {
        Init();
        GlobalMethod.RegistObjectMessage(m_btHatch, this.gameObject, "ClickHatch", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btTrain, this.gameObject, "ClickTrain", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btFeed, this.gameObject, "ClickFeed", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btWash, this.gameObject, "ClickWash", UIButtonMessage.Trigger.OnClick, true);
	}

    void ClickHatch()
    {
        Destroy(this.gameObject);
        PetHatchPanel.Create();
    }

    void ClickTrain()
    {
        Destroy(this.gameObject);
        Create("BuildingPanel/ProductPanel", null, delegate(GameObject go)
        {
            // Passes the building ID from the inherited building data so the product panel knows
            // which building to show.
            go.SendMessage("InitBaseInfo", m_buildingData.iBuildingID);
        });
    }
    void ClickFeed()
    {
        Destroy(this.gameObject);
        Create("Pet/PetTrainPanelMain", null, delegate(GameObject go)
        {
            go.GetComponent<PetTrainPanelMain>().m_petTrainInfoPanel.SetWindowType(PetTrainInfoPanel.WindowType.WINDOW_TYPE_FEED);      
        });
    }
    void ClickWash()
    {
        Destroy(this.gameObject);
        Create("Pet/PetTrainPanelMain", null, delegate(GameObject go)
        {
            go.GetComponent<PetTrainPanelMain>().m_petTrainInfoPanel.SetWindowType(PetTrainInfoPanel.WindowType.WINDOW_TYPE_WASH);
        });
    }
    void ClickLearnBook()
    {
        // Shows an OK message box saying pet skills are not open.
        MessageBox.Show(MessageBox.MB.OK, "宠物技能未开放！");
    }
}
