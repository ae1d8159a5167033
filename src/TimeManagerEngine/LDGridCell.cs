/*
 * One grid cell entry passed to HexGrid.LoadData: type, index and i/j position.
 */
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class LDGridCell
    {
        public int cell_type { get; set; }
        public int cell_index { get; set; }
        public int index_i { get; set; }
        public int index_j { get; set; }
    }
}
