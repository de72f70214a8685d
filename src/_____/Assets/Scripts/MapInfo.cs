using UnityEngine;

public class MapInfo : MonoBehaviour {

    private const float m_fX_Y = 1.0f;      //x, y宽高相等
    /// <summary>
    /// Horizontal and vertical limits are equal, matching the one-to-one ratio above.
    /// </summary>
    private const float m_fXSize = 10.0f;   //x 左右临界值
    private const float m_fYSize = 10.0f;    //y 上下临界值

	// Use this for initialization
    void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
