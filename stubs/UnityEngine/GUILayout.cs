// Stand-in for the Unity engine: GUILayout (immediate-mode debug GUI); there is no screen, so nothing is drawn.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Label(string text)
        {
        }
    }
}
