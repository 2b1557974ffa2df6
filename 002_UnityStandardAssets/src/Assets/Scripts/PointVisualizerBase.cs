/*
 * Draws a square coloured box centred on a gaze point through Unity's immediate-mode GUI, so it
 * must run inside OnGUI.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class PointVisualizerBase : MonoBehaviour
	{
		private EyeSmoothingFilter _eyeSmoothingFilter = new EyeSmoothingFilter(1, 1); 

        protected void DrawGUI(EyeXGazePoint gazePoint, float size, Color color, string title)
		{
			// The shared box style is saved and put back after drawing, so other GUI code does not
			// get the coloured style.
			var temp = GUI.skin.box;
			GUI.skin.box = CreateBoxStyle(color);
			if (gazePoint.IsWithinScreenBounds)
			{
                var screenPosition = gazePoint.GUI;

				// Half the size is taken from each side to centre the box. Size 20 at (100,50)
				// gives a Rect of (90,40,20,20).
				GUI.Box(new Rect(screenPosition.x - size / 2, screenPosition.y - size / 2, size, size), title);
			}
			// The box's texture is made for this one box, so it goes once the box is drawn.
			Destroy(GUI.skin.box.normal.background);
			GUI.skin.box = temp;
		}

		private GUIStyle CreateBoxStyle(Color color)
		{
			var temp = new GUIStyle(GUI.skin.box);
			var t = new Texture2D(1, 1);
			t.SetPixel(0, 0, color);
			t.Apply();
			temp.normal.background = t;
			// With zero borders the single-pixel texture stretches over the whole box.
			temp.border = new RectOffset(0, 0, 0, 0);
			return temp;
		}
	}
}
