/*
 * The shell kinds, of which Usual is the only one.
 */
namespace Assets.Scripts.Battle.VehicleControllers
{
    public static class GunShellInfo
    {
        public enum ShellType
        {
            Usual
        }
    }
}
