/*
 * Shows one hexagonal tile whose sprite reflects its own type and which neighbours differ from it.
 * After CalculateNeighbourCells has filled the six neighbour slots, SetCellType recomputes the
 * tile index from mismatching neighbours and ripples the change outward. SetCellTile turns type
 * and index into a sprite name and swaps in the current world's collection. SetCellTileSprite then
 * picks a "_2" variant when a neighbour already shows the same sprite. The CellTileIndex setter
 * only redraws; the CellType setter only stores.
 */
using ValviLix.UnityDatabase;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class HexCell : MonoBehaviour
    {
        [SerializeField]
        tk2dBaseSprite spriteTile;
        [HideInInspector]
        public int row;
        [HideInInspector]
        public int column;

        List<HexCell> neighbourCells = new List<HexCell>();

        int cellTileIndex; //index of tile from atlas
        int cellType; //type of cell (diff atlases)

        /// <summary>
        /// Setting this redraws using the current cellType, so CellType has to be set first, as
        /// HexGrid.LoadData does.
        /// </summary>
        public int CellTileIndex
        {
            get
            {
                return cellTileIndex;
            }
            set
            {
                cellTileIndex = value;
                SetCellTile();
            }
        }

        /// <summary>
        /// Stores the type without recomputing or redrawing; SetCellType does both.
        /// </summary>
        public int CellType
        {
            get
            {
                return cellType;
            }
            set
            {
                cellType = value;
            }
        }

        public List<HexCell> NeighbourCells
        {
            get
            {
                return neighbourCells;
            }
        }

        /// <summary>
        /// Slot order is Up (row+1), RightUp, RightDown, Down, LeftDown, LeftUp, matching
        /// HexCellNeighbour, and off-grid positions come back null. Entries are appended, so this
        /// must run once per cell, after every cell is in HexGrid and before SetCellType reads
        /// slots 0 to 5.
        /// </summary>
        public void CalculateNeighbourCells()
        {
            neighbourCells.Add(HexGrid.I.GetCellByIndex(row + 1, column));
            neighbourCells.Add(HexGrid.I.GetCellByIndex(row, column + 1));
            neighbourCells.Add(HexGrid.I.GetCellByIndex(row - 1, column + 1));
            neighbourCells.Add(HexGrid.I.GetCellByIndex(row - 1, column));
            neighbourCells.Add(HexGrid.I.GetCellByIndex(row, column - 1));
            neighbourCells.Add(HexGrid.I.GetCellByIndex(row + 1, column - 1));
        }

        public void SetCellType(int val)
        {
            cellType = val;
            UpdateCellTile();
        }

        /// <summary>
        /// Each neighbour whose type differs adds its direction's decimal weight; null neighbours
        /// add nothing. For example, a road cell with water above and grass below gives 1 + 1000 =
        /// 1001, drawn as "road001001". excludeNeighbour is the cell that triggered this call, so
        /// that cell is not revisited.
        /// </summary>
        void UpdateCellTile(HexCell excludeNeighbour = null)
        {
            int prevIndex = cellTileIndex;
            int newIndex = 0;
            if (neighbourCells[HexCellNeighbour.kNeighbour_Up] != null &&
                    neighbourCells[HexCellNeighbour.kNeighbour_Up].CellType != CellType)
            {
                newIndex += HexCellTileIndex.kIndex_Up;
            }
            if (neighbourCells[HexCellNeighbour.kNeighbour_RightUp] != null &&
                    neighbourCells[HexCellNeighbour.kNeighbour_RightUp].CellType != CellType)
            {
                newIndex += HexCellTileIndex.kIndex_RightUp;
            }
            if (neighbourCells[HexCellNeighbour.kNeighbour_RightDown] != null &&
                    neighbourCells[HexCellNeighbour.kNeighbour_RightDown].CellType != CellType)
            {
                newIndex += HexCellTileIndex.kIndex_RightDown;
            }
            if (neighbourCells[HexCellNeighbour.kNeighbour_Down] != null &&
                    neighbourCells[HexCellNeighbour.kNeighbour_Down].CellType != CellType)
            {
                newIndex += HexCellTileIndex.kIndex_Down;
            }
            if (neighbourCells[HexCellNeighbour.kNeighbour_LeftDown] != null &&
                    neighbourCells[HexCellNeighbour.kNeighbour_LeftDown].CellType != CellType)
            {
                newIndex += HexCellTileIndex.kIndex_LeftDown;
            }
            if (neighbourCells[HexCellNeighbour.kNeighbour_LeftUp] != null &&
                    neighbourCells[HexCellNeighbour.kNeighbour_LeftUp].CellType != CellType)
            {
                newIndex += HexCellTileIndex.kIndex_LeftUp;
            }

            // Neighbours are refreshed only when this cell's index changed, so the ripple stops at
            // cells whose index stays the same.
            cellTileIndex = newIndex;
            SetCellTile();
            if (newIndex != prevIndex)
            {
                foreach (HexCell neighbour in neighbourCells)
                {
                    if (neighbour != null && neighbour != excludeNeighbour)
                    {
                        neighbour.UpdateCellTile(this);
                    }
                }
            }
        }

        /// <summary>
        /// Grass and any unlisted type leave the name empty, which hides the renderer. "D6" pads
        /// the index to six digits, so 10 becomes "000010".
        /// </summary>
        void SetCellTile()
        {
            string tileSpriteName = string.Empty;
            switch (cellType)
            {
                case HexCellType.kCell_Road:
                    tileSpriteName = "road" + cellTileIndex.ToString("D6");
                    break;
                case HexCellType.kCell_Water:
                    tileSpriteName = "water" + cellTileIndex.ToString("D6");
                    break;
                case HexCellType.kCell_Ground:
                    tileSpriteName = "ground" + cellTileIndex.ToString("D6");
                    break;
                case HexCellType.kCell_Road_Alternative:
                    tileSpriteName = "road_alternative" + cellTileIndex.ToString("D6");
                    break;
                case HexCellType.kCell_Water_Alternative:
                    tileSpriteName = "water_alternative" + cellTileIndex.ToString("D6");
                    break;
                case HexCellType.kCell_Ground_Alternative:
                    tileSpriteName = "ground_alternative" + cellTileIndex.ToString("D6");
                    break;
            }

            // Takes the first HexTileSprite record for this type and the current world. The sprite
            // is rebuilt only when that record's collection differs; with no record, the current
            // collection stays.
            HexTileSprite hexTileSprite = UDB.RuntimeInstance.GetTable<HexTileSprite>().Records.FirstOrDefault(p => 
                p.cellType == cellType && p.worldId == WorldUtils.ActualWorld);

            if (hexTileSprite != null && hexTileSprite.collection != spriteTile.Collection)
            {
                spriteTile.Collection = hexTileSprite.collection;
                spriteTile.Build();
            }

            SetCellTileSprite(tileSpriteName);
        }

        void SetCellTileSprite(string spriteName)
        {
            if (!string.IsNullOrEmpty(spriteName))
            {
                spriteTile.GetComponent<Renderer>().enabled = true;

                int colIndex = -1;

                // GetSpriteIdByName returns the given default, -1, when the name is missing.
                int spriteId = spriteTile.Collection.GetSpriteIdByName(spriteName, -1);

                 // If any neighbour already shows this exact sprite id, the "_2" variant is tried
                 // so identical tiles sit apart; with no such variant, the base name is used.
                 // During HexGrid.LoadData the neighbour list is still empty, so the base sprite
                 // is chosen.
                 bool anySimilarNeighbour = neighbourCells.Any(a =>
                 {
                     return a != null && a.spriteTile != null && a.spriteTile.spriteId == spriteId;
                 });

                if (anySimilarNeighbour)
                {
                    string spriteNamePostfix = spriteName + "_2";
                    colIndex = spriteTile.Collection.GetSpriteIdByName(spriteNamePostfix, -1);
                }

                if (colIndex != -1)
                {
                    spriteTile.SetSprite(colIndex);
                }
                else
                {
                    spriteTile.SetSprite(spriteName);
                }
            }
            else
            {
                spriteTile.GetComponent<Renderer>().enabled = false;
            }
        }
    }
}
