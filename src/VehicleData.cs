using System;

/// <summary>
/// Who plays a vehicle and how it is set up for this battle.
/// </summary>
[Serializable]
public class VehicleData
{
    public int playerId;
    public int teamId;
    public int decalId;

    /// <summary>How fast the spine turns, in percent of the camera's turning speed.</summary>
    public float spineRotationPercentagesSpeed = 100f;
}
