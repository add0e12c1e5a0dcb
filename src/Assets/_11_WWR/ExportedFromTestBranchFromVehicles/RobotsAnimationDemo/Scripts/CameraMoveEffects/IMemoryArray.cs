namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects
{
    /// <summary>
    /// Keeps the last values up to its size; a new value past the size drops the oldest one.
    /// </summary>
    public interface IMemoryArray<TValue, TSumm>
    {
        void AddNew(TValue value);

        TValue GetOldestElement();

        TSumm GetSumm();
    }
}
