/*
 * A moving particle. move advances pos by a constant velocity scaled by frame time, writes it to
 * the local position, and counts down time, returning false once the lifetime reaches zero so the
 * caller can stop it. PointInRect tests a point against an axis-aligned box given by its center
 * and size, with the edges counted as inside.
 */
using UnityEngine;

public class Grain : MonoBehaviour
{
    public float Vx;
    public float Vy;
    public float a;
    public Vector3 pos;
    public Vector3 boundaryCenter;
    public Vector3 boundarySize;
    public float time;
    private Vector3 startPos;

    void Start()
    {
        startPos = pos;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public bool move()
    {
        pos.x += Vx * Time.deltaTime;
        pos.y += Vy * Time.deltaTime;
        time -= Time.deltaTime;
        transform.localPosition = pos;
        if (time <= 0)
        {
      
            return false;
        }
        return true;
    }
    public static bool PointInRect(Vector3 pos, Vector3 center, Vector3 size)
    {
        float minX = center.x - size.x / 2.0f;
        float maxX = center.x + size.x / 2.0f;

        float minY = center.y + size.y / 2.0f;
        float maxY = center.y - size.y / 2.0f;

        if (pos.x <= maxX && pos.x >= minX && pos.y <= minY && pos.y >= maxY)
        {
            return true;
        }
        return false;
    }
}
