// Stands in for the maker's platform SDK (LCD.Bank), its server side: the calls a game server
// makes on a player's gem (hard currency) wallet, by the platform user id that the game's requests
// carry (Lcd-User-Id). The wallet is the one the client reads through LCDBank.GetWallet: the
// local account file under Application.persistentDataPath (LCDAccountStore), whose user is the
// only one this platform knows; any other id has no wallet. Safe to call from the server's thread.
using System;

namespace LCD.Bank
{
    public static class LCDBankServer
    {
        /// <summary>Whether userId has a wallet here.</summary>
        public static bool HasWallet(string userId)
        {
            lock (LCD.LCDAccountStore.gate)
            {
                return Known(userId);
            }
        }

        /// <summary>The gems in userId's wallet; 0 for a user without a wallet.</summary>
        public static int Balance(string userId)
        {
            lock (LCD.LCDAccountStore.gate)
            {
                return Known(userId) ? LCD.LCDAccountStore.hardCurrency : 0;
            }
        }

        /// <summary>
        /// Takes amount gems from userId's wallet and saves it; false (nothing taken) when the
        /// wallet holds fewer or the user has none.
        /// </summary>
        public static bool TryDebit(string userId, int amount)
        {
            CheckAmount(amount);
            lock (LCD.LCDAccountStore.gate)
            {
                if (!Known(userId) || LCD.LCDAccountStore.hardCurrency < amount)
                {
                    return false;
                }
                LCD.LCDAccountStore.hardCurrency -= amount;
                LCD.LCDAccountStore.Save();
                return true;
            }
        }

        /// <summary>Adds amount gems to userId's wallet and saves it; false when the user has none.</summary>
        public static bool Credit(string userId, int amount)
        {
            CheckAmount(amount);
            lock (LCD.LCDAccountStore.gate)
            {
                if (!Known(userId))
                {
                    return false;
                }
                LCD.LCDAccountStore.hardCurrency += amount;
                LCD.LCDAccountStore.Save();
                return true;
            }
        }

        private static bool Known(string userId)
        {
            if (string.IsNullOrEmpty(userId))
            {
                return false;
            }
            LCD.LCDAccountStore.Load();
            return userId == LCD.LCDAccountStore.userId;
        }

        private static void CheckAmount(int amount)
        {
            if (amount < 0)
            {
                throw new ArgumentOutOfRangeException("amount", amount, "a gem amount is not negative");
            }
        }
    }
}
