using UnityEngine;

/// <summary>
/// A fire button of the battle screen; it shows the weapon reloading from the last shot.
/// </summary>
public class FireButton
{
    public float ReloadingStartTime { get; private set; } = float.NegativeInfinity;

    /// <summary>Starts the reloading look at once, before the shot is confirmed.</summary>
    public void SimulateReloading()
    {
        ReloadingStartTime = Time.time;
    }
}
