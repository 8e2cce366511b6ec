// Stands in for the Facebook SDK for Unity (6.x: FB, FBResult, FacebookDelegate, Facebook.HttpMethod), the
// sign-in service, which is not rebuilt here. Login always succeeds for one test user taken from the
// environment (XOCDIA_FB_ID, XOCDIA_FB_NAME; default "fbtest"), and API answers the two queries the game
// sends ("/me?fields=..." and "me/permissions") from that user. Callbacks run at once, on the caller's thread.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }

    private static string UserId
    {
        get { return Setting("XOCDIA_FB_ID"); }
    }

    private static string UserName
    {
        get { return Setting("XOCDIA_FB_NAME"); }
    }

    private static string Setting(string name)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? "fbtest" : value;
    }

    public static void Init(Action onInit)
    {
        IsInitialized = true;
        if (onInit != null) onInit();
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        FBResult result;
        if (!IsInitialized)
        {
            result = new FBResult(null, "FB.Init has not been called");
        }
        else
        {
            IsLoggedIn = true;
            result = new FBResult(Json(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId } }));
        }
        if (callback != null) callback(result);
    }

    public static void Logout()
    {
        IsLoggedIn = false;
    }

    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
    {
        FBResult result = Answer(query ?? string.Empty, method);
        if (callback != null) callback(result);
    }

    private static FBResult Answer(string query, Facebook.HttpMethod method)
    {
        if (!IsLoggedIn) return new FBResult(null, "The user is not logged in");
        string[] parts = query.TrimStart('/').Split(new[] { '?' }, 2);
        string path = parts[0].TrimEnd('/');
        if (path == "me/permissions")
        {
            if (method == Facebook.HttpMethod.DELETE) return new FBResult("{\"success\":true}");
            return new FBResult("{\"data\":[{\"permission\":\"user_friends\",\"status\":\"granted\"}]}");
        }
        if (path == "me" && method == Facebook.HttpMethod.GET)
        {
            Dictionary<string, object> user = new Dictionary<string, object>
            {
                { "id", UserId },
                { "name", UserName },
                { "email", UserId + "@example.com" }
            };
            string[] fields = { "id", "name" };
            if (parts.Length > 1)
            {
                foreach (string arg in parts[1].Split('&'))
                {
                    if (arg.StartsWith("fields=")) fields = Uri.UnescapeDataString(arg.Substring(7)).Split(',');
                }
            }
            Dictionary<string, object> answer = new Dictionary<string, object>();
            foreach (string field in fields)
            {
                string key = field.Trim();
                // Requested fields other than id, name and email are left out of the answer, with
                // no error.
                if (user.ContainsKey(key)) answer[key] = user[key];
            }
            return new FBResult(Json(answer));
        }
        // Any other path, and a non-GET call on "me", gets an error result here, where the Graph
        // API would answer it.
        return new FBResult(null, "Unsupported query: " + query);
    }

    private static string Json(Dictionary<string, object> values)
    {
        return JsonSerializer.Serialize(values, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
    }
}
