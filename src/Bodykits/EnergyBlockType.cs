/*
 * Kinds of energy block a decal's kit places; None places no block.
 */
namespace Bodykits
{
    public enum EnergyBlockType
    {
        None,
        BigBlue,
        SmallBlue
    }
}
