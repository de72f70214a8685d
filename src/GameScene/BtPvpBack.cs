/*
 * Closes the window two parents up by calling its MasterWnd exit handler.
 */
using UnityEngine;

public class BtPvpBack : MonoBehaviour 
{
    void OnClick()
    {
        transform.parent.parent.gameObject.GetComponent<MasterWnd>().OnButtonExit(null);
    }
}
