/*
 * Destroys the assigned target's game object when this button is clicked.
 */
using UnityEngine;

public class BtClose : MonoBehaviour
{
    public Transform m_Transform;

    void OnClick()
    {
        if (null != m_Transform)
        {
            Destroy(m_Transform.gameObject);
        }
    }
}
