/*
 * Clears leftover game state. ClearData destroys the scene objects named NetControl and
 * MasterEvent and calls Destroy on several data and UI singletons. Every GameExit runs it in
 * Awake.
 */
using UnityEngine;

public class GameExit : MonoBehaviour
{

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

    public static void DelObject(string name)
    {
        // GameObject.Find returns only an active object, and only the first object with that name
        // is destroyed.
        GameObject obj = GameObject.Find(name);
        if (obj != null)
        {
            GameObject.Destroy(obj);
            obj = null;
        }
    }

    public static void ClearData()
    {
        GameExit.DelObject("NetControl");
        GameExit.DelObject("MasterEvent");
        ChatInput.Destroy();
        SacrificeData.Destroy();
        DuplicateWorldMap.Destroy();
        DuplicateScenario.Destroy();
        SocialData.Destroy();
        Debug.LogWarning("Exit.. & Cleard data");
    }
	
	
	void Awake()
	{
        ClearData();
	}

}
