using System;
using UnityEngine;

namespace Bodykits
{
    [Serializable]
    public class BlocksKitContainer
    {
        [SerializeField] private BlocksKit[] _kits;

        /// <summary>
        /// The first kit of the decal; a decal without a kit gets one with no blocks.
        /// </summary>
        public BlocksKit GetBlocksKitByDecalId(int decalId)
        {
            if (_kits != null)
            {
                foreach (var kit in _kits)
                {
                    if (kit.decalId == decalId)
                    {
                        return kit;
                    }
                }
            }

            return new BlocksKit { decalId = decalId };
        }
    }
}
