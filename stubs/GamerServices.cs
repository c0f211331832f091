// Stand-in for the console's sign-in and billing services (XNA GamerServices), which MonoGame
// lacks. It holds only what the game calls: the game is always in trial mode (unpaid), the
// marketplace sells nothing and no gamer is signed in. Only a test's own call may clear the
// trial flag.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The component the game adds so that Guide and the sign-in lists work; it does nothing else.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        /// <summary>
        /// Unpaid: no purchase is ever made here.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// There is no marketplace: nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }

    public class SignedInGamer
    {
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public abstract class Gamer
    {
        /// <summary>
        /// Nobody signs in: every controller answers null.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }
}
