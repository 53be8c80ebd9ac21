/*
 * Defines the static piece catalog. Each entry lists, for each rotation, the (R, C) offsets of its
 * cells from an anchor cell. BlocksGrid adds these offsets to the row and column of the board cell
 * under the dragged piece, and CanPlaceOnGrid compares a rotation's index with the item's
 * RotationIndex. Every shape lists (0, 0) first and has no negative R, so the anchor sits in the
 * shape's top row, with the other cells below or beside it. A negative C marks cells left of the
 * anchor. Each entry also carries a color, which selects the piece sprite and the clear animation.
 */
using UnityEngine;

namespace Dravatia.Blocks
{
    /// <summary>
    /// Holds two read-only tables. A shape lists only its distinct orientations, so the straight
    /// line, Z and S have two each and the squares have one.
    /// </summary>
    public static class ItemData
    {
        /// <summary>
        /// Nine shapes, in order: a single cell; a three-cell corner in four rotations; a four-cell
        /// T in four rotations; a straight three in vertical and horizontal form; two mirrored
        /// four-cell L shapes, four rotations each; Z and S, two rotations each; and a full 3x3
        /// square. The cell count sets the silent placement points, so the square adds 9. The
        /// square's anchor is its top-left cell, so it cannot be placed within two cells of the
        /// right or bottom edge. Some rotations pass a Vector2 and others omit it.
        /// </summary>
        public static readonly GridSelectsData[] Items = new GridSelectsData[]{
            // 1x1
            new GridSelectsData (new GridSelectData[]{
                // 1x1
                new GridSelectData (
                    new GridItemData[]{ new GridItemData (0, 0) },
                    new Vector2 (1f, 1f)
                )
            }, GridColor.Red),
            // j
            new GridSelectsData (new GridSelectData[]{
                // --
                // |(
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (1, 1)
                }, new Vector2 (0.5f, 0f)),
                // --
                //).
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, -1),
                    new GridItemData (1, 0)
                }, new Vector2 (0.5f, 0f)),
                // ).
                // --
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, 0),
                    new GridItemData (1, 1)
                }, new Vector2 (0.5f, 0f)),
                // |(
                // --
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (1, 0)
                }, new Vector2 (0.5f, 0f))
            }, GridColor.Green),
            // force
            new GridSelectsData(new GridSelectData[]{
                // .|
                // (-
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, -1),
                    new GridItemData (1, 0),
                    new GridItemData (1, 1)
                }, new Vector2 (1f, 0f)),
                // .-
                // |(
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, 0),
                    new GridItemData (1, 1),
                    new GridItemData (2, 0)
                }, new Vector2 (0.5f, 0f)),
                // (.
                // -|
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (0, 2),
                    new GridItemData (1, 1)
                }),
                // .(
                // -|
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, -1),
                    new GridItemData (1, 0),
                    new GridItemData (2, 0)
                }, new Vector2 (1f, 0f))
            }, GridColor.Blue),
            // l
            new GridSelectsData (new GridSelectData[]{
                // --
                // ==
                // .-
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, 0),
                    new GridItemData (2, 0)
                }, new Vector2 (1f, 0f)),
                // |[.
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (0, 2)
                }, new Vector2 (0f, 0f))
            }, GridColor.Yellow),
            // }
            new GridSelectsData(new GridSelectData[]{
                // .|
                // -|
                // --
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, 0),
                    new GridItemData (1, 1),
                    new GridItemData (1, 2)
                }),
                // --
                // .|
                // -|
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (1, 0),
                    new GridItemData (2, 0)
                }),
                // --
                // |-
                // |.
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (0, 2),
                    new GridItemData (1, 2)
                }),
                // -|
                // -|
                // .=
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, 0),
                    new GridItemData (2, -1),
                    new GridItemData (2, 0)
                }, new Vector2 (0.5f, 0f))
            }, GridColor.Pink),
            // |
            new GridSelectsData(new GridSelectData[]{
                // --
                // .<
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, -2),
                    new GridItemData (1, -1),
                    new GridItemData (1, 0)
                }, new Vector2 (1.5f, 0f)),

                // .|
                // -|
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, 0),
                    new GridItemData (2, 0),
                    new GridItemData (2, 1)
                }),
                // |--
                // >.
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (0, 2),
                    new GridItemData (1, 0)
                }),
                // |-
                // |.
                // --
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (1, 1),
                    new GridItemData (2, 1)
                })
            }, GridColor.Purple),
            // z
            new GridSelectsData (new GridSelectData[]{
                // ./
                // -|
                // --
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (1, 1),
                    new GridItemData (1, 2)
                }),
                // .-
                // -|
                // |-
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, -1),
                    new GridItemData (1, 0),
                    new GridItemData (2, -1)
                }, new Vector2 (1f, 0f))
            }, GridColor.Orange),
            // s
            new GridSelectsData (new GridSelectData[]{
                // .|
                // -|
                // --
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (1, -1),
                    new GridItemData (1, 0)
                }, new Vector2 (1f, 0f)),
                // --
                // |.
                // -|
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (1, 0),
                    new GridItemData (1, 1),
                    new GridItemData (2, 1)
                })
            }, GridColor.White),
            // big bomb 
            new GridSelectsData (new GridSelectData[]{
                new GridSelectData (new GridItemData[]{
                    new GridItemData (0, 0),
                    new GridItemData (0, 1),
                    new GridItemData (0, 2),
                    new GridItemData (1, 0),
                    new GridItemData (1, 1),
                    new GridItemData (1, 2),
                    new GridItemData (2, 0),
                    new GridItemData (2, 1),
                    new GridItemData (2, 2)
                })
            }, GridColor.DarkBlue)
        };

        /// <summary>
        /// Holds the same nine 3x3 cells as the last Items entry, with one rotation and
        /// GridColor.Special. It is kept apart from Items.
        /// </summary>
        public static readonly GridSelectsData BombItem = new GridSelectsData (new GridSelectData[]{
            // big bomb 
            new GridSelectData (new GridItemData[]{
                new GridItemData (0, 0),
                new GridItemData (0, 1),
                new GridItemData (0, 2),
                new GridItemData (1, 0),
                new GridItemData (1, 1),
                new GridItemData (1, 2),
                new GridItemData (2, 0),
                new GridItemData (2, 1),
                new GridItemData (2, 2)
            })
        }, GridColor.Special);
    }
}
