using Tobii.EyeX.Framework;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Draws the latest gaze point while the GazePoint setting is On; the menus show and hide it.
    /// </summary>
    public class GazePointVisualizer : PointVisualizerBase
    {
        private IEyeXDataProvider<EyeXGazePoint> _gazePointProvider;

        private void Awake()
        {
            _gazePointProvider = EyeXHost.GetInstance().GetGazePointDataProvider(GazePointDataMode.LightlyFiltered);
            _gazePointProvider.Start();
        }

        private void OnGUI()
        {
            if (PlayerPrefs.GetString("GazePoint") == "On")
            {
                DrawGUI(_gazePointProvider.Last, 40, new Color(1, 1, 1, 0.5f), string.Empty);
            }
        }
    }
}
