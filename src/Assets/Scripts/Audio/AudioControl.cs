using UnityEngine;

public class AudioControl : MonoBehaviour {

	public bool Loop = false;
	public float fDelay = 0f;
	
	public AudioSource source;
	private float tAlive;

	// Use this for initialization
	void Start () {
		// Starting negative keeps a delayed source alive until its delay has passed. A delayed
		// source is not playing yet, so without this it would be destroyed at once. E.g. fDelay
		// 0.5 gives 0.5 s before the first check.
		tAlive = -fDelay;
	}
	
	// Update is called once per frame
	void Update () {
		tAlive += Time.deltaTime;
		if(tAlive > 0) 
		{
			if(source != null && !source.isPlaying && !Loop)
				Destroy(gameObject);			
		}
	}
	/// <summary>
	/// Keeps AudioMain's volume list from holding destroyed sources.
	/// </summary>
	void OnDestroy()
	{
		AudioMain.RemoveSource(source);
	}
	
}
