/*
 * Base for clickable town NPCs: a click asks the task system for a task for this role type and, if
 * one exists, reports the role. Born spawns each NPC prefab under City/TownItem and registers it
 * in a static list searched by GetRoleByType. OnDestroy unregisters it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCRole : MonoBehaviour {

    public ENUM_RoleType m_eRoleType;

    //npc对应的位置
    public Vector3 m_rolePosition = new Vector3(0, 0, 0);

    private static List<NPCRole> m_roleList = new List<NPCRole>();

    protected virtual bool OnClick()
    {
        TaskData task = TASKS.GetRoleTask(m_eRoleType);
        if (task != null)
        {
            TASKS.SendTaskRole(m_eRoleType);
        }
        return (task != null);
    }

    protected virtual void OnDestroy()
    {
        m_roleList.Remove(this);
    }

    public static NPCRole GetRoleByType(ENUM_RoleType eType)
    {
        NPCRole role = null;
        foreach (NPCRole go in m_roleList)
        {
            // A type of 0 matches the first registered NPC of any type.
            if (eType == 0 || go.m_eRoleType == eType)
            {
                role = go;
                break;
            }
        }
        return role;
    }



    public static void Born(string strPath)
    {
        GameObject go = GameObject.Find("City/TownItem/" + strPath);
        if (go != null)
        {
            return;
        }
		AssetBundleLoader.AddChild(GameObject.Find("City/TownItem"),"DynamicPrefabs/CityUnit/" + strPath,null,delegate(GameObject param){
            NPCRole role = param.GetComponent<NPCRole>();
			// Naming the object strPath lets a later Born call find it and skip spawning it again.
			param.name = strPath;
            param.transform.localPosition = role.m_rolePosition;

            m_roleList.Add(role);
		});
    }
}
