/*
 * Turns a grid of filled and empty cells into a border-aware tile map and draws it from one
 * texture. Callers fill TileSheet with Point(1, 1) for solid cells and Point.Zero for empty ones,
 * then call GenerateAutoTile. That rewrites each Point(1, 1) cell in place to the 1-based column
 * and row of the sheet tile matching which of its eight neighbours are filled. Draw then maps each
 * non-zero cell to a source rectangle in the texture and places it at its grid position.
 * EmptyTilesheet clears the grid back to all empty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    class AutoTile
    {
        /// <summary>
        /// Grid size in cells; GenerateAutoTile and Draw both loop over exactly this range, so any
        /// array set through TileSheet must be at least this large.
        /// </summary>
        private Point bounds;
        /// <summary>
        /// Pixel size of one tile, used both to cut the source rectangle from the texture and to
        /// space tiles on screen.
        /// </summary>
        private Point frameSize;
        private Texture2D textureImage;
        /// <summary>
        /// Point.Zero marks an empty cell and any other value is drawn; after GenerateAutoTile a
        /// filled cell holds a 1-based (column, row) into the texture.
        /// </summary>
        private Point[,] tileSheet;


        public Point[,] TileSheet
        {
            get { return tileSheet; }
            set { tileSheet = value; }
        }

        /// <summary>
        /// Calls EmptyTilesheet so TileSheet starts as an all-empty grid of bounds size rather than
        /// null.
        /// </summary>
        public AutoTile(Texture2D textureImage, Point frameSize, Point bounds)
        {
            this.frameSize = frameSize;
            this.textureImage = textureImage;
            this.bounds = bounds;
            EmptyTilesheet();
        }

        /// <summary>
        /// A fresh Point array has every element at (0, 0), which equals Point.Zero, so every cell
        /// reads as empty.
        /// </summary>
        public void EmptyTilesheet()
        {
            TileSheet = new Point[bounds.X, bounds.Y];
        }

        /// <summary>
        /// Only cells that still hold Point(1, 1) are rewritten and cells with any other value are
        /// left as they are. Rewriting in place does not disturb later neighbour checks, because
        /// those only test for Point.Zero and a rewritten cell is never zero.
        /// </summary>
        public void GenerateAutoTile()
        {
            // Each flag says whether one neighbour is filled: the four single ones are the edges
            // and the paired ones are the diagonals, with yMin meaning the cell at y - 1, which
            // Draw places above.
            bool xMinYMin = false;
            bool xMinYMax = false;
            bool xMaxYMin = false;
            bool xMaxYMax = false;
            bool xMin = false;
            bool xMax = false;
            bool yMin = false;
            bool yMax = false;
            for (int x = 0; x < bounds.X; x++)
            {
                for (int y = 0; y < bounds.Y; y++)
                {
                    if (TileSheet[x, y] == new Point(1, 1))
                    {
                        // Flags are reset for every cell so results from the previous cell do not
                        // carry over.
                        xMinYMin = xMinYMax = xMaxYMin = xMaxYMax = xMin = xMax = yMin = yMax = false;
                        // A neighbour outside the grid counts as filled, so tiles at the grid edge
                        // join up with the border; the bound tests come first so the short-circuit
                        // || never indexes outside the array.
                        if (x == 0 || y == 0 || TileSheet[x - 1, y - 1] != Point.Zero)
                            xMinYMin = true;
                        if (x == 0 || y == bounds.Y - 1 || TileSheet[x - 1, y + 1] != Point.Zero)
                            xMinYMax = true;
                        if (y == 0 || x == bounds.X - 1 || TileSheet[x + 1, y - 1] != Point.Zero)
                            xMaxYMin = true;
                        if (x == bounds.X - 1 || y == bounds.Y - 1 || TileSheet[x + 1, y + 1] != Point.Zero)
                            xMaxYMax = true;
                        if (x == 0 || TileSheet[x - 1, y] != Point.Zero)
                            xMin = true;
                        if (x == bounds.X - 1 || TileSheet[x + 1, y] != Point.Zero)
                            xMax = true;
                        if (y == 0 || TileSheet[x, y - 1] != Point.Zero)
                            yMin = true;
                        if (y == bounds.Y - 1 || TileSheet[x, y + 1] != Point.Zero)
                            yMax = true;
                        // The sixteen combinations of the four edge flags below are mutually
                        // exclusive, so exactly one block assigns the cell. For example a lone
                        // cell with all four edge neighbours empty becomes (7, 6).
                        if (!yMin && !yMax && !xMin && !xMax)
                            TileSheet[x, y] = new Point(7,6); //extra stuff
                        if (yMin && yMax && !xMin && !xMax)
                            TileSheet[x, y] = new Point(1, 5);
                        if (!yMin && !yMax && xMin && xMax)
                            TileSheet[x, y] = new Point(2, 5);
                        // With two adjacent edges filled only the diagonal between them matters:
                        // here a filled corner at x - 1, y - 1 gives (7, 5) and an empty one gives
                        // (8, 5).
                        if (yMin && xMin && !yMax && !xMax)
                            if (xMinYMin)
                                TileSheet[x, y] = new Point(7, 5);
                            else
                                TileSheet[x, y] = new Point(8, 5);
                        if (yMin && xMax && !yMax && !xMin)
                            if (xMaxYMin)
                                TileSheet[x, y] = new Point(1, 6);
                            else
                                TileSheet[x, y] = new Point(2, 6);
                        if (yMax && xMin && !yMin && !xMax)
                            if (xMinYMax)
                                TileSheet[x, y] = new Point(5, 5);
                            else
                                TileSheet[x, y] = new Point(6, 5);
                        if (yMax && xMax && !yMin && !xMin)
                            if (xMaxYMax)
                                TileSheet[x, y] = new Point(3, 5);
                            else
                                TileSheet[x, y] = new Point(4, 5);
                        // With three edges filled the two diagonals on the filled side choose one
                        // of four tiles in the row; both filled gives (1, 4) and neither gives (4,
                        // 4).
                        if (yMin && yMax && xMin && !xMax)
                            if (xMinYMin)
                                if (xMinYMax)
                                    TileSheet[x, y] = new Point(1, 4);
                                else
                                    TileSheet[x, y] = new Point(2, 4);
                            else
                                if (xMinYMax)
                                    TileSheet[x, y] = new Point(3, 4);
                                else
                                    TileSheet[x, y] = new Point(4, 4);
                        if (yMin && yMax && !xMin && xMax )
                            if (xMaxYMin)
                                if (xMaxYMax)
                                    TileSheet[x, y] = new Point(1, 3);
                                else
                                    TileSheet[x, y] = new Point(3, 3);
                            else if (xMaxYMax)
                                    TileSheet[x, y] = new Point(2, 3);
                                else
                                    TileSheet[x, y] = new Point(4, 3);
                        if (yMin && !yMax && xMin && xMax)
                            if (xMaxYMin)
                                if (xMinYMin)
                                    TileSheet[x, y] = new Point(5, 4);
                                else
                                    TileSheet[x, y] = new Point(6, 4);
                            else
                                if (xMinYMin)
                                    TileSheet[x, y] = new Point(7, 4);
                                else
                                    TileSheet[x, y] = new Point(8, 4);
                        if (!yMin && yMax && xMin && xMax )
                            if (xMaxYMax)
                                if (xMinYMax)
                                    TileSheet[x, y] = new Point(5, 3);
                                else
                                    TileSheet[x, y] = new Point(7, 3);
                            else
                                if (xMinYMax)
                                    TileSheet[x, y] = new Point(6, 3);
                                else
                                    TileSheet[x, y] = new Point(8, 3);

                        if (yMin && !yMax && !xMin && !xMax)
                            TileSheet[x, y] = new Point(5, 6); //extra stuff
                        if (!yMin && yMax && !xMin && !xMax )
                            TileSheet[x, y] = new Point(3, 6);
                        if (!yMin && !yMax && xMin && !xMax)
                            TileSheet[x, y] = new Point(6, 6);
                        if (!yMin && !yMax && !xMin && xMax)
                            TileSheet[x, y] = new Point(4, 6);

                        // All four edges filled: the four diagonals select one of sixteen tiles
                        // across rows 1 and 2. A cell with every neighbour filled stays (1, 1); if
                        // only the x - 1, y - 1 corner is empty it becomes (2, 1).
                        if (yMin && yMax && xMin && xMax )
                            if (xMinYMax)
                                if (xMaxYMax)
                                    if (xMaxYMin)
                                        if (xMinYMin)
                                            TileSheet[x, y] = new Point(1, 1);
                                        else
                                            TileSheet[x, y] = new Point(2, 1);
                                    else
                                        if (xMinYMin)
                                            TileSheet[x, y] = new Point(3, 1);
                                        else
                                            TileSheet[x, y] = new Point(4, 1);
                                else
                                    if (xMaxYMin)
                                        if (xMinYMin)
                                            TileSheet[x, y] = new Point(5, 1);
                                        else
                                            TileSheet[x, y] = new Point(6, 1);
                                    else
                                        if (xMinYMin)
                                            TileSheet[x, y] = new Point(7, 1);
                                        else
                                            TileSheet[x, y] = new Point(8, 1);
                            else
                                if (xMaxYMax)
                                    if (xMaxYMin)
                                        if (xMinYMin)
                                            TileSheet[x, y] = new Point(1, 2);
                                        else
                                            TileSheet[x, y] = new Point(2, 2);
                                    else
                                        if (xMinYMin)
                                            TileSheet[x, y] = new Point(3, 2);
                                        else
                                            TileSheet[x, y] = new Point(4, 2);
                                else
                                    if (xMaxYMin)
                                        if (xMinYMin)
                                            TileSheet[x, y] = new Point(5, 2);
                                        else
                                            TileSheet[x, y] = new Point(6, 2);
                                    else
                                        if (xMinYMin)
                                            TileSheet[x, y] = new Point(7, 2);
                                        else
                                            TileSheet[x, y] = new Point(8, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Draws every non-empty cell at scale 1 and the given layer depth; currentFrame shifts the
        /// source rectangle 256 pixels to the right per frame.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, int currentFrame, float depth)
        {
            for (int x = 0; x < bounds.X; x++)
            {
                for (int y = 0; y < bounds.Y; y++)
                {
                    // Destination is the cell's grid position times frameSize, so cell (3, 2) with
                    // 32 by 32 tiles draws at (96, 64).
                    Vector2 pos = new Vector2(x * frameSize.X, y * frameSize.Y);
                    // Column and row are 1-based, so with 32 by 32 tiles, cell value (2, 5) and
                    // currentFrame 1 the source starts at x = 1 * 32 + 256 = 288, y = 4 * 32 =
                    // 128.
                    if(TileSheet[x,y] != Point.Zero)
                        spriteBatch.Draw(textureImage, pos, new Rectangle((TileSheet[x,y].X - 1) * frameSize.X + 
                            256 * currentFrame, (TileSheet[x,y].Y - 1) * frameSize.Y, frameSize.X, frameSize.Y), 
                            Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, depth);
                }
            }
        }
    }
}
