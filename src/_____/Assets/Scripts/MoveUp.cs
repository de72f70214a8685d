using UnityEngine;

public class MoveUp : MonoBehaviour {
    private float m_speed = 150.0f;
    private float m_upLen = 100.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Rises 150 units per second and is destroyed after 100 units, about 0.67 seconds.
        float deltatSpeed = m_speed * Time.deltaTime;
        Vector3 pos = transform.localPosition;
        pos.y += deltatSpeed;
        m_upLen -= deltatSpeed;
        transform.localPosition = pos;

        if (m_upLen < 0)
        {
            Destroy(gameObject);
        }
	}
}
