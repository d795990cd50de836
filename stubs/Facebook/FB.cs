// Stands in for the Facebook SDK for Unity: the FB facade, as a local sign-in with one test user
// and no network. Init answers at once; Login always succeeds as the local test user with an
// access token made here; API answers Graph queries about that user from local data (no friends);
// dialogs (Feed, AppRequest) are logged and answer cancelled; app events are logged.
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public static class FB
{
    private static int loginCount;
    private static readonly List<string> grantedPermissions = new List<string>();

    public static bool IsInitialized { get; private set; }

    public static bool IsLoggedIn { get; private set; }

    /// <summary>The access token of the current login, empty when logged out.</summary>
    public static string AccessToken { get; private set; } = string.Empty;

    /// <summary>The logged-in user's id, empty when logged out.</summary>
    public static string UserId { get; private set; } = string.Empty;

    public static void Init(InitDelegate onInitComplete)
    {
        IsInitialized = true;
        Debug.Log("FB.Init: local Facebook stand-in ready");
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    /// <summary>
    /// Logs in as the local test user, granting the comma-separated permissions asked for. The
    /// answer's text is JSON with is_logged_in, user_id, access_token and granted_scopes.
    /// </summary>
    public static void Login(string scope, FacebookDelegate callback)
    {
        if (!IsInitialized)
        {
            Answer(callback, new FBResult(string.Empty, "FB.Login called before FB.Init"));
            return;
        }
        foreach (string permission in (scope ?? string.Empty).Split(','))
        {
            string p = permission.Trim();
            if (p.Length > 0 && !grantedPermissions.Contains(p))
            {
                grantedPermissions.Add(p);
            }
        }
        if (!grantedPermissions.Contains("public_profile"))
        {
            grantedPermissions.Insert(0, "public_profile");
        }
        loginCount++;
        IsLoggedIn = true;
        UserId = FacebookTestUser.Id;
        AccessToken = "local-fb-" + FacebookTestUser.Id + "-" + loginCount;
        Debug.Log("FB.Login: logged in as local test user " + UserId + " (" + string.Join(",", grantedPermissions) + ")");

        Dictionary<string, object> body = new Dictionary<string, object>();
        body["is_logged_in"] = true;
        body["user_id"] = UserId;
        body["access_token"] = AccessToken;
        body["granted_scopes"] = string.Join(",", grantedPermissions);
        Answer(callback, new FBResult(Facebook.MiniJSON.Json.Serialize(body)));
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        UserId = string.Empty;
        AccessToken = string.Empty;
        grantedPermissions.Clear();
        Debug.Log("FB.Logout");
    }

    /// <summary>A Graph API call, answered from the local test user's data.</summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        Answer(callback, FacebookGraph.Answer(query, IsLoggedIn, grantedPermissions));
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string mediaSource, string actionName, string actionLink, string reference,
        Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        Debug.Log("FB.Feed: to '" + toId + "' link '" + link + "' (" + linkName + "): no dialog here, answered cancelled");
        Answer(callback, Cancelled());
    }

    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to,
        string data, string title, FacebookDelegate callback)
    {
        LogAppRequest(message, to, title);
        Answer(callback, Cancelled());
    }

    public static void AppRequest(string message, OGActionType actionType, string objectId, List<object> filters,
        string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        LogAppRequest(message, null, title);
        Answer(callback, Cancelled());
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
        int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        LogAppRequest(message, to, title);
        Answer(callback, Cancelled());
    }

    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB.AppEvents.LogEvent: " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : string.Empty));
        }
    }

    private static void LogAppRequest(string message, string[] to, string title)
    {
        string recipients = to != null ? string.Join(",", to) : "(friend selector)";
        Debug.Log("FB.AppRequest: '" + title + "' '" + message + "' to " + recipients + ": no dialog here, answered cancelled");
    }

    private static FBResult Cancelled()
    {
        return new FBResult("{\"cancelled\":true}");
    }

    private static void Answer(FacebookDelegate callback, FBResult result)
    {
        if (callback != null)
        {
            callback(result);
        }
    }
}
