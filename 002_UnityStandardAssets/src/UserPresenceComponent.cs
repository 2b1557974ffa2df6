using UnityEngine;

/// <summary>
/// This component provides a simple way to check if the user is present in front of the screen.
/// </summary>
[AddComponentMenu("Tobii EyeX/User Presence")]
public class UserPresenceComponent : MonoBehaviour
{
    private EyeXHost _eyexHost;

    /// <summary>
    /// User presence is known. This property is false until Start has been invoked on this component.
    /// </summary>
    public bool IsValid { get; private set; }

    /// <summary>
    /// User is present in front of the screen. This property is false unless the user presence is known, i.e. when IsValid is true.
    /// </summary>
    public bool IsUserPresent { get; private set; }

    public EyeXGazeTracking GazeTracking { get; private set; }

    private void Start()
    {
        // Update relies on this host, which Unity sets before the first Update through Start.
        _eyexHost = EyeXHost.GetInstance();
    }

    private void Update()
    {
        var userPresence = _eyexHost.UserPresence;
        // Unknown presence sets both IsValid and IsUserPresent to false.
        IsValid = userPresence != EyeXUserPresence.Unknown;
        IsUserPresent = userPresence == EyeXUserPresence.Present;
        GazeTracking = _eyexHost.GazeTracking;
    }
}
