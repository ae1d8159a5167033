/*
 * Which side a bridge is drawn for; left, at 0, is the default.
 */
namespace TimeManagerEngine
{
    public enum BridgeVisualType
    {
        left,
        right
    }
}
