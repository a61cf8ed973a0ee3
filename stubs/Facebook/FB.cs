// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB, its delegates and HttpMethod).
// The account that signs in is the local one in Facebook/FacebookAccount.json next to the stand-in
// assembly: {"id": "...", "first_name": "...", "friends": [{"id": "...", "name": "..."}, ...]}.
// The session is kept in facebook_session.json under Application.persistentDataPath, so, as on a
// phone, a later launch is still signed in until LogOut. Init, login and Graph answers come on a
// later frame, as the SDK's do. The Graph calls answered are "/me" and "/<id>" (fields id, name,
// first_name) and "/me/friends".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook.MiniJSON;
using StandIns;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>
    /// This stub's HttpMethod has only GET, while the SDK's enum also has POST and DELETE.
    /// </summary>
    public enum HttpMethod
    {
        GET
    }

    public static class FB
    {
        static bool initCalled;
        static string loggedInUserId;

        public static bool IsLoggedIn
        {
            get { return loggedInUserId != null; }
        }

        /// <summary>The account file that plays the Facebook account.</summary>
        public static string AccountFile
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Facebook", "FacebookAccount.json"); }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            initCalled = true;
            SdkCallbacks.Later(() =>
            {
                loggedInUserId = ReadSession();
                Debug.Log("Facebook: initialized, " + (IsLoggedIn ? "signed in as " + loggedInUserId : "not signed in"));
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!initCalled)
            {
                throw new InvalidOperationException("Facebook: FB.Init() has not been called");
            }
            List<string> asked = permissions == null ? new List<string>() : permissions.ToList();
            SdkCallbacks.Later(() =>
            {
                FacebookResult result;
                Account account;
                string problem;
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    result = FacebookResult.Failure("Facebook: no network connection", -1);
                }
                else if ((account = ReadAccount(out problem)) == null)
                {
                    result = FacebookResult.Failure("Facebook: sign-in failed: " + problem, -1);
                }
                else
                {
                    string token = Guid.NewGuid().ToString("N");
                    loggedInUserId = account.id;
                    WriteSession(account.id, token);
                    Debug.Log("Facebook: signed in as " + account.first_name + " (" + account.id + ")");
                    result = FacebookResult.Success(new Dictionary<string, object>
                    {
                        { "user_id", account.id },
                        { "access_token", token },
                        { "granted_permissions", asked.Cast<object>().ToList() },
                        { "declined_permissions", new List<object>() }
                    });
                }
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        public static void LogOut()
        {
            if (loggedInUserId != null)
            {
                Debug.Log("Facebook: signed out " + loggedInUserId);
            }
            loggedInUserId = null;
            string path = SessionFile();
            if (path != null && File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            SdkCallbacks.Later(() =>
            {
                FacebookResult result = Graph(query ?? string.Empty, method);
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        static FacebookResult Graph(string query, HttpMethod method)
        {
            if (!IsLoggedIn)
            {
                return FacebookResult.Failure("An active access token must be used to query information about the current user.", 2500);
            }
            string problem;
            Account account = ReadAccount(out problem);
            if (account == null || account.id != loggedInUserId)
            {
                return FacebookResult.Failure("Error validating access token: the session does not match the account", 190);
            }

            string path = query;
            string fields = null;
            int question = query.IndexOf('?');
            if (question >= 0)
            {
                path = query.Substring(0, question);
                foreach (string pair in query.Substring(question + 1).Split('&'))
                {
                    if (pair.StartsWith("fields=", StringComparison.Ordinal))
                    {
                        fields = Uri.UnescapeDataString(pair.Substring("fields=".Length));
                    }
                }
            }
            string[] parts = path.Trim('/').Split('/');
            bool me = parts[0] == "me" || parts[0] == account.id;
            if (method != HttpMethod.GET || !me || parts.Length > 2 || (parts.Length == 2 && parts[1] != "friends"))
            {
                return FacebookResult.Failure("Unsupported " + method.ToString().ToLowerInvariant() + " request: " + query, 100);
            }

            if (parts.Length == 2)
            {
                List<object> data = new List<object>();
                // Every friend in the account file comes back in one answer with no paging entry,
                // whereas Graph pages the friends list and lists only friends who also use the
                // app.
                foreach (Friend friend in account.friends ?? new List<Friend>())
                {
                    data.Add(new Dictionary<string, object> { { "name", friend.name ?? string.Empty }, { "id", friend.id } });
                }
                return FacebookResult.Success(new Dictionary<string, object>
                {
                    { "data", data },
                    { "summary", new Dictionary<string, object> { { "total_count", (long)data.Count } } }
                });
            }

            Dictionary<string, object> user = new Dictionary<string, object>();
            foreach (string field in (fields ?? "id,name").Split(','))
            {
                switch (field.Trim())
                {
                    case "id":
                        user["id"] = account.id;
                        break;
                    // The name field is answered with first_name here, while Graph gives the
                    // person's full name for name.
                    case "name":
                    case "first_name":
                        user[field.Trim()] = account.first_name;
                        break;
                    default:
                        return FacebookResult.Failure("(#100) Tried accessing nonexisting field (" + field.Trim() + ")", 100);
                }
            }
            // Graph always gives the id back.
            user["id"] = account.id;
            return FacebookResult.Success(user);
        }

        class Friend
        {
            public string id { get; set; }
            public string name { get; set; }
        }

        class Account
        {
            public string id { get; set; }
            public string first_name { get; set; }
            public List<Friend> friends { get; set; }
        }

        static Account ReadAccount(out string problem)
        {
            try
            {
                JsonSerializerOptions options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
                Account account = JsonSerializer.Deserialize<Account>(File.ReadAllText(AccountFile), options);
                if (account == null || string.IsNullOrEmpty(account.id) || string.IsNullOrEmpty(account.first_name))
                {
                    problem = AccountFile + " needs an id and a first_name";
                    return null;
                }
                problem = null;
                return account;
            }
            catch (Exception e)
            {
                problem = "cannot read " + AccountFile + ": " + e.Message;
                return null;
            }
        }

        static string SessionFile()
        {
            string folder = Application.persistentDataPath;
            return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "facebook_session.json");
        }

        static string ReadSession()
        {
            string path = SessionFile();
            if (path == null || !File.Exists(path))
            {
                return null;
            }
            Dictionary<string, object> session = Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object>;
            object id;
            return session != null && session.TryGetValue("user_id", out id) ? id as string : null;
        }

        static void WriteSession(string userId, string token)
        {
            string path = SessionFile();
            if (path != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, Json.Serialize(new Dictionary<string, object> { { "user_id", userId }, { "access_token", token } }));
            }
        }

        internal static void Reset()
        {
            initCalled = false;
            loggedInUserId = null;
        }
    }
}
