namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// The car colours; each names a Materials/SkyCarBody material.
    /// </summary>
    public enum CarColor
    {
        Black,
        White,
        Red,
        Blue
    }
}
