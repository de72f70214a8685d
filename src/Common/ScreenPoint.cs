using UnityEngine;

public class ScreenPoint : MonoBehaviour
{

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Takes a UITweener so it can serve as a tween finish handler. It destroys the whole point
    /// object.
    /// </summary>
    void OnScaleEnd(UITweener param)
    {
        Destroy(gameObject);
    }
}
