/*
 * Gives each neighbour direction a decimal weight of 10 to the power of its slot. A tile index
 * then records mismatching neighbours as ones in a six-digit number.
 */
using System;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class HexCellTileIndex
    {
        public static int kIndex_Up = (int)Math.Pow(10, HexCellNeighbour.kNeighbour_Up);
        public static int kIndex_RightUp = (int)Math.Pow(10, HexCellNeighbour.kNeighbour_RightUp);
        public static int kIndex_RightDown = (int)Math.Pow(10, HexCellNeighbour.kNeighbour_RightDown);
        public static int kIndex_Down = (int)Math.Pow(10, HexCellNeighbour.kNeighbour_Down);
        public static int kIndex_LeftDown = (int)Math.Pow(10, HexCellNeighbour.kNeighbour_LeftDown);
        public static int kIndex_LeftUp = (int)Math.Pow(10, HexCellNeighbour.kNeighbour_LeftUp);

        /// <summary>
        /// Entries are written in the same digit form as the weights above.
        /// </summary>
        public static List<int> IndicesWithMultipleSprites = new List<int>() { 11011, 101101, 110110 };
    }
}
