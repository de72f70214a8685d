using UnityEngine;

/// <summary>
/// Stores from/to rotation, duration, delay and an event receiver for a rotation tween.
/// </summary>
public class TweenRatationEx : MonoBehaviour {

    public Vector3 from;
    public Vector3 to;
    public float duration;
    public float delay;
    public GameObject eventReceiver;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnRatation()
    {
    }
}
