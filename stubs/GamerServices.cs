// STAND-IN for Microsoft.Xna.Framework.GamerServices (the console's sign-in and marketplace
// service), which MonoGame does not have. It is not rebuilt: no gamer is ever signed in, the
// guide never opens, and the game always answers as a trial (unpaid) copy. Only a test's own
// call may set SimulateTrialMode to false.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>Set only by tests; the game itself never changes it.</summary>
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static bool IsVisible { get { return false; } }

        public static void ShowMarketplace(PlayerIndex player) { }

        public static void ShowSignIn(int paneCount, bool onlineOnly) { }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public class SignedInGamer
    {
        public PlayerIndex PlayerIndex { get; private set; }
        public bool IsSignedInToLive { get { return false; } }
        public bool IsGuest { get { return false; } }
        public GamerPrivileges Privileges { get { return new GamerPrivileges(); } }
    }

    public abstract class Gamer
    {
        /// <summary>No gamer is ever signed in here.</summary>
        public static IEnumerable<SignedInGamer> SignedInGamers { get { return new List<SignedInGamer>(); } }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }
}
