/*
 * Plays a building upgrade effect: Create adds the effect prefab under a parent, and Ready places
 * it at a fixed local position and starts its animation, whose end callback destroys the object.
 */
using UnityEngine;
using System;

public class EffectBuildingUpgrade : MonoBehaviour 
{
    public AnimationStep m_animation;
	// Use this for initialization

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void Create(GameObject parent)
    { 
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Effects/EffectBuildingUpgrade", 1);
    }

    void Ready(System.Object param)
    {
        EffectBuildingUpgrade script = GetComponent<EffectBuildingUpgrade>();
        gameObject.transform.localPosition = new Vector3(1.25f, 1.25f, 1f);
        script.m_animation.InitAnimation(string.Empty, 5, script.AnimationEndF);
    }

    void AnimationEndF()
    {
        Destroy(gameObject);
    }
}
