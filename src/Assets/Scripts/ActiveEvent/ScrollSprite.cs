using UnityEngine;

/// <summary>
/// Keeps the blocks to scroll and a horizontal step value, move_x.
/// </summary>
public class ScrollSprite : MonoBehaviour {

    public GameObject[] goBlocks;


    public float move_x;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    void move()
    { 
        foreach(GameObject go in goBlocks)
        {

        }
    }
}
