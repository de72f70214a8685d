using UnityEngine;

public class ButtonDestroyObj : MonoBehaviour
{
    public GameObject m_target;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// The click destroys the referenced target object, which need not be this button's own object.
    /// </summary>
    void OnClick()
    {
        Destroy(m_target);
    }
}
