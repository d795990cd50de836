// Stands in for the maker's platform SDK (LCD): its facade class LCD.LCDSDK. A local sign-in that
// issues a user id and an access token, and the analytics events (ReportEvent), kept in a list and
// logged. No network: the account (user id and gem balance) lives in a file under
// Application.persistentDataPath, so a second start keeps the same id.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace LCD
{
    public static class LCDSDK
    {
        private static readonly List<LCDAnalyticsEvent> reportedEvents = new List<LCDAnalyticsEvent>();
        private static int signInCount;

        private static LCDAccount current;

        /// <summary>
        /// Whether SignIn ran for the current persistentDataPath (a start with another data folder
        /// is another device: it must sign in again).
        /// </summary>
        public static bool IsSignedIn { get { return current != null && current.dataPath == LCDAccountStore.CurrentPath; } }

        /// <summary>The access token of this sign-in, empty before SignIn.</summary>
        public static string AccessToken { get { return IsSignedIn ? current.accessToken : string.Empty; } }

        /// <summary>The platform user id (digits), empty before SignIn.</summary>
        public static string UserId { get { return IsSignedIn ? current.userId : string.Empty; } }

        /// <summary>Every event given to ReportEvent, oldest first.</summary>
        public static ReadOnlyCollection<LCDAnalyticsEvent> ReportedEvents { get { return reportedEvents.AsReadOnly(); } }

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
            account.dataPath = LCDAccountStore.CurrentPath;
            current = account;
            Debug.Log("LCDSDK: signed in locally as user " + account.userId);
            if (callback != null)
            {
                callback(account, null);
            }
        }

        /// <summary>Forgets the sign-in of this run (the account file stays).</summary>
        public static void SignOut()
        {
            current = null;
        }

        /// <summary>
        /// Records an analytics event: class, id, detail, payload JSON and player-state JSON.
        /// </summary>
        public static void ReportEvent(string evcl, string evId, string evDetail, string payload, string state)
        {
            LCDAnalyticsEvent ev = new LCDAnalyticsEvent(evcl, evId, evDetail, payload, state);
            reportedEvents.Add(ev);
            Debug.Log("LCDSDK.ReportEvent: " + evcl + " " + evId + " " + payload);
        }
    }
}
