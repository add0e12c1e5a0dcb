using UnityEngine;

namespace Assets.Scripts.Battle.VehicleControllers.VehiclesComponents
{
    /// <summary>
    /// A vehicle's gun for one kind of shell: each shot heats it, it cools with time, and it
    /// fires only while one more shot does not overheat it.
    /// </summary>
    public class VehicleWeapon
    {
        private readonly VehicleController _owner;
        private readonly GunShellInfo.ShellType _shellType;

        public VehicleWeapon(VehicleController owner, GunShellInfo.ShellType shellType)
        {
            _owner = owner;
            _shellType = shellType;
        }

        /// <summary>From 0, cold, to 1, overheated.</summary>
        public float Heat { get; private set; }

        public bool IsReady
        {
            get { return Heat + _owner.GetHeating(_shellType) <= 1f; }
        }

        public void RegisterShot()
        {
            Heat += _owner.GetHeating(_shellType);
        }

        public void Cool(float deltaTime)
        {
            Heat = Mathf.Max(0f, Heat - _owner.GetCooling(_shellType) * deltaTime);
        }
    }
}
