using System.Collections.Generic;

/// <summary>
/// The vehicles of the current battle.
/// </summary>
public static class BattleController
{
    /// <summary>The local player's own vehicle.</summary>
    public static VehicleController MyVehicle;

    /// <summary>Every vehicle by its player id.</summary>
    public static readonly Dictionary<int, VehicleController> allVehicles = new Dictionary<int, VehicleController>();
}
