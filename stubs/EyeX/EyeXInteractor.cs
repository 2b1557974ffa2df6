// Stand-in for the eye-tracker SDK's interactors and behaviours: gaze, pan and activation come
// from the gaze point that the host feeds to EyeXHost.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public interface IEyeXBehavior
{
}

public class EyeXGazeAware : IEyeXBehavior
{
    /// <summary>Milliseconds the gaze must stay before the interactor has gaze.</summary>
    public int DelayTime { get; set; }
}

[Flags]
public enum EyeXPanDirection
{
    None = 0,
    Left = 1,
    Right = 2,
    Up = 4,
    Down = 8,
    All = Left | Right | Up | Down
}

public enum EyeXPanningProfile
{
    Radial
}

public class EyeXPannable : IEyeXBehavior
{
    public EyeXPannable(EyeXHost pannableHub, EyeXPanDirection availableDirections, EyeXPanningProfile profile)
    {
        AvailableDirections = availableDirections;
    }

    public EyeXPanDirection AvailableDirections { get; private set; }
}

public enum ActivationFocusState
{
    None,
    HasTentativeActivationFocus,
    HasActivationFocus
}

public class EyeXActivatable : IEyeXBehavior
{
    public EyeXActivatable(EyeXHost activationHub)
    {
        ActivationHub = activationHub;
    }

    public EyeXHost ActivationHub { get; private set; }
}

/// <summary>Where an interactor lies, in GUI coordinates.</summary>
public struct ProjectedRect
{
    public bool isValid;
    public Rect rect;
    public float relativeZ;
}

public class EyeXInteractor
{
    private DateTime? _gazeSince;

    public EyeXInteractor(string interactorId, string parentId)
    {
        Id = interactorId;
        EyeXBehaviors = new List<IEyeXBehavior>();
    }

    public string Id { get; private set; }

    public IList<IEyeXBehavior> EyeXBehaviors { get; private set; }

    public ProjectedRect Location { get; set; }

    public bool AllowOverlap { get; set; }

    internal bool IsGazed
    {
        get
        {
            var gazePoint = EyeXHost.GetInstance().GazePoint;
            return Location.isValid && gazePoint.IsValid && Location.rect.Contains(gazePoint.GUI);
        }
    }

    /// <summary>True once the gaze has stayed on the location for the gaze-aware delay.</summary>
    public bool HasGaze()
    {
        var gazeAware = EyeXBehaviors.OfType<EyeXGazeAware>().FirstOrDefault();
        if (gazeAware == null || !IsGazed)
        {
            _gazeSince = null;
            return false;
        }

        _gazeSince = _gazeSince ?? DateTime.UtcNow;
        return DateTime.UtcNow - _gazeSince.Value >= TimeSpan.FromMilliseconds(gazeAware.DelayTime);
    }

    /// <summary>
    /// The gaze point's offset from the location's centre, -1 to 1 each way with up positive,
    /// kept to the pannable's available directions.
    /// </summary>
    public Vector2 GetPanVelocity()
    {
        var pannable = EyeXBehaviors.OfType<EyeXPannable>().FirstOrDefault();
        if (pannable == null || !IsGazed)
        {
            return new Vector2();
        }

        var rect = Location.rect;
        var gazePoint = EyeXHost.GetInstance().GazePoint.GUI;
        var x = (gazePoint.x - rect.center.x) / (rect.width / 2);
        var y = (rect.center.y - gazePoint.y) / (rect.height / 2);
        var directions = pannable.AvailableDirections;
        return new Vector2(
            x < 0 && (directions & EyeXPanDirection.Left) == 0 || x > 0 && (directions & EyeXPanDirection.Right) == 0 ? 0 : x,
            y > 0 && (directions & EyeXPanDirection.Up) == 0 || y < 0 && (directions & EyeXPanDirection.Down) == 0 ? 0 : y);
    }
}
