/*
 * Keeps mGrainNum spark sprites as children named by their index, each with a Grain component.
 * Start creates all of them. In Update, any grain whose move() returns false is set up again
 * through GrainCreate with its index, and the child that already exists is reused. Each setup
 * gives the grain a random velocity and a lifetime that fits the area's height, places it, and
 * starts fade and shrink tweens.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class FireGrain : MonoBehaviour {

    public int mGrainNum;                                                   //粒子的数量。
    public float mMaxVx;                                                    //粒子在水平方向的最大速度的绝对值。
    public float mMaxVy;                                                    //粒子在垂直方向的最大速度的绝对值。
    public Vector3 boundaryCenter;                                          //火花存在的区域的中心。
    public Vector3 boundarySize;                                            //火花存在的区域大小。

    List<Grain> mGrainList = new List<Grain>();

	void Start () {
        GrainCreate();
	}
	
	void Update ()
    {
        for(int i=0; i<mGrainList.Count; i++)
        {
            if(!mGrainList[i].move())
            {
                GrainCreate(i);
            }
        }
	}

    void GrainCreate()
    {
        for(int i=0; i<mGrainNum; i++)
        {
            int num = i;
            GrainCreate(num);
        }
    }
    void GrainCreate(int num)
    {
        GameObject go;
        // The child's name is its index, so a respawn finds the old object here instead of loading
        // a new one.
        Transform tf = transform.FindChild(num.ToString());
        bool tag = false;
        AssetBundleLoader.DelegateAdded added = (GameObject param) =>
        {
            go = param;
            go.name = num.ToString();
            UISprite sprite = go.GetComponent<UISprite>();
            sprite.MakePixelPerfect();
            if (tf == null)
            {
                // On first creation, indices outside 5 to 18 start at zero scale. The later
                // multiply by a scale of one keeps them there.
                if (num > 18 || num < 5)
                {
                    sprite.transform.localScale = Vector3.zero;
                }
            }
            sprite.color = Color.white;
            Grain gb = go.GetComponent<Grain>();
            if (gb == null)
            {
                gb = go.AddComponent<Grain>();
            }
            Vector3 scale = new Vector3();
            
            LimitGrain(num, ref gb.Vx, ref gb.Vy, ref gb.time, ref scale);

            sprite.transform.localScale = new Vector3(scale.x * sprite.transform.localScale.x, scale.y * sprite.transform.localScale.y, 1.0f);

            // X lies between −(center.x + size.x/2) and center.x + size.x/2. For example, with
            // center.x 0 and size.x 200, x falls in −100 to 100, and y falls in 0 to 50.
            gb.pos = new Vector3(Random.Range(-boundaryCenter.x - boundarySize.x / 2, boundaryCenter.x + boundarySize.x / 2), Random.Range(0,50), 0);
            gb.boundaryCenter = boundaryCenter;
            gb.boundarySize = boundarySize;
            go.transform.localPosition = gb.pos;

            // Fade and shrink both run for three seconds less than the lifetime. For example,
            // size.y 300 and vy 50 give a lifetime of 6, so the tweens last 3 seconds.
            TweenAlpha.Begin(go, gb.time-3, 0);
            TweenScale.Begin(go, gb.time-3, Vector3.zero);
            
            // Only newly loaded grains are added. Reused children are already in the list, so they
            // are not added twice.
            if (tag)
            {
                mGrainList.Add(gb);
            }
        };

        if (tf == null)
        {
            tag = true;
            AssetBundleLoader.AddChild(this.gameObject, "DynamicPrefabs/WindowPrefab/Grain", null, added);
        }
        else
        {
            tag = false;
            added(tf.gameObject);
        }
    }
    //按最大速度给粒子随机的水平/垂直(向上)速度, 存在时间取以该速度穿过火花区域高度的时间, 大小保持预制体原样
    void LimitGrain(int num, ref float vx, ref float vy, ref float time, ref Vector3 scale)
    {
        vx = RandomValue(1, (int)mMaxVx);
        vy = Mathf.Abs(RandomValue(1, (int)mMaxVy));
        time = boundarySize.y / vy;
        scale = Vector3.one;
    }
    int RandomValue(int min, int max)
    {
        max = Mathf.Abs(max);
        // The integer range leaves out max, so the result is −max to max−1. Zero becomes 1, so vy
        // is never 0 when the lifetime divides by it. A value smaller than min keeps its sign and
        // is raised to ±min; for example, min 3 and −2 give −3.
        int ret = Random.Range(-max, max);
        ret = ret == 0 ? 1 : ret;
        ret = Mathf.Abs(ret) >= min ? ret : (ret / Mathf.Abs(ret)) * min;

        return ret;
    }
}
