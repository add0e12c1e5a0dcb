using System;

namespace Assets.Scripts.Battle.VehicleControllers.VehiclesComponents
{
    /// <summary>
    /// Where a vehicle's shield shows.
    /// </summary>
    [Serializable]
    public class ShieldPointInfo
    {
    }
}
