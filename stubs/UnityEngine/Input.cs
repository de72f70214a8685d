// Stand-in for the Unity engine: Input with no device (no touches, no keys, no mouse buttons); the example may set the touches and the mouse position. Taps reach NGUI through the example instead.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Ended = 3,
    }

    public enum KeyCode
    {
        Escape = 27,
        F1 = 282,
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }
    }
}
