using System;
using Microsoft.Xna.Framework;

namespace GrandClassMelee
{
    /// <summary>
    /// Returns the offset that pushes the moving rectangle out of the fixed one along a single
    /// axis.
    /// </summary>
    class Collider //finds best position to resolve collision
    {
        public static Vector2 Collide(Rectangle collidingObject, Rectangle unmovableObject) {
            Vector2 posToMove = Vector2.Zero;
            float difY1 = 0;
            float difY2 = 0;
            float difX1 = 0;
            float difX2 = 0;
            // Each test asks that the moving box cross that edge and extend past it. A box fully
            // inside on an axis gives 0 on that axis.
            if (collidingObject.Bottom > unmovableObject.Top && collidingObject.Top < unmovableObject.Top) //if collision on downward velocity
                difY1=unmovableObject.Top -collidingObject.Bottom;
            if (collidingObject.Top < unmovableObject.Bottom && collidingObject.Bottom > unmovableObject.Bottom) //if collision on upward velocity
                difY2 = unmovableObject.Bottom - collidingObject.Top;
            if (collidingObject.Right > unmovableObject.Left && collidingObject.Left < unmovableObject.Left) //if collision on rightward velocity
                difX1 = unmovableObject.Left - collidingObject.Right;
            if (collidingObject.Left < unmovableObject.Right && collidingObject.Right > unmovableObject.Right) //if collision on leftward velocity
                difX2 = unmovableObject.Right - collidingObject.Left;
            // A box that spans the other on an axis crosses both its edges: only the shorter push
            // out on that axis counts.
            if (difY1 != 0 && difY2 != 0) { if (difY2 < -difY1) difY1 = 0; else difY2 = 0; }
            if (difX1 != 0 && difX2 != 0) { if (difX2 < -difX1) difX1 = 0; else difX2 = 0; }
            // When both axes overlap, the one needing the smaller push wins. Ties go to X.
            // Example: a 5-pixel vertical overlap against a 12-pixel horizontal one pushes on Y.
            if (Math.Abs(difX1) + Math.Abs(difX2) == 0) //if there is no horzontal collision set Y
                posToMove.Y +=(difY1 + difY2);
            else if(Math.Abs(difY1) + Math.Abs(difY2)==0) //if there is no vertical collision set X
                posToMove.X += (difX1 + difX2); 
            else if(Math.Abs(difY1) + Math.Abs(difY2) < Math.Abs(difX1) + Math.Abs(difX2)) //the shortes distance that needs to be moved will be set to be valid position
                posToMove.Y += (difY1 + difY2);
            else
                posToMove.X += (difX1 + difX2);
            return posToMove;
        }
    }
}
