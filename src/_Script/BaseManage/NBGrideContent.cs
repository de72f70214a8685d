using UnityEngine;

/// <summary>
/// 排序的ui上添加的脚本
/// </summary>
public class NBGrideContent : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Only the finished tween is removed; the item stays.
    /// </summary>
    public void OnFinished(UITweener tween)
    {
        Destroy(tween);
    }
    public void OnScaleFinishedBig(UITweener tween)
    {
        Destroy(tween);
    }
    /// <summary>
    /// Ends a DeleteItem shrink by destroying the whole item.
    /// </summary>
    public void OnScaleFinishedSmall(UITweener tween)
    {
        Destroy(gameObject);
    }
}
