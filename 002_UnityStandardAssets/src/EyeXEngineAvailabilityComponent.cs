using UnityEngine;

/// <summary>
/// This component provides simple availability checking for the EyeX Engine. If the EyeX Engine can not be
/// found an error message is shown in Unity's console. The check is based on the availability checking logic
/// of the EyeX SDK.
/// </summary>
[AddComponentMenu("Tobii EyeX/EyeX Engine Availability")]
public class EyeXEngineAvailabilityComponent : MonoBehaviour
{
    /// <summary>
    /// EyeX Engine is available on this system. This property is false until the Awake method has been invoked on this instance.
    /// </summary>
    public bool IsEyeXAvailable { get; private set; }

    private void Awake()
    {
        // Every state except NotAvailable counts as available.
        IsEyeXAvailable = EyeXHost.EyeXAvailability != EyeXEngineAvailability.NotAvailable;
    }
}
