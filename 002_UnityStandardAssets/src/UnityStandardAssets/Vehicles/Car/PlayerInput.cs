namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// How a player drives; stored in PlayerPrefs as these ints.
    /// </summary>
    public enum PlayerInput
    {
        Keyboard = 0,
        EyeTracking = 1,
        Both = 2
    }
}
