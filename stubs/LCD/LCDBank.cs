// Stands in for the maker's platform SDK (LCD.Bank): the bank calls (wallet, store catalogue,
// purchases). The catalogue is a short fixed list of gem bundles; the balance is kept in the local
// account file with the user id (see LCDAccountStore), which the game server moves through
// LCDBankServer. Calls answer at once through their callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LCD.Bank
{
    public static class LCDBank
    {
        /// <summary>Error code of a purchase that was not paid (no billing here).</summary>
        public const int ErrorCodeNotPaid = 3;
        /// <summary>Error code of a call made before LCDSDK.SignIn.</summary>
        public const int ErrorCodeNotSignedIn = 401;

        /// <summary>The gem bundles the store sells: sku, USD price, gems.</summary>
        private static readonly VirtualCurrencyBundle[] catalogue = new VirtualCurrencyBundle[]
        {
            new VirtualCurrencyBundle("gems_tier1", 0.99, 100),
            new VirtualCurrencyBundle("gems_tier2", 4.99, 550),
            new VirtualCurrencyBundle("gems_tier3", 9.99, 1200),
            new VirtualCurrencyBundle("gems_tier4", 19.99, 2500),
            new VirtualCurrencyBundle("gems_tier5", 49.99, 6500),
            new VirtualCurrencyBundle("gems_tier6", 99.99, 14000),
        };

        /// <summary>Reads the hard-currency wallet of the signed-in user.</summary>
        public static void GetWallet(Action<Wallet, LCDError> callback)
        {
            LCDError error = CheckSignedIn();
            Wallet wallet = error == null ? new Wallet(LCD.LCDAccountStore.hardCurrency) : null;
            if (callback != null)
            {
                callback(wallet, error);
            }
        }

        /// <summary>Lists the store's gem bundles (a new list each call).</summary>
        public static void GetBundles(Action<List<VirtualCurrencyBundle>, LCDError> callback)
        {
            LCDError error = CheckSignedIn();
            List<VirtualCurrencyBundle> bundles = error == null ? new List<VirtualCurrencyBundle>(catalogue) : null;
            if (callback != null)
            {
                callback(bundles, error);
            }
        }

        /// <summary>A purchase's error: there is no billing, so a signed-in user's purchase answers unpaid.</summary>
        internal static LCDError Buy(VirtualCurrencyBundle bundle)
        {
            return CheckSignedIn() ?? new LCDError(LCDError.ErrorType.System, ErrorCodeNotPaid,
                "Billing is not available: the purchase of " + bundle.sku + " was not paid.");
        }

        private static LCDError CheckSignedIn()
        {
            if (!LCD.LCDSDK.IsSignedIn)
            {
                return new LCDError(LCDError.ErrorType.System, ErrorCodeNotSignedIn, "Not signed in.");
            }
            return null;
        }
    }
}
