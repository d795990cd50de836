// Stands in for the Facebook SDK for Unity: the Graph API answered locally for the test user.
// Known paths: "me" or the test user's id (fields: id, name, first_name, last_name, picture,
// friends; gender and email are known but unset, so left out), "<user>/picture" (with
// redirect=false JSON giving a file:// URL of a blank silhouette PNG under persistentDataPath,
// otherwise the picture itself), "<user>/permissions" and "<user>/friends" (empty). Anything else,
// or any call while logged out, answers a Graph error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Facebook.MiniJSON;
using UnityEngine;

internal static class FacebookGraph
{
    // A 1x1 grey PNG: the silhouette that Graph gives a user without a picture.
    private static readonly byte[] SilhouettePng = new byte[]
    {
        0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
        0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x00, 0x00, 0x00, 0x00, 0x3A, 0x7E, 0x9B,
        0x55, 0x00, 0x00, 0x00, 0x0A, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x58, 0x00, 0x00, 0x00,
        0xA2, 0x00, 0xA1, 0xDC, 0x8D, 0xB1, 0xCC, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44, 0xAE,
        0x42, 0x60, 0x82
    };

    private static readonly string[] UnsetUserFields = { "gender", "email" };

    internal static FBResult Answer(string query, bool loggedIn, List<string> permissions)
    {
        if (!loggedIn)
        {
            return Error("An active access token must be used to query information about the current user.", "OAuthException", 2500);
        }

        string path = query ?? string.Empty;
        Dictionary<string, string> args = new Dictionary<string, string>();
        int q = path.IndexOf('?');
        if (q >= 0)
        {
            foreach (string pair in path.Substring(q + 1).Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = eq >= 0 ? pair.Substring(0, eq) : pair;
                string value = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1)) : string.Empty;
                args[key] = value;
            }
            path = path.Substring(0, q);
        }
        string[] segments = path.Trim('/').Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        // Only "me" and the test user's id resolve in this stub, whereas the Graph API also serves
        // other users, pages and objects by their ids.
        if (segments.Length == 0 || (segments[0] != "me" && segments[0] != FacebookTestUser.Id))
        {
            return Error("Unsupported get request. Object with ID '" + (segments.Length > 0 ? segments[0] : string.Empty) + "' does not exist.", "GraphMethodException", 100);
        }

        if (segments.Length == 1)
        {
            string fields;
            if (!args.TryGetValue("fields", out fields) || fields.Length == 0)
            {
                fields = "id,name";
            }
            return UserObject(fields);
        }
        if (segments.Length == 2)
        {
            switch (segments[1])
            {
                case "picture":
                    return Picture(args);
                case "permissions":
                    List<object> rows = new List<object>();
                    foreach (string p in permissions)
                    {
                        Dictionary<string, object> row = new Dictionary<string, object>();
                        row["permission"] = p;
                        row["status"] = "granted";
                        rows.Add(row);
                    }
                    return Ok(Data(rows));
                case "friends":
                    // Friends are always an empty list with total_count 0 in this stub, unlike the
                    // Graph API, which lists those of the user's friends who also use the app.
                    return Ok(Friends());
            }
        }
        return Error("Unknown path components: /" + string.Join("/", segments, 1, segments.Length - 1), "OAuthException", 2500);
    }

    private static FBResult UserObject(string fields)
    {
        Dictionary<string, object> user = new Dictionary<string, object>();
        foreach (string field in SplitFields(fields))
        {
            string name = field;
            int cut = name.IndexOfAny(new char[] { '.', '{', '(' });
            if (cut >= 0)
            {
                name = name.Substring(0, cut);
            }
            switch (name)
            {
                case "id": user["id"] = FacebookTestUser.Id; break;
                case "name": user["name"] = FacebookTestUser.Name; break;
                case "first_name": user["first_name"] = FacebookTestUser.FirstName; break;
                case "last_name": user["last_name"] = FacebookTestUser.LastName; break;
                case "picture": user["picture"] = PictureData(50, 50); break;
                case "friends": user["friends"] = Friends(); break;
                default:
                    if (Array.IndexOf(UnsetUserFields, name) < 0)
                    {
                        return Error("(#100) Tried accessing nonexisting field (" + name + ") on node type (User)", "OAuthException", 100);
                    }
                    break;
            }
        }
        if (!user.ContainsKey("id"))
        {
            user["id"] = FacebookTestUser.Id;
        }
        return Ok(user);
    }

    /// <summary>Splits "a,b.limit(3).fields(c,d),e" at the top-level commas.</summary>
    private static List<string> SplitFields(string fields)
    {
        List<string> result = new List<string>();
        int depth = 0;
        int start = 0;
        for (int i = 0; i < fields.Length; i++)
        {
            char c = fields[i];
            if (c == '(' || c == '{')
            {
                depth++;
            }
            else if (c == ')' || c == '}')
            {
                depth--;
            }
            else if (c == ',' && depth == 0)
            {
                AddField(result, fields.Substring(start, i - start));
                start = i + 1;
            }
        }
        AddField(result, fields.Substring(start));
        return result;
    }

    private static void AddField(List<string> result, string field)
    {
        field = field.Trim();
        if (field.Length > 0)
        {
            result.Add(field);
        }
    }

    private static FBResult Picture(Dictionary<string, string> args)
    {
        int width = ArgInt(args, "width", 50);
        int height = ArgInt(args, "height", width);
        string redirect;
        if (args.TryGetValue("redirect", out redirect) && (redirect == "false" || redirect == "0"))
        {
            return Ok(PictureData(width, height));
        }
        return new FBResult(string.Empty, null, FacebookPicture.Blank(width, height));
    }

    private static Dictionary<string, object> PictureData(int width, int height)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["url"] = SilhouetteUrl();
        data["width"] = (long)width;
        data["height"] = (long)height;
        data["is_silhouette"] = true;
        Dictionary<string, object> picture = new Dictionary<string, object>();
        picture["data"] = data;
        return picture;
    }

    /// <summary>Writes the silhouette PNG under persistentDataPath once and gives its file:// URL.</summary>
    private static string SilhouetteUrl()
    {
        string file = Path.GetFullPath(Path.Combine(Application.persistentDataPath ?? string.Empty, "facebook_silhouette.png"));
        if (!File.Exists(file))
        {
            string dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(file, SilhouettePng);
        }
        return new Uri(file).AbsoluteUri;
    }

    private static Dictionary<string, object> Friends()
    {
        Dictionary<string, object> friends = Data(new List<object>());
        Dictionary<string, object> summary = new Dictionary<string, object>();
        summary["total_count"] = 0L;
        friends["summary"] = summary;
        return friends;
    }

    private static Dictionary<string, object> Data(List<object> rows)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        d["data"] = rows;
        return d;
    }

    private static int ArgInt(Dictionary<string, string> args, string key, int fallback)
    {
        string s;
        int v;
        if (args.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) && v > 0)
        {
            return v;
        }
        return fallback;
    }

    private static FBResult Ok(Dictionary<string, object> body)
    {
        return new FBResult(Json.Serialize(body));
    }

    private static FBResult Error(string message, string type, int code)
    {
        Dictionary<string, object> error = new Dictionary<string, object>();
        error["message"] = message;
        error["type"] = type;
        error["code"] = (long)code;
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["error"] = error;
        return new FBResult(Json.Serialize(body), message);
    }
}
