// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, which MonoGame does not have: the
// console's Guide, gamer sign-in and marketplace are not rebuilt. The game is always a trial here
// (only a test may switch SimulateTrialMode off), nobody can sign in, and the marketplace sells
// nothing.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// Unpaid unless a test's own call sets it to false.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        /// <summary>
        /// No console overlay exists here, so the Guide is never up.
        /// </summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>
        /// There is no marketplace to open: nothing is bought and the trial stays in force.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    /// <summary>
    /// Nobody can sign in here, so every controller gives null.
    /// </summary>
    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }

    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive { get; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; }
    }
}

// Stand-in for XNA's Microsoft.Xna.Framework.Net: the files name the namespace and use nothing in it.
namespace Microsoft.Xna.Framework.Net
{
}
