using UnityEngine;

namespace Bodykits
{
    /// <summary>
    /// The body kit a vehicle wears.
    /// </summary>
    public class BodykitController : MonoBehaviour
    {
        [SerializeField] private BlocksKitContainer _blocksKitContainer = new BlocksKitContainer();

        /// <summary>The energy blocks each decal puts on the vehicle.</summary>
        public BlocksKitContainer BlocksKitContainer
        {
            get { return _blocksKitContainer; }
        }
    }
}
