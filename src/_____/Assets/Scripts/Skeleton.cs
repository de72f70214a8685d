/*
 * Shows a fixed toast when clicked; keeps no other state.
 */
using UnityEngine;

public class Skeleton : MonoBehaviour {

    void Start () {

    }

    void Update () {

    }

    void OnClick()
    {
        Toast.Show("我是一个战士，死也不会离开岗位！", null, "DynamicPrefabs/UIToast/Toast");
    }
}
