/*
 * When destroyed, logs an error naming this object and the MasterWnd that NGUITools.FindInParents
 * finds for it, if any.
 */
using UnityEngine;
public class ObjLife : MonoBehaviour
{
	void Start ()
	{
	}
	void Update ()
	{
	}

	void OnDestroy ()
	{
		MasterWnd wnd = NGUITools.FindInParents<MasterWnd> (gameObject);
		if (wnd) {
			Debug.LogError (name + " in " + wnd.name);
		}

	}

}
