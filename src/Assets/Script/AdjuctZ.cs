using UnityEngine;

public class AdjuctZ : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Vector3 target = transform.localPosition;

        transform.localPosition = CityMap.AdjustZ(target);

        // Only this component is removed after the one-time adjustment; the GameObject stays.
        Destroy(this);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
