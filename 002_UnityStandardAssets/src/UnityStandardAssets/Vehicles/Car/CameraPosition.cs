namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// Which part of the screen a player's camera takes.
    /// </summary>
    public enum CameraPosition
    {
        Stretch,
        Left,
        Right
    }
}
