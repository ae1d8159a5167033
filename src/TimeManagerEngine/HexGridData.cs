/*
 * Declares an empty data class with no fields or methods.
 */
namespace TimeManagerEngine
{
    public class HexGridData
    {
    }
}
