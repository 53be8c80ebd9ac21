/*
 * Defines the blocks grid data: colours, a cell address by row and column, a piece shape made of
 * cell addresses with an offset, a group of shapes sharing one colour, and a serializable
 * colour-and-sprite pair. The cell, shape and group types expose only privately set properties, so
 * they can't be changed after construction.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Dravatia.Blocks
{
    public enum GridColor
    {
        Red, Green, Blue, Yellow, Pink, Purple, Orange, White, DarkBlue, Special
    }

    public class GridItemData
    {
        public int R { get; private set; }
        public int C { get; private set; }

        public GridItemData(int r, int c)
        {
            R = r;
            C = c;
        }

        /// <summary>
        /// Compares by row and column values, not by reference; a null other throws.
        /// </summary>
        public bool IsEqual(GridItemData other)
        {
            return R == other.R && C == other.C;
        }
    }

    public class GridSelectData
    {
        public GridItemData[] Cells { get; private set; }
        public Vector2 Offset { get; private set; }

        /// <summary>
        /// Uses Vector2.zero as the offset.
        /// </summary>
        public GridSelectData(GridItemData[] cells) : this(cells, Vector2.zero)
        {
        }

        public GridSelectData(GridItemData[] cells, Vector2 offset)
        {
            Cells = cells;
            Offset = offset;
        }
    }

    public class GridSelectsData
    {
        public GridSelectData[] Selects { get; private set; }
        public GridColor Color { get; private set; }

        public GridSelectsData(GridSelectData[] selects, GridColor color)
        {
            Selects = selects;
            Color = color;
        }

        public int GetMaxCount()
        {
            // Returns the largest cell count among the shapes; an empty Selects makes Max throw
            // InvalidOperationException.
            return Selects.Max(x => x.Cells.Length);
        }
    }

    [Serializable]
    public class GridPieceData
    {
        public GridColor Color;
        public Sprite Sprite;
    }
}
