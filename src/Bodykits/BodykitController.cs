using UnityEngine;

namespace Bodykits
{
    /// <summary>
    /// The body kit a vehicle wears.
    /// </summary>
    public class BodykitController : MonoBehaviour
    {
    }
}
