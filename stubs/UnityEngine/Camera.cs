// Stand-in for the Unity engine: Camera, an orthographic camera as NGUI uses it (Camera.main, screen <-> world by plain orthographic maths, pixelRect).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // 正交相机的半高 (世界单位); NGUI 的 UI 相机为 1
        public float orthographicSize = 1f;

        // 第一个启用的相机, 优先带 MainCamera 标签的
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera cam = (Camera)o;
                    if (!cam.enabled)
                        continue;
                    if (cam.tag == "MainCamera")
                        return cam;
                    if (first == null)
                        first = cam;
                }
                return first;
            }
        }

        // 整个屏幕
        public Rect pixelRect
        {
            get { return new Rect(0f, 0f, Screen.width, Screen.height); }
        }

        // 屏幕像素 (z 为到相机的距离) -> 世界坐标
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float unit = PixelsPerUnit(r);
            Vector3 local = new Vector3((position.x - r.x - r.width * 0.5f) / unit, (position.y - r.y - r.height * 0.5f) / unit, position.z);
            return transform.position + transform.rotation * local;
        }

        // 世界坐标 -> 屏幕像素 (z 为到相机的距离)
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float unit = PixelsPerUnit(r);
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x * unit + r.x + r.width * 0.5f, local.y * unit + r.y + r.height * 0.5f, local.z);
        }

        // 世界坐标 -> 视口 (左下 0,0 到右上 1,1)
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            Vector3 screen = WorldToScreenPoint(position);
            return new Vector3(r.width == 0f ? 0f : (screen.x - r.x) / r.width, r.height == 0f ? 0f : (screen.y - r.y) / r.height, screen.z);
        }

        private float PixelsPerUnit(Rect r)
        {
            return orthographicSize == 0f ? 1f : r.height * 0.5f / orthographicSize;
        }
    }
}
