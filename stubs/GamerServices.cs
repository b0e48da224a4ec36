// STAND-IN for XNA's Microsoft.Xna.Framework.GamerServices (the Xbox store's sign-in and
// purchase service), which MonoGame does not have. There is no store here: the game is
// always a trial (unpaid) unless a test calls SimulateTrialMode itself, and ShowMarketplace
// has no store to show.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private static bool bTrialMode = true;

        public static bool IsTrialMode { get { return bTrialMode; } }

        // Only a test's own call may switch the answer to a full version.
        public static bool SimulateTrialMode { get { return bTrialMode; } set { bTrialMode = value; } }

        /// <summary>
        /// Empty in this stub, where XNA's Guide shows the game's store offer.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
