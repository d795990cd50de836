// Stands in for the maker's platform SDK (LCD): its facade class LCD.LCDSDK. A local sign-in that
// issues a user id and an access token, and the analytics events (ReportEvent), logged. No
// network: the account (user id and gem balance) lives in a file under
// Application.persistentDataPath, so a second start keeps the same id.
using System;
using UnityEngine;

namespace LCD
{
    public static class LCDSDK
    {
        private static int signInCount;

        private static LCDAccount current;

        /// <summary>Whether SignIn ran in this process.</summary>
        public static bool IsSignedIn { get { return current != null; } }

        /// <summary>
        /// Signs in locally: reads the account file (or makes a new account and writes it), issues a
        /// fresh access token and answers at once. A second call in one run signs in again with a
        /// new token for the same user.
        /// </summary>
        public static void SignIn(Action<LCDAccount, LCD.Bank.LCDError> callback)
        {
            LCDAccountStore.Load();
            signInCount++;
            LCDAccount account = new LCDAccount();
            account.userId = LCDAccountStore.userId;
            account.accessToken = "lcd-local-" + LCDAccountStore.userId + "-" + signInCount;
            current = account;
            Debug.Log("LCDSDK: signed in locally as user " + account.userId);
            if (callback != null)
            {
                callback(account, null);
            }
        }

        /// <summary>
        /// Records an analytics event (class, id, detail, payload JSON and player-state JSON) in the log.
        /// </summary>
        public static void ReportEvent(string evcl, string evId, string evDetail, string payload, string state)
        {
            Debug.Log("LCDSDK.ReportEvent: " + evcl + " " + evId + " " + payload);
        }
    }
}
