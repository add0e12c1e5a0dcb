using System;

namespace Bodykits
{
    /// <summary>
    /// The energy blocks that one decal puts on the robot: one in the centre and a pair on the sides.
    /// </summary>
    [Serializable]
    public struct BlocksKit
    {
        public int decalId;
        public EnergyBlockType blockInCenter;
        public EnergyBlockType blocksOnSides;
    }
}
