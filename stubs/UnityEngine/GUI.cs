// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; the boxes of a frame are
// listed in Engine.Boxes.
namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();

        /// <summary>
        /// The text is ignored here; Unity's GUI.Box draws it inside the box.
        /// </summary>
        public static void Box(Rect position, string text)
        {
            Engine.Boxes.Add(position);
        }
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle();
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
            normal = new GUIStyleState();
            border = new RectOffset();
        }

        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { background = other.normal.background };
            border = other.border;
        }

        public GUIStyleState normal { get; set; }

        public RectOffset border { get; set; }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    public class RectOffset
    {
        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }

        public int right { get; set; }

        public int top { get; set; }

        public int bottom { get; set; }
    }
}
