using UnityEngine;

namespace Assets.Scripts.Battle.VehicleControllers.VehiclesComponents
{
    /// <summary>
    /// A wheel of a vehicle.
    /// </summary>
    public class Wheel : MonoBehaviour
    {
    }
}
