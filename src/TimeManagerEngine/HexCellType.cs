/*
 * Integer codes for the cell types HexCell stores and matches in SetCellTile; Grass, code 0, has
 * no sprite name, so its renderer is hidden.
 */
namespace TimeManagerEngine
{
    public class HexCellType
    {
        public const int kCell_Grass = 0;
        public const int kCell_Road = 1;
        public const int kCell_Water = 2;
        public const int kCell_Ground = 3;
        public const int kCell_Road_Alternative = 4;
        public const int kCell_Water_Alternative = 5;
        public const int kCell_Ground_Alternative = 6;

        public const int kCellTypesNum = 7;
    }
}
