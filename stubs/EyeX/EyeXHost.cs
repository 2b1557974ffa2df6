// Stand-in for the eye-tracker SDK's host: the device isn't here, so the host program feeds the
// gaze point in display pixels (or none), the tracking state, the user presence, the engine
// availability and the activation key; interactors and data providers answer from them.
using System.Collections.Generic;
using Tobii.EyeX.Framework;
using UnityEngine;

namespace Tobii.EyeX.Framework
{
    public enum GazePointDataMode
    {
        LightlyFiltered
    }
}

public enum EyeXGazeTracking
{
    GazeNotTracked,
    GazeTracked
}

public enum EyeXUserPresence
{
    Unknown,
    NotPresent,
    Present
}

public enum EyeXEngineAvailability
{
    NotAvailable,
    NotRunning,
    Running
}

public interface IEyeXDataProvider<T>
{
    T Last { get; }

    void Start();
}

public class EyeXHost
{
    private static EyeXHost _instance;

    private readonly Dictionary<string, EyeXInteractor> _interactors = new Dictionary<string, EyeXInteractor>();
    private readonly EyeXViewportBoundsProvider _viewportBoundsProvider = new UnityPlayerViewportBoundsProvider();

    static EyeXHost()
    {
        EyeXAvailability = EyeXEngineAvailability.Running;
    }

    private EyeXHost()
    {
    }

    public static EyeXEngineAvailability EyeXAvailability { get; set; }

    /// <summary>For the host: where the user looks on the display, in pixels; null for no gaze.</summary>
    public Vector2? DisplayGazePoint { get; set; }

    public EyeXGazeTracking GazeTracking { get; set; }

    public EyeXUserPresence UserPresence { get; set; }

    /// <summary>For the host: the activation key is held.</summary>
    public bool IsActivationKeyDown { get; set; }

    /// <summary>The host itself pans and activates the interactors.</summary>
    public EyeXHost PannableHub
    {
        get { return this; }
    }

    public EyeXHost ActivationHub
    {
        get { return this; }
    }

    /// <summary>The gaze point mapped into the game's viewport.</summary>
    public EyeXGazePoint GazePoint
    {
        get
        {
            if (DisplayGazePoint == null)
            {
                return new EyeXGazePoint();
            }

            var bounds = _viewportBoundsProvider.GetViewportBounds();
            var point = DisplayGazePoint.Value;
            return new EyeXGazePoint(new Vector2((point.x - bounds.x) * Screen.width / bounds.width, (point.y - bounds.y) * Screen.height / bounds.height));
        }
    }

    public static EyeXHost GetInstance()
    {
        return _instance ?? (_instance = new EyeXHost());
    }

    public IEyeXDataProvider<EyeXGazePoint> GetGazePointDataProvider(GazePointDataMode mode)
    {
        return new GazePointDataProvider(this);
    }

    public void RegisterInteractor(EyeXInteractor interactor)
    {
        _interactors[interactor.Id] = interactor;
    }

    public EyeXInteractor GetInteractor(string interactorId)
    {
        EyeXInteractor interactor;
        _interactors.TryGetValue(interactorId, out interactor);
        return interactor;
    }

    public void UnregisterInteractor(string interactorId)
    {
        _interactors.Remove(interactorId);
    }

    public bool GetIsActivated(string interactorId)
    {
        return IsActivationKeyDown && IsGazed(interactorId);
    }

    public ActivationFocusState GetActivationFocusState(string interactorId)
    {
        if (!IsGazed(interactorId))
        {
            return ActivationFocusState.None;
        }

        return IsActivationKeyDown ? ActivationFocusState.HasActivationFocus : ActivationFocusState.HasTentativeActivationFocus;
    }

    private bool IsGazed(string interactorId)
    {
        var interactor = GetInteractor(interactorId);
        return interactor != null && interactor.IsGazed;
    }

    private class GazePointDataProvider : IEyeXDataProvider<EyeXGazePoint>
    {
        private readonly EyeXHost _host;
        private bool _started;

        public GazePointDataProvider(EyeXHost host)
        {
            _host = host;
        }

        public EyeXGazePoint Last
        {
            get { return _started ? _host.GazePoint : new EyeXGazePoint(); }
        }

        public void Start()
        {
            _started = true;
        }
    }
}

/// <summary>A gaze point in the game's viewport: GUI with y down, Screen with y up.</summary>
public struct EyeXGazePoint
{
    public EyeXGazePoint(Vector2 gui) : this()
    {
        GUI = gui;
        IsValid = true;
    }

    public bool IsValid { get; private set; }

    public Vector2 GUI { get; private set; }

    public Vector2 Screen
    {
        get { return new Vector2(GUI.x, UnityEngine.Screen.height - GUI.y); }
    }

    public bool IsWithinScreenBounds
    {
        get { return IsValid && new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height).Contains(GUI); }
    }
}
