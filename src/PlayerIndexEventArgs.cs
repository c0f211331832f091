using System;
using Microsoft.Xna.Framework;

namespace GrandClassMelee
{
    /// <summary>
    /// Custom event arguments for events that need to know which player
    /// triggered the event.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        PlayerIndex playerIndex;
        /// <summary>
        /// Gets the player index.
        /// </summary>
        /// <value>The player index.</value>
        public PlayerIndex PlayerIndex 
        {
            get { return playerIndex; }
            set { playerIndex = value; }
        }


        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            // Set through the public property, which stays writable afterwards, so any handler can
            // change the index that later handlers read.
            PlayerIndex = playerIndex;
        }
    }
}
