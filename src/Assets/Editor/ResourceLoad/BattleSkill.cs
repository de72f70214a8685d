/*
 * Gives a skill icon its visual feedback. Update brightens the icon's sprite from black back to
 * white over SKILLTIME seconds whenever m_fColor is below 1. When CastOnce's effect prefab loads,
 * it sets m_fColor to 0 and plays a one-shot frame animation over the icon. AnimateNewSkill is a
 * coroutine: after a delay it moves the icon to the world origin, spins and fades three effect
 * sprites there, and then tweens the icon back to its saved local position.
 */
using UnityEngine;
using System.Collections;

public class BattleSkill : MonoBehaviour 
{
	float m_fColor = 1;
	
	Color m_Color = Color.white;
	
	const float SKILLTIME = 1;
	
	UISprite m_SP;
	
	// Use this for initialization
	void Start () 
	{
		m_SP = GetComponent<UISprite>();
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// The value rises by deltaTime/SKILLTIME each frame. At 60 fps that is about 0.0167 per
		// frame, so going from 0 to 1 takes about 60 frames, or one second. Any overshoot above 1
		// is clamped on the next frame.
		if(m_fColor < 1)
		{
			m_fColor += Time.deltaTime/SKILLTIME;
		}
		else
		{
			m_fColor = 1;
		}
		
		m_Color.r = m_Color.g = m_Color.b = m_fColor;
		m_SP.color = m_Color;
	}
	
	
	public void CastOnce()
	{
		AssetBundleLoader.AddChild ( transform.parent.gameObject, 
			"DynamicPrefabs/SkillEffects/SkillEffect", null, (GameObject go)=>
			{
				//此时激活释放技能效果
				m_fColor = 0;
				
				GameObject CastFx = go;
				
				
				
				CastFx.name = "SkillIconFx";
				//集能效果只用load一个帧动画资源.帧动画已经排序所以按顺序来显示就是了...
				AssetBundleLoader.LoadAtlas(
					"DynamicPrefabs/UIEffects/ui_box", null, new AssetBundleLoader.DelegateAtlas
					(
						(UIAtlas atlas, UISprite sp)=>
						{
							// The sprite argument is replaced with the effect object's own
							// UISprite. The effect keeps this icon's x and y and is placed at z
							// -3.
							sp = CastFx.GetComponent<UISprite>();
							sp.atlas = atlas;
							CastFx.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -3);
							sp.depth = 3;
							sp.spriteName = "jnq_1";
							sp.MakePixelPerfect();
							UISpriteAnimationEx anim = sp.GetComponent<UISpriteAnimationEx>();
							// Any animation left from an earlier cast is destroyed before a new
							// one is added. The new one plays once at 5 fps, starting from jnq_1.
							if(null != anim)
							{
								Destroy(anim);
							}
							anim = sp.gameObject.AddComponent<UISpriteAnimationEx>();
							anim.mFPS = 5;
							anim.SetDefaultSprite("jnq_1");
							anim.SetCurSprite("jnq_", false);
							anim.AniOnce();
						}
					)
				);
			}
		);
	}
	
	//帧动画...不过只用了旋转的动画
	
	public IEnumerator AnimateNewSkill(float delay)
	{
		yield return new WaitForSeconds(delay);
		UISprite spSkill = GetComponent<UISprite>();
		
		// v3Local is saved so the icon can return there when the tweens finish. The icon moves to
		// the world origin but keeps its z value.
		Vector3 v3Local=spSkill.cachedTransform.localPosition, v3Ori = spSkill.cachedTransform.position;
		spSkill.cachedTransform.position = new Vector3(0, 0, v3Ori.z);
		
		UISprite[] spEff = new UISprite[3];
		spEff[0]=NGUITools.AddSprite(spSkill.cachedTransform.parent.gameObject, null, "4016_1");
		spEff[1]=NGUITools.AddSprite(spSkill.cachedTransform.parent.gameObject, null, "4016_2");
		spEff[2]=NGUITools.AddSprite(spSkill.cachedTransform.parent.gameObject, null, "4016_3");
		// The first two copies are turned 60 and 30 degrees, so the three sprites start at
		// different angles.
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/UIEffects/ui_4016", spEff[0], (UIAtlas atlas, UISprite sp)=>
		{
			sp.cachedTransform.Rotate(new Vector3(0, 0, 60));
		});
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/UIEffects/ui_4016", spEff[1], (UIAtlas atlas, UISprite sp)=>
		{
			sp.cachedTransform.Rotate(new Vector3(0, 0, 30));
		});
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/UIEffects/ui_4016", spEff[2]);
		float dura = 1.0f;
		foreach(UISprite sp in spEff)
		{
			sp.MakePixelPerfect();
			sp.cachedTransform.position = new Vector3(0, 0, v3Ori.z);
			sp.cachedTransform.localPosition += new Vector3(0, 0, 1);
			// Each effect sprite rotates to -120 degrees over dura while fading to alpha 0, and it
			// destroys itself when the rotation ends.
			TweenRotation.Begin(sp.gameObject, dura, Quaternion.Euler(0, 0, -120)).onFinished=
			delegate(UITweener tween) {
				Destroy(tween.gameObject);
			};
			TweenAlpha.Begin(sp.gameObject, dura, 0).method=UITweener.Method.EaseIn;
		}
		
		// Tweening to the current local position only holds the icon still for dura + 0.25
		// seconds. After that, effect animations under the parent are deleted and the icon eases
		// back to v3Local over one second.
		TweenPosition.Begin(spSkill.gameObject, dura+0.25f, spSkill.cachedTransform.localPosition).onFinished =
		delegate(UITweener tween) {
			GlobalMethod.DeleteEffectAnimation(spSkill.cachedTransform.parent.gameObject);
			TweenPosition tp = TweenPosition.Begin(tween.gameObject, 1, v3Local);
			tp.method=UITweener.Method.EaseOut;
		};
	}
}
