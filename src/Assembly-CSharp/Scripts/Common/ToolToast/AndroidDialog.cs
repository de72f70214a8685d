/*
 * Shows a native dialog through GameUtil.callApi and keeps one AndroidDialog object, mInst, to
 * hold the callbacks; each Alert overwrites them, so only the latest pair runs. OnPosivite and
 * OnNegative take a string, the shape of a message sent to a GameObject by name, which is why the
 * object gets a fixed name. Each runs its stored callback if set, then destroys the object, and
 * OnDestroy clears mInst so the next Alert builds a new one.
 */
using UnityEngine;

public class AndroidDialog : MonoBehaviour {
	private static AndroidDialog mInst = null;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDestroy()
	{
		if (mInst == this) {
			mInst = null;
		}
	}
	
	const string CLASS_NAME = "com.calriren.game.util.Dialog";
	MessageBox.DelegateDlg		onPosivite;
	MessageBox.DelegateDlg		onNegative;
	void OnPosivite(string type)
	{
		Debug.Log(string.Format("OnPosivite{0}:{1}", type, onPosivite));
		if (null != onPosivite) {
			onPosivite();
		}
		Destroy(gameObject);
	}
	
	void OnNegative(string type)
	{
		Debug.Log(string.Format("OnNegative{0}:{1}", type, onNegative));
		if (null != onNegative)
		{
			onNegative();
		}
		Destroy(gameObject);
	}
	
	public static void Alert(string strMb, MessageBox.DelegateDlg posivite, MessageBox.DelegateDlg nagetive = null)
	{
		if (!mInst)	{
			mInst = NGUITools.AddChild<AndroidDialog>(null);
			mInst.name = "AndroidDialog";
			Debug.Log(mInst.gameObject);
		}
		
		mInst.onPosivite = posivite;
		mInst.onNegative = nagetive;
		
		// Splits on NUL into at most four Java strings; e.g. text A, NUL, B gives A, B and two
		// empty strings, and parts past the fourth are dropped.
		string[] paraList = strMb.Split(new char[]{'\0'});
		AndroidJavaObject param1	= new AndroidJavaObject("java.lang.String", (paraList.Length > 0) ? paraList[0] : string.Empty);
		AndroidJavaObject param2	= new AndroidJavaObject("java.lang.String", (paraList.Length > 1) ? paraList[1] : string.Empty);
		AndroidJavaObject param3	= new AndroidJavaObject("java.lang.String", (paraList.Length > 2) ? paraList[2] : string.Empty);
		AndroidJavaObject param4	= new AndroidJavaObject("java.lang.String", (paraList.Length > 3) ? paraList[3] : string.Empty);
		
		GameUtil.callApi(CLASS_NAME, "Alert", param1, param2, param3, param4);
	}
}
