/*
 * Animates a fire sprite each frame: it steps through three frames of mFireDelay seconds, sliding
 * down 7 units per frame, and fades to 80% alpha within a frame. E.g. frame 1 halfway through
 * gives y = -10.5 and alpha 0.9.
 */
using UnityEngine;

public class FireEffect : MonoBehaviour {
	
	public UISprite mSpriteFire;
	
	private int mCurFrame;
	public float mFireDelay = 0.25f;
	private float mTimeDelay = 0;
	private float mTimeCount = 0;
	private int mFireFrame = 3;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		FireAnimation();
	}
	
	void FireAnimation(){
		mSpriteFire.transform.localPosition = new Vector3(0, -mCurFrame * 7 - mTimeDelay * 7 / mFireDelay, 0 );		
		mSpriteFire.color = new Color(Color.white.r ,Color.white.g ,Color.white.b ,Color.white.a * ( 1 - mTimeCount / mFireDelay*0.2f));
		mTimeCount += Time.deltaTime;
		mTimeDelay += Time.deltaTime;
		
		if (mTimeDelay >= mFireDelay)
		{
			mTimeCount = 0;
			mTimeDelay = 0;
			if (mCurFrame < mFireFrame - 1)
							mCurFrame++;
			else
				mCurFrame = 0;
		}
		
	}
}
