/*
 * Turns a UI Button into a gaze dwell button. On its first Update it finds the Button and
 * registers a gaze interactor under the button's name. After that, each frame asks the host
 * whether that interactor has gaze. When gaze starts, it records the time and swaps the sprite. If
 * gaze lasts longer than 1.5 seconds, it restores the sprite and fires onClick. Disabling
 * unregisters the interactor and clears the button, so the next enable registers again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DwellButton : MonoBehaviour
{
    private const int DwellClickTimeInMs = 1500;
    private Button _button;
    private EyeXHost _eyeXHost;
    private DateTime _timestamp;
    private bool _hasGaze;

    private void Awake()
    {
        _eyeXHost = EyeXHost.GetInstance();
    }

    private void Update()
    {
        if (_button != null)
        {
            // The interactor is looked up by the same name used at registration.
            ExecuteButton(_button, _eyeXHost.GetInteractor(_button.name));
        }
        else
        {
            _button = gameObject.GetComponent<Button>();

            // The screen rectangle is computed once here, so the interactor keeps this position if
            // the button later moves.
            CreateInteractor(_eyeXHost, _button, _button.name, 0);
        }

    }

    private void OnDisable()
    {
        if (_button != null)
        {
            _eyeXHost.UnregisterInteractor(_button.name);
        }

        // Clearing the button makes Update register a fresh interactor after re-enabling.
        _button = null;
    }
    private void ExecuteButton(Button button, EyeXInteractor interactor)
    {
        if (interactor.HasGaze())
        {
            if (!_hasGaze)
            {
                _hasGaze = true;
                _timestamp = DateTime.UtcNow;

            
                //Change Image
                var sprite = Resources.Load<Sprite>("Sprites/Buttons/" + button.image.sprite.name.Replace("1", "2"));
                button.image.sprite = sprite;

            }

            // The comparison is strict, so the click needs more than 1500 ms of gaze. RemoveGaze
            // clears the flag, so steady gaze restarts the timer and clicks again every 1.5 s.
            if (DateTime.UtcNow - _timestamp > TimeSpan.FromMilliseconds(DwellClickTimeInMs))
            {
                RemoveGaze(button);
                button.onClick.Invoke();
            }
        }

        else if (_hasGaze)
        {
            RemoveGaze(button);

        }
    }

    private void RemoveGaze(Button button)
    {
        // This reverses the swap made when gaze began, turning each "2" in the name back into "1".
        var sprite = Resources.Load<Sprite>("Sprites/Buttons/" + button.image.sprite.name.Replace("2", "1"));
        button.image.sprite = sprite;

        if (_hasGaze)
        {
            _hasGaze = false;
        }

    }

    public static void CreateInteractor(EyeXHost eyeXHost, Button button, string interactorId, int delayTime)
    {
        //Create Interactor
        var rectTransform = button.GetComponent<RectTransform>();
        var interactor = new EyeXInteractor(interactorId, "_RootId");

        // Rectangle
        interactor.EyeXBehaviors.Add(new EyeXGazeAware { DelayTime = delayTime });
        interactor.Location = new ProjectedRect
        {
            isValid = true,
            rect = GetScreenRect(rectTransform),
            relativeZ = 1000
        };

        eyeXHost.RegisterInteractor(interactor);

    }

    /// <summary>
    /// Builds the screen-space bounding box of a RectTransform as a Rect with a top-left origin.
    /// </summary>
    public static Rect GetScreenRect(RectTransform rectTransform)
    {
        var corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        var xMin = float.PositiveInfinity;
        var xMax = float.NegativeInfinity;
        var yMin = float.PositiveInfinity;
        var yMax = float.NegativeInfinity;

        // Taking the min and max over all four corners still gives a bounding box when the
        // transform is rotated.
        for (var i = 0; i < 4; i++)
        {
            // For Canvas mode Screen Space - Overlay there is no Camera; best solution I've found
            // is to use RectTransformUtility.WorldToScreenPoint with a null camera.

            var screenCoordinate = RectTransformUtility.WorldToScreenPoint(null, corners[i]);

            if (screenCoordinate.x < xMin)
            {
                xMin = screenCoordinate.x;
            }
            if (screenCoordinate.x > xMax)
            {
                xMax = screenCoordinate.x;
            }
            if (screenCoordinate.y < yMin)
            {
                yMin = screenCoordinate.y;
            }
            if (screenCoordinate.y > yMax)
            {
                yMax = screenCoordinate.y;
            }
        }

        var width = xMax - xMin;
        var height = yMax - yMin;

        // Unity screen y grows upward, so the top is flipped to measure from the screen top. With
        // height 1080, yMin 100 and height 50, y is 930.
        var result = new Rect(xMin, Screen.height - yMin - height, width, height);

        return result;
    }
}
