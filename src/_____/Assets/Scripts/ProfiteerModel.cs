/*
 * Without a pending task and with player data 13, opens WndBlack; otherwise shows a toast.
 */
using UnityEngine;

public class ProfiteerModel : NPCRole {

    protected override bool OnClick()
    {
        bool bTask = base.OnClick();

		if (PlayerData.MyData.hasData (13) && !bTask) {
			MasterWnd.Create("WndBlack",null,null);
		} else {
			Toast.Show ("想和我做生意，你还太嫩了！", null,"DynamicPrefabs/UIToast/Toast");
		}
        return bTask;
    }
}
