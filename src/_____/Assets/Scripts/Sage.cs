/*
 * After base task handling, sends every jobless worker running to WorkerMain.SAGE_INDEX, shows a
 * toast and returns true.
 */
using UnityEngine;

public class Sage : NPCRole {
    protected override bool OnClick()
    {
        base.OnClick();
        foreach (Worker go in WorkerMain.m_createdWorker)
        {
            if (go.mainState == E_WorkerMainState.eNoJob)
            {
                go.RunTo(WorkerMain.SAGE_INDEX);
            }
        }

        Toast.Show("小伙伴们，集合啦！", null, "DynamicPrefabs/UIToast/Toast");

        return true;
    }
}
