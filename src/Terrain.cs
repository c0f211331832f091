using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    /// <summary>
    /// Describes the Terrains of Match.
    /// </summary>
    public class Terrain
    {
        /// <summary>
        /// One generator is shared by every generation step, so each call to Generate yields a
        /// different layout.
        /// </summary>
        Random random;
        AutoTile river, grass;
        Point bounds;
        Rectangle clientBounds;
        public Texture2D terrainImage;
        int elapsedTime, currentFrame;

        List<Obsticle> obsticles;
        /// <summary>
        /// A List of Obsticles in the Terrain.
        /// </summary>
        public List<Obsticle> Obsticles { get { return obsticles; } }

        /// <summary>
        /// Constructor for the Terrain Class.
        /// Loads asset files, and calls Generate to generate a randomized, levelsafe terrain.
        /// </summary>
        public Terrain(ContentManager content, Season season, Rectangle clientBounds)
        {
            // Each tile is 32x32.  To ensure properly guarded borders, we
            // make the bounds to be 39 x 22.
            bounds = new Point(39, 22);

            random = new Random();

            // Load the grass and river images.
            grass = new AutoTile(content.Load<Texture2D>("Images/Terrain/" + season + "Grass"),
                new Point(32, 32), bounds);
            // Both tile maps use the same 39x22 bounds, so a grid cell index means the same place
            // in river and grass.
            river = new AutoTile(content.Load<Texture2D>("Images/Terrain/" + season + "Water"),
                new Point(32, 32), bounds);

            // Make a new blank obsticle list.
            obsticles = new List<Obsticle>();

            // Load the terrain background.
            terrainImage = content.Load<Texture2D>("Images/Terrain/" + season + "Terrain");

            // Copy the client bounds.
            this.clientBounds = clientBounds;

            // Generate our terrain.
            Generate();
        }
        #region Generation of Terrain

        /// <summary>
        /// Returns a random Direction.
        /// </summary>
        Direction RandomDirection()
        {
            // Next(4) returns 0 to 3, so every case below is reachable and the fallback after the
            // switch is never hit.
            switch (random.Next(4))
            {
                case 0: return Direction.up;
                case 1: return Direction.down;
                case 2: return Direction.left;
                case 3: return Direction.right;
            }
            // If something goes wrong, default on up.
            return Direction.up;
        }

        /// <summary>
        /// Returns a random direction, that is not the two parameters.
        /// </summary>
        Direction RandomNotDirection(Direction d1, Direction d2)
        {
            // Get the first random direction.
            Direction ret = RandomDirection();

            // While the random direction is either of the parameters, generate a new one.
            while (ret == d1 || ret == d2)
                ret = RandomDirection();

            // Return the random direction.
            return ret;
        }

        /// <summary>
        /// Returns the opposite direction of the parameter.
        /// </summary>
        Direction Opposite(Direction dir)
        {
            // Take the input, return the opposite.
            switch (dir)
            {
                // RandomNotDirection relies on this mapping to stop a river from doubling back on
                // itself.
                case Direction.up: return Direction.down;
                case Direction.down: return Direction.up;
                case Direction.left: return Direction.right;
                case Direction.right: return Direction.left;
            }
            // If something goes wrong, default on left.
            return Direction.left;
        }

        /// <summary>
        /// Returns the number of rivers generated.
        /// </summary>
        int GenerateRiver()
        {
            // Set the counter.
            int retVal = 0;

            // Random start direction.
            Direction dir = RandomDirection();

            // Our first two inputs would result in an infinite loop between just
            // the previousDirection and previousOppDirection... So we set them equal
            // to break the loop if it occurs.
            Direction previousDirection = dir;
            // Banning both the start direction and its opposite on the first step leaves only the
            // two sideways turns, so the river's first move runs along the edge it started from.
            Direction previousOppDirection = Opposite(dir);

            // River start is one of the edges.
            Point riverStart = new Point();
            // The start point sits one tile inside the edge the river walks away from.
            switch (dir)
            {
                // With bounds.X = 39, the start X ranges over 0 to 38 along row 1.
                case Direction.down: riverStart = new Point(random.Next(bounds.X), 1); break;
                case Direction.up: riverStart = new Point(random.Next(bounds.X), bounds.Y - 1); break;
                case Direction.left: riverStart = new Point(bounds.X - 1, random.Next(bounds.Y)); break;
                case Direction.right: riverStart = new Point(1, random.Next(bounds.Y)); break;
            }

            // The walk ends only when the river steps onto row or column 0 or onto bounds; each
            // loop always moves one tile, so it cannot stall.
            while (true)
            {
                // Increase the counter.
                retVal++;

                // Generate a new random direction.
                dir = RandomNotDirection(previousOppDirection, previousDirection);

                // Each case, we add 1 to the corresponding X or Y.
                switch (dir)
                {
                    case Direction.down: riverStart.Y += 1; break;
                    case Direction.up: riverStart.Y -= 1; break;
                    case Direction.left: riverStart.X -= 1; break;
                    case Direction.right: riverStart.X += 1; break;
                }

                // Check if we're out of bounds.
                if (riverStart.X >= bounds.X || riverStart.X <= 0 || riverStart.Y >= bounds.Y || riverStart.Y <= 0)
                    break;

                // Widening writes X-1 to X+1 and Y-1 to Y+1; after the bounds check the cell is in
                // 1 to 37 by 1 to 20, so those neighbours stay inside the 39x22 sheet.
                if (riverStart.X - 1 >= 0 && riverStart.Y - 1 >= 0 && riverStart.Y < bounds.Y - 1 && riverStart.X < bounds.X - 1)
                {
                    // Add more water for bigger rivers.
                    int randInt = random.Next(5);

                    // Next(5) returns 0 to 4: values 3 and 4 add the upper-left block, and 4 also
                    // adds the lower-right block. The randInt > 4 branch can never run.
                    if (randInt > 2)
                    {
                        // Any non-zero point marks a cell as water; the autotiler later picks the
                        // real tile, and isWater only tests for non-zero.
                        river.TileSheet[riverStart.X - 1, riverStart.Y] = new Point(1, 1);
                        river.TileSheet[riverStart.X, riverStart.Y - 1] = new Point(1, 1);
                        river.TileSheet[riverStart.X - 1, riverStart.Y - 1] = new Point(1, 1);
                        if (randInt > 3)
                        {
                            river.TileSheet[riverStart.X + 1, riverStart.Y] = new Point(1, 1);
                            river.TileSheet[riverStart.X, riverStart.Y + 1] = new Point(1, 1);
                            river.TileSheet[riverStart.X + 1, riverStart.Y + 1] = new Point(1, 1);
                            if (randInt > 4)
                            {
                                river.TileSheet[riverStart.X - 1, riverStart.Y + 1] = new Point(1, 1);
                                river.TileSheet[riverStart.X + 1, riverStart.Y - 1] = new Point(1, 1);
                            }
                        }
                    }
                }

                // The centre cell is always written, so every counted step adds at least one water
                // tile.
                river.TileSheet[riverStart.X, riverStart.Y] = new Point(1, 1);

                // Only the reverse of the last step is banned on the next one, so the river may
                // turn but never steps straight back.
                previousDirection = Opposite(dir);
            }

            // Return the number of applied tiles.
            return retVal;
        }
        
        /// <summary>
        /// Returns the number of grass tiles generated.
        /// </summary>
        int GenerateGrass()
        {
            // Set the counter
            int retVal = 0;

            // Random start location.
            Point grassStart = new Point(random.Next(bounds.X), random.Next(bounds.Y));
            
            // A grass run stops when it leaves the inner area or after about 62 placed cells. The
            // count skips the cell painted on the last step, so this result can be one below the
            // painted total.
            while (true)
            {
                // Set the tile to grass.
                grass.TileSheet[grassStart.X, grassStart.Y] = new Point(1, 1);

                // Random direction from the current location...  basically, move in that direction.
                switch (RandomDirection())
                {
                    // Unlike rivers, grass wanders with no ban on reversing, so runs tend to form
                    // clumps.
                    case Direction.down: grassStart.Y += 1; break;
                    case Direction.up: grassStart.Y -= 1; break;
                    case Direction.left: grassStart.X -= 1; break;
                    case Direction.right: grassStart.X += 1; break;
                }

                // Check if out of bounds.
                if (grassStart.X >= bounds.X || grassStart.X <= 0 || grassStart.Y >= bounds.Y || grassStart.Y <= 0 || retVal > 60)
                    // Break out.
                    break;

                // Increase our counter.
                retVal++;
            }

            // Return the number of tiles placed.
            return retVal;
        }
        
        /// <summary>
        /// Generates a set number of obsticles, in a spot without interfering with rivers.
        /// </summary>
        void GenerateObsticles(int minObj, int maxObj)
        {
            // Determine the number of obsticles.
            int obsticleCount = random.Next(maxObj - minObj) + minObj;

            // For the specified number...
            for (int i = 0; i < obsticleCount; i++)
            {
                // For each obstacle, tries stop after 100 misses, so a densely watered map can end
                // up with fewer obstacles than obsticleCount.
                int j = 0;
                // Give it up to 100 chances to pick a random spot and not intersect the river map.
                while (true)
                {
                    // Up the counter.
                    j++;

                    // Max out at 100 tries.
                    if (j > 100)
                        // Exit.
                        break;

                    // Generate an X and a Y.
                    int x = random.Next(bounds.X - 1);
                    // X stays below bounds.X - 1, so reading x + 1 below stays in range. Only the
                    // two cells an obstacle's base covers are checked for water.
                    int y = random.Next(bounds.Y);

                    // Check the intersections.
                    if (river.TileSheet[x, y] == Point.Zero && river.TileSheet[x + 1, y] == Point.Zero)
                    {
                        // Random direction.
                        SpriteEffects dir;
                        // A coin flip mirrors the sprite for variety.
                        if (random.Next(2) == 0)
                            dir = SpriteEffects.FlipHorizontally;
                        else
                            dir = SpriteEffects.None;

                        // The topple origin offsets the draw position so the base sits on the
                        // chosen tile; small 32x32 sprites use an empty origin and no offset.
                        Rectangle toppleOrigin = new Rectangle(30, 115, 64, 35);

                        // Describe what the obsticle looks like.
                        Rectangle source = new Rectangle(92, 0, 128, 160);

                        // He could also look like:
                        switch (random.Next(11))
                        {
                            // Cases 1 and 2 pick the same sprite, so the 128x160 shape at 220
                            // appears twice as often as the others. Case 0 keeps the default
                            // sprite.
                            case 1: source = new Rectangle(220, 0, 128, 160); break;
                            case 2: source = new Rectangle(220, 0, 128, 160); break;
                            case 3: source = new Rectangle(32, 0, 60, 50); toppleOrigin = new Rectangle(0, 5, 60, 35); break;
                            case 4: source = new Rectangle(32, 50, 60, 50); toppleOrigin = new Rectangle(0, 5, 60, 35); break;
                            case 5: source = new Rectangle(32, 100, 60, 50); toppleOrigin = new Rectangle(0, 5, 60, 20); break;
                            case 6: source = new Rectangle(0, 0, 32, 32); toppleOrigin = Rectangle.Empty; break;
                            case 7: source = new Rectangle(0, 32, 32, 32); toppleOrigin = Rectangle.Empty; break;
                            case 8: source = new Rectangle(0, 64, 32, 32); toppleOrigin = Rectangle.Empty; break;
                            case 9: source = new Rectangle(0, 96, 32, 32); toppleOrigin = Rectangle.Empty; break;
                            case 10: source = new Rectangle(0, 128, 32, 32); toppleOrigin = Rectangle.Empty; break;
                        }

                        // Position is the tile's pixel corner minus the topple origin. For
                        // example, tile (5,3) with origin (30,115) gives (130,-19).
                        obsticles.Add(new Obsticle(clientBounds, 
                            source,
                                                   new Vector2(x * 32 - toppleOrigin.X, y * 32 - toppleOrigin.Y),
                                                   toppleOrigin,
                                                   dir,
                                                     random.Next(10)));
                        // A water-free spot ends the retry loop for this obstacle.
                        break;
                    }
                }
            }

            // Now, check for obsticle collisions.
            List<Obsticle> excludedObsticles = new List<Obsticle>();
            // Each overlapping pair is seen twice, in both orders. On the second visit obsticle is
            // already excluded, so only one of each pair ends up removed. With chains of
            // overlaps, the result depends on list order.
            foreach (Obsticle obsticle in obsticles)
            {
                // Check against each obsticle in the list.
                foreach (Obsticle other in obsticles)
                    // If it's not the same obsticle.
                    if (obsticle != other)
                    {
                        // Copy the rectangles, inflate them so the minimum distance
                        // between the two is 20 pixels away, and check the intersection.
                        Rectangle r1 = obsticle.Rectangle;
                        // Each rectangle is inflated by 10 on every side, so obstacles closer than
                        // 20 pixels count as overlapping.
                        Rectangle r2 = other.Rectangle;
                        r1.Inflate(10, 10);
                        r2.Inflate(10, 10);
                        if (r1.Intersects(r2))
                            // If the excluded list already has obsticle, other stays...
                            if (excludedObsticles.Contains(obsticle))
                            {
                                // Take other off the list...
                                excludedObsticles.Remove(other);
                                // Add obsticle.
                                excludedObsticles.Add(obsticle);
                            }
                            else
                                // Add other to the list.
                                excludedObsticles.Add(other);
                    }
            }

            // Step through the excluded obsticles...
            foreach (Obsticle obsticle in excludedObsticles)
                // Remove it.
                obsticles.Remove(obsticle);
            // We now have a list of obsticles professing a minimum distance between one another.
        }

        /// <summary>
        /// Generates a new randomized, but level safe, terrain.
        /// </summary>
        public void Generate()
        {
            // Make a blank obsticle list.
            obsticles = new List<Obsticle>();

            // Loop up to 100 times.
            for (int i = 0; i < 100; i++)
            {
                // Empty the tilesheet.
                river.EmptyTilesheet();

                // Count the number of generated.
                int count = 0;
                
                // Generate two rivers.
                count += GenerateRiver();
                // Two rivers must add up to over 60 steps; after 100 failed tries the last
                // attempt's sheet is emptied, so the map can be left with no river.
                count += GenerateRiver();

                // Check if they've generated and good length rivers.
                if (count > 60)
                    break;

                // Otherwise, generate a new river.
                river.EmptyTilesheet();
            }

            // Now generate grass, with up to 1000 iterations.
            for (int i = 0; i < 1000; i++)
            {
                // Empty out the tilesheet.
                grass.EmptyTilesheet();
                // Empty out the counter.
                int j = 0;

                // Generate 3-6 grass-new locations.
                for (int k = random.Next(4) + 3; k > 0; k--)
                    j += GenerateGrass();

                // If we've generated enough tiles...
                if (j > 200)
                    // Break out.
                    break;
            }

            // Generate the water image.
            river.GenerateAutoTile();

            // For each point in the tilesheet...
            for (int i = 0; i < bounds.X; i++)
            {
                // For each element that is not at 0, 0... (free space)
                for (int j = 0; j < bounds.Y; j++)
                    if (river.TileSheet[i, j] != Point.Zero)
                        // Clear the grass tile.
                        grass.TileSheet[i, j] = Point.Zero;
            }

            // Generate the grass image.
            grass.GenerateAutoTile();

            // For each unknown space...
            for (int i = 0; i < bounds.X; i++)
            {
                // for each unknowk space...
                for (int j = 0; j < bounds.Y; j++)
                    if (grass.TileSheet[i, j] == Point.Zero)
                        // Mark it known.
                        grass.TileSheet[i, j] = new Point(8, 6);
            }

            // Generate a number between 20 and 50 obstitcles, in a spot without intersecting the river.
            GenerateObsticles(20, 50);
        }

        #region Helper methods
        /// <summary>
        /// Returns if the given coordinates are on top of the grass
        /// </summary>
        /// <param name="location">A vector describing the location</param>
        /// <returns></returns>
        public bool isGrass(Vector2 location)
        {
            // Convert to grid-map location.
            Point tilemapLocation = new Point();
            // The position is scaled to a 38x21 grid, then offset by one to skip the guard border.
            // The 1260 and 704 divisors are not tied to windowWidth or bounds, so changing the
            // resolution or grid size needs them changed here too.
            tilemapLocation.X = (int)((location.X / (1260.0f)) * 38);
            tilemapLocation.Y = (int)((location.Y / (704.0f)) * 21);
            // The borders are risky...
            if (tilemapLocation.X + 1 > 38 || tilemapLocation.X + 1 < 0)
                return false;
            // The checks allow X+1 up to 38 and Y+1 up to 21, the last column and row of the sheet.
            // Negative positions truncate toward zero, so the lower bound never rejects anything.
            if (tilemapLocation.Y + 1 > 21 || tilemapLocation.Y + 1 < 0)
                return false;
            // We know we can index 0-37 and 0-20, but for the sake of internal 
            // tile coordinates, we increase it by one.
            if (grass.TileSheet[tilemapLocation.X+1, tilemapLocation.Y+1] != new Point(8, 6))
                // If there's a grass value here...
                return true;
            // Generate sets every non-grass cell to (8,6), so that value means no grass and
            // anything else counts as grass.
            return false;
        }

        /// <summary>
        /// Returns if the given coordinates are on top of water.
        /// </summary>
        /// <param name="location">A vector describing the location</param>
        /// <returns></returns>
        public bool isWater(Vector2 location)
        {
            // Convert to grid-map location.
            Point tilemapLocation = new Point();
            // Uses the same mapping as isGrass, so both lookups agree on which cell a position
            // falls in.
            tilemapLocation.X = (int)((location.X / (1260.0f)) * 38);
            tilemapLocation.Y = (int)((location.Y / (704.0f)) * 21);
            // The borders are risky...
            if (tilemapLocation.X + 1 > 38 || tilemapLocation.X + 1 < 0)
                return false;
            // Same range rule as isGrass.
            if (tilemapLocation.Y + 1 > 21 || tilemapLocation.Y + 1 < 0)
                return false;
            // We know we can index 0-37 and 0-20, but for the sake of internal 
            // tile coordinates, we increase it by one.
            if (river.TileSheet[tilemapLocation.X + 1, tilemapLocation.Y + 1] != Point.Zero)
                // If there's a river value here...
                return true;
            // Water is any non-zero cell; the autotile step is assumed to keep empty cells at
            // zero.
            return false;
        }
        #endregion

        /// <summary>
        /// Update the animated tiles.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Milliseconds is only the milliseconds part of ElapsedGameTime, so frames of a second
            // or longer add too little.
            elapsedTime += gameTime.ElapsedGameTime.Milliseconds;
            // Each frame advance lasts over 100 ms, and the leftover time is dropped.
            if (elapsedTime > 100)
            {
                currentFrame++;
                elapsedTime = 0;
            }
            // The water animation cycles through frames 0, 1 and 2.
            if (currentFrame >= 3)
                currentFrame = 0;
        }
        
        /// <summary>
        /// Draws the terrain.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draw the land.
            grass.Draw(gameTime, spriteBatch, 0, 1.0f);

            // Draw the river.
            river.Draw(gameTime, spriteBatch, currentFrame, 0.9f);
        }
        #endregion
    }
}
