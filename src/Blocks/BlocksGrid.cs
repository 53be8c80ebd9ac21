/*
 * Holds the square board of cells and decides where a dragged piece lands, what it fills, which
 * full rows and columns it clears and how many points that earns. While a piece is dragged,
 * ProcessDraggingItem finds the cells under it and stores them in m_formed as a preview. The drop
 * in ProcessDraggedItem commits exactly that stored result, so a drop is accepted only if the last
 * drag update found a fit. CanPlaceOnGrid is a separate check that tries every rotation at every
 * anchor cell. Clear runs at the start of the drag and drop paths to wipe previews and highlights.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using Norvelix;

namespace Dravatia.Blocks
{
    [RequireComponent(typeof(RectTransform))]
    public class BlocksGrid : MonoBehaviour
    {
        /// <summary>
        /// All cells in row-major order, so the index is r * GridSize + c. m_gridMatrix holds the
        /// same cells by [r, c] for line checks.
        /// </summary>
        List<BlocksGridItem> m_grids = new List<BlocksGridItem>();
        BlocksGameController m_controller;
        RectTransform m_rectTransform;
        /// <summary>
        /// Result of the latest drag update: the cells the piece would occupy, or null when it does
        /// not fit. ProcessDraggedItem consumes it and resets it.
        /// </summary>
        List<BlocksGridItem> m_formed;
        BlocksGridItem[,] m_gridMatrix;

        public GameObject m_prefabItem;

        /// <summary>
        /// Lets CanPlaceOnGrid highlight at most one fitting rotation between two Clear calls.
        /// </summary>
        bool m_helperShowing;

        /// <summary>
        /// Replaces the previous preview, because GetCollidedItems clears first. A normal piece
        /// must land on empty cells, and it also previews every row and column it would complete,
        /// since CanFill counts both occupied and previewed cells. A bomb may cover occupied cells
        /// and previews no lines.
        /// </summary>
        public void ProcessDraggingItem(BlocksSelectItem item)
        {
            m_formed = GetCollidedItems (item.CurrentGridData, item.FirstChildRectTransform, !item.IsBombMode);

            if (null != m_formed) {
                for (int i = 0; i < m_formed.Count; i++) {
                    m_formed [i].SetCanFill (true, item.Sprite);
                }

                // get line
                if (!item.IsBombMode) {
                    var lines = GetPossibleLines (x => x.CanFill);
                    foreach (var line in lines)
                        line.SetCanFill (true, item.Sprite);
                }
            }
        }

        public bool ProcessDraggedItem(BlocksSelectItem item)
        {
            // Removes the preview before the cells are really filled.
            Clear ();

            // filled
            if (null != m_formed) {
                Vector2 pos = Vector2.zero;
                // One point per covered cell, added silently. For example, dropping a four-cell
                // piece adds 4.
                m_controller.OnScored (m_formed.Count, pos, false);

                for (int i = 0; i < m_formed.Count; i++) {
                    // In bomb mode each covered cell goes to SetScored, which acts only on
                    // occupied cells, so the bomb clears whatever lies under the piece.
                    if (item.IsBombMode) {
                        m_formed [i].SetScored (item.Sprite, item.SelectsData.Color);
                    } else {
                        // Only the first covered cell receives the crown of a crowned piece.
                        m_formed [i].SetFilled (true, item.Sprite, i == 0 && item.HasCrown);
                        var lines = GetPossibleLines (x => !x.IsAvailable);
                        // Lines are recomputed after each cell is filled but acted on only after
                        // the last one, once the whole piece is in place. pos is the cell the set
                        // happens to yield first.
                        if (lines.Count > 0 && i == m_formed.Count - 1) {
                            int idx = 0;
                            foreach (var line in lines) {
                                if (0 == idx) {
                                    pos = line.RectTransform.Pos ();
                                }
                                line.SetScored (item.Sprite, item.SelectsData.Color);
                                idx += 1;
                            }

							// Lines share cells, and the set counts each cell once; the extra
							// lines.Count / GridSize term restores the lost cells. With N =
							// GridSize: one row gives N cells and (N + 1) / N = 1. A crossing row
							// and column give 2N - 1 cells and (2N - 1 + 1) / N = 2. Two rows give
							// 2N cells and (2N + 2) / N = 2 for N above 2. The resulting line
							// count is multiplied by GridLineScore.
							m_controller.OnScored (Constants.GridLineScore * ((lines.Count + lines.Count / Constants.GridSize) / Constants.GridSize), pos);
                        }
                    }
                }

                m_formed = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tells whether the piece fits anywhere. For each rotation and each cell used as anchor,
        /// it collects the cells at anchor plus offset that exist and are IsAvailableSoon, so cells
        /// still playing their clear animation count as free. A fit in the current rotation returns
        /// true. A fit in another rotation returns true only if the selection allows rotating, and
        /// it then lights that fit as a helper. False means no rotation the piece may take fits.
        /// </summary>
        public bool CanPlaceOnGrid(BlocksSelectItem selectItem)
        {
			GridSelectsData data = selectItem.SelectsData;
            for (int i = 0; i < data.Selects.Length; i++) {
                for (int r = 0; r < Constants.GridSize; r++) {
                    for (int c = 0; c < Constants.GridSize; c++) {
                        List<BlocksGridItem> found = new List<BlocksGridItem> ();
                        GridItemData grid = new GridItemData (r, c);
                        for (int j = 0; j < data.Selects[i].Cells.Length; j++) {
                            var grids = m_grids.Find (x => x.GridItemData.IsEqual (new GridItemData (grid.R + data.Selects [i].Cells [j].R, grid.C + data.Selects [i].Cells [j].C)));
                            if (null != grids && grids.IsAvailableSoon) {
                                found.Add (grids);
                            }
                        }

                        // Only the counts are compared. Each offset adds at most one cell, so
                        // equal counts mean every offset hit a free cell.
                        bool isEqual = IsEqual (found, data.Selects [i].Cells);
                        bool isSameIdx = selectItem.RotationIndex == i;

                        if (isEqual) { 
                            // even if not same rotation, but point is collide
                            // show in item, but changing to other item shows
                            if (isSameIdx) {
                                return true;
                            } else if (m_controller.CanRotate()) {
                                // it's okay to return true cuz this item is open to be reshow
                                if (m_helperShowing == false) {
                                    // only one item can set
                                    m_helperShowing = true;
                                    foreach (var f in found) {
                                        f.SetHelper (true);
                                    }
                                }
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The first cell reuses the prefab object itself. The rest are clones under the same
        /// parent.
        /// </summary>
        public void InitGrid(BlocksGameController controller)
        {
            m_controller = controller;

            m_rectTransform = GetComponent<RectTransform>();
            m_gridMatrix = new BlocksGridItem[Constants.GridSize, Constants.GridSize];

            float size = Constants.GridCellSize;
            // pos plus center indent
            Vector2 pos = new Vector2 (-m_rectTransform.Width () / 2f + 17f, m_rectTransform.Height () / 2f - 22f);
            pos.x += size / 2f; 
            pos.y -= size / 2f;

            float x = pos.x;
            for (int r = 0; r < Constants.GridSize; r++) {
                for (int c = 0; c < Constants.GridSize; c++) {
                    GameObject obj = null;
                    if (r == 0 && c == 0)
                        obj = m_prefabItem;
                    else {
                        obj = Instantiate (m_prefabItem);
                        obj.transform.SetParent (m_prefabItem.transform.parent, false);
                    }

                    BlocksGridItem item = obj.GetComponent<BlocksGridItem> ();
                    item.InitGridItem (m_controller, r, c, pos);

                    m_grids.Add (item);
                    m_gridMatrix [r, c] = item;

                    pos.x += size;
                }

                pos.x = x;
                pos.y -= size;
            }
        }

        public void UpdateGrid(float dt)
        {
            for (int i = 0; i < m_grids.Count; i++) {
                m_grids [i].UpdateGridItem (dt);
            }
        }

        /// <summary>
        /// Returns the cells of every row and column in which all GridSize cells pass the
        /// predicate. A cell in both a full row and a full column appears once, and the set is
        /// empty when no line is full.
        /// </summary>
        HashSet<BlocksGridItem> GetPossibleLines(PredicateLine predicate)
        {
            var lines = new HashSet<BlocksGridItem> ();

            for (int i = 0; i < Constants.GridSize; i++) {
                HashSet<BlocksGridItem> rows = new HashSet<BlocksGridItem>();
                HashSet<BlocksGridItem> cols = new HashSet<BlocksGridItem>();
                for (int j = 0; j < Constants.GridSize; j++) {
                    if (predicate(m_gridMatrix [i, j])) {
                        rows.Add (m_gridMatrix [i, j]);
                    }

                    if (predicate(m_gridMatrix [j, i])) {
                        cols.Add(m_gridMatrix[j, i]);
                    }
                }

                if (rows.Count == Constants.GridSize) {
                    foreach(var row in rows)
                        lines.Add (row);
                }

                if (cols.Count == Constants.GridSize) {
                    foreach(var col in cols)
                        lines.Add(col);
                }
            }

            return lines;
        }

        delegate bool PredicateLine(BlocksGridItem item);

        /// <summary>
        /// Takes the cell closest to the piece's first child, among cells within 100 units of it,
        /// as the anchor for the piece's (R, C) offsets. Returns null if no cell is near, if any
        /// offset falls off the board, or, when shouldAvailable is set, if any target cell is
        /// occupied. Otherwise it returns one cell per offset.
        /// </summary>
        List<BlocksGridItem> GetCollidedItems(GridItemData[] data, RectTransform rectTransform, bool shouldAvailable)
        {
            Clear ();

            Vector3 curPos = rectTransform.position;
            var nearby = m_grids.FindAll (x => Vector2.Distance (x.RectTransform.position, curPos) < 100f);
            if (nearby.Count > 0) {
                // cur pos
                var point = nearby [0];
                // Starts from nearby[0]; on a tie the earlier cell is kept.
                for (int i = 0; i < nearby.Count; i++) {
                    if (Vector2.Distance (curPos, nearby [i].RectTransform.position) < 
                        Vector2.Distance (curPos, point.RectTransform.position)) {
                        point = nearby [i];
                    }
                }

                List<BlocksGridItem> items = new List<BlocksGridItem> ();
                GridItemData center = point.GridItemData;
                for (int i = 0; i < data.Length; i++) {
                    GridItemData curGrid = new GridItemData (center.R + data [i].R, center.C + data [i].C);
                    var grid = m_grids.Find (x => x.GridItemData.IsEqual (curGrid));

                    if (null != grid) {
                        if (shouldAvailable) {
                            if (grid.IsAvailable) {
                                items.Add (grid);
                            }
                        } else {
                            items.Add (grid);
                        }
                    } else {
                        return null;
                    }
                }

                if (items.Count == data.Length)
                    return items;
            }

            return null;
        }

        bool IsEqual(List<BlocksGridItem> items, GridItemData[] grids)
        {
            return items.Count == grids.Length;
        }

        /// <summary>
        /// Hides every preview and helper image and re-arms the helper flag used by CanPlaceOnGrid.
        /// </summary>
        void Clear()
        {
            m_helperShowing = false;
            for (int i = 0; i < m_grids.Count; i++) {
                m_grids [i].SetCanFill (false, null);
                m_grids [i].SetHelper (false);
            }
        }
    }
}
