/*
 * Holds the hex cells in a rows-by-columns table and places them on screen. LoadData instantiates
 * a cell for each loaded record at its row and column offset, then shifts the whole grid so its
 * middle sits at the origin. GetCellByIndex serves neighbour lookups and returns null off the
 * grid. ClearAll sets every cell to type 0 and tile 0, which hides the sprites, and RemoveGrid
 * destroys the child cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class HexGrid : wqLocalSingletonBehaviour<HexGrid>
    {
        [SerializeField]
        HexCell cellPrefab;
        [SerializeField]
        int rowsCount = 34;
        [SerializeField]
        int columnsCount = 45;
        [SerializeField]
        Vector3 rowsOffset = new Vector3(18, 78, 0);
        [SerializeField]
        Vector3 columnsOffset = new Vector3(76, 24, 0);

        /// <summary>
        /// Indexed as cells[row][column]; slots with no loaded record stay null.
        /// </summary>
        List<List<HexCell>> cells = new List<List<HexCell>>();

        int i;
        int j;

        public void BuildGrid()
        {

        }

        void CalculateNeigbours()
        {
            for (i = 0; i < rowsCount; i++)
            {
                for (j = 0; j < columnsCount; j++)
                {
                    cells[i][j].CalculateNeighbourCells();
                }
            }
        }

        public HexCell GetCellByIndex(int row, int column)
        {
            if (row >= 0 && row < rowsCount && column >= 0 && column < columnsCount)
            {
                return cells[row][column];
            }
            return null;
        }

        public void RemoveGrid()
        {
            HexCell[] grids = gameObject.GetComponentsInChildren<HexCell>();
            for (i = 0; i < grids.Length; i++)
            {
                DestroyImmediate(grids[i].gameObject);
            }
            transform.position = new Vector3(0, 0, 900);
        }

        public void ClearAll()
        {
            if (cells.Count <= 0) return;

            for (i = 0; i < rowsCount; i++)
            {
                for (j = 0; j < columnsCount; j++)
                {
                    cells[i][j].CellType = 0; //empty cell
                    cells[i][j].CellTileIndex = 0; //clear tile
                }
            }
        }

        public void LoadData(List<LDGridCell> grid_cells)
        {
            if (cellPrefab == null) return;

            // Pads the table to rowsCount rows of columnsCount null slots; rows already present
            // are kept, so repeat loads add none.
            for (int r = cells.Count; r < rowsCount; r++)
                cells.Add(new List<HexCell>(new HexCell[columnsCount]));
            for (int i = 0; i < grid_cells.Count; i++)
            {
                LDGridCell ldc = grid_cells[i];

                // Position is row times rowsOffset plus column times columnsOffset, so row 2,
                // column 3 gives (264, 228) with the defaults, at z 900.
                Vector3 cellPos = (ldc.index_i * rowsOffset) + (ldc.index_j * columnsOffset);
                cellPos.z = 900;

                HexCell cell = Instantiate(cellPrefab);
                cell.transform.parent = gameObject.transform;
                cell.transform.position = cellPos;
                cell.row = ldc.index_i;
                cell.column = ldc.index_j;
                cell.CellType = ldc.cell_type;
                cell.CellTileIndex = ldc.cell_index;                                
                cells[ldc.index_i][ldc.index_j] = cell;
            }

            // Moves the grid by minus half the span to the last cell; with the defaults, (33, 44),
            // this is (-1969, -1815). The cells were placed in world space first and move with the
            // grid.
            Vector3 gridPos = (((rowsCount - 1) * rowsOffset) + ((columnsCount - 1) * columnsOffset)) / -2;
            gridPos.z = 900;
            transform.position = gridPos;
        }
    }
}
