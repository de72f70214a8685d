/*
 * Pops up a floating damage number that scales in, holds, fades and then destroys itself. Create
 * loads the prefab, adds an instance under a parent, sets its text with a leading minus sign and
 * starts ScaleAnimation. The scale tween's finish calls AlphaAnimation, which waits half a second,
 * adds a fade tween to every child sprite and removes the scale tween; the fade's finish destroys
 * the whole object.
 */
using UnityEngine;
using System.Collections;

public class HurtAnimation : MonoBehaviour
{
	const string PATH_HURT_ANIMATION = "DynamicPrefabs/WorldBoss/HurtAnimation";
	public Number hurtValue;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	void ScaleAnimation ()
	{
		TweenScale scale = gameObject.AddComponent<TweenScale>();
		scale.method = UITweener.Method.EaseIn;
		scale.from = Vector3.zero;
		scale.to = Vector3.one;
		scale.eventReceiver = gameObject;
		scale.onFinished = AlphaAnimation;
		// Grows from zero to full size over 0.3 seconds; the finish callback passes the tween on
		// to AlphaAnimation.
		scale.duration = 0.3f;
	}
	
	void AlphaAnimation (UITweener tween)
	{
		StartCoroutine(WaitToDestroy(0.5f, tween));
	}
	
	IEnumerator WaitToDestroy(float waitTime, UITweener tween)
	{
		yield return new WaitForSeconds(waitTime);
		// The fade is skipped if the tween was destroyed during the wait.
		if(tween != null)
		{
			UISprite[] sps = transform.GetComponentsInChildren<UISprite>();
			foreach(UISprite sp in sps)
			{
				TweenAlpha tweenAlpha = sp.gameObject.AddComponent<TweenAlpha>();
				tweenAlpha.from = 1f;
				tweenAlpha.to = 0.0f;
				tweenAlpha.eventReceiver = gameObject;
				// Every sprite's fade calls AlphaFinish, so the first fade to finish destroys the
				// object.
				tweenAlpha.onFinished = AlphaFinish;
				tweenAlpha.duration = 0.5f;
			}	
			
			Destroy(tween);
		}
	}
	
	void AlphaFinish(UITweener tween)
	{
		Destroy(tween);
		Destroy(gameObject);
	}
	
	public void StartAnimation ()
	{
		ScaleAnimation();
	}
	
	public static void Create(GameObject parent, int hurt, Vector3 pos)
	{
		AssetBundleLoader.LoadPrefab(PATH_HURT_ANIMATION, delegate(GameObject go) {
			GameObject animationGo = AssetBundleLoader.AddChild(PATH_HURT_ANIMATION, parent);
			HurtAnimation animation = animationGo.GetComponent<HurtAnimation>();
			// Starts at zero scale so the instance does not show at full size before the tween
			// begins.
			animationGo.transform.localScale = Vector3.zero;
			animation.hurtValue.SetValue("-" + hurt);
			animation.StartAnimation();
			
			animationGo.transform.localPosition = pos;
		});
	}
}
