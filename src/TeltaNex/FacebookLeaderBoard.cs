/*
 * Handles Facebook sign-in and a remote score leaderboard. Awake starts the SDK, and SetInit then
 * either restores the saved login or signs out. The login button goes through AuthCallBack, which
 * stores the user id, requests the first name and loads the friend ids; the first-name callback
 * then submits the best distance. Setting userID copies it into all three request objects, and
 * setting playerName copies it into the score request, so those setters must run before any
 * request. GetValue serialises the matching request object to JSON and POSTs it, and for the two
 * leaderboard calls Processjson fills the lists and tells the UI modules to redraw.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using EasyButtons;
using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;
using TeltaNex;
using ToastPlugin;

namespace TeltaNex
{
    /// <summary>
    /// One leaderboard row as parsed from an element of the server's result array; the constructor
    /// does not set playerImage.
    /// </summary>
    [Serializable]
    public class LeaderboardDataItem
    {
        public int id;
        public string packageName;
        public long point;
        public string name;
        public string picture;
        public string lan;
        public Texture2D playerImage;
        public LeaderboardDataItem(int _id, string _packageName, long _point, string _name, string _picture, string _lan)
        {
            id = _id;
            packageName = _packageName;
            point = _point;
            name = _name;
            picture = _picture;
            lan = _lan;
        }
    }
    [Serializable]
    public class FriendsData
    {
        public string friendsName;
        public string friendsUserID;

        public FriendsData(string _friendName, string _friendsUserID)
        {
            friendsName = _friendName;
            friendsUserID = _friendsUserID;
        }
    }
    /// <summary>
    /// Request body for the global board. JsonUtility turns each public field into a JSON key, so
    /// renaming a field changes what the server receives.
    /// </summary>
    [Serializable]
    public class GlobalClass
    {
        public string apId;
        public string packageName = "com.example.teltanex";
        public GlobalClass()
        {

        }

        public void PrintClass()
        {
            Debug.Log("app ID : " + apId + " Package name : " + packageName);
        }
    }
    /// <summary>
    /// Request body for the friends board; friendList carries the friend ids as one comma-separated
    /// string built by LoadFriendList.
    /// </summary>
    [Serializable]
	public class FriendsClass
	{
		public string apId;
		public string friendList;
		public string packageName = "com.example.teltanex";
		public FriendsClass()
		{
		}

		public void PrintClass()
		{
			Debug.Log("app ID : " + apId + " Package name : " + packageName + "friendlist " + friendList);
		}
	}

    /// <summary>
    /// Request body for a score submission; point is a string and is filled from the int score just
    /// before serialising.
    /// </summary>
    [Serializable]
    public class SubmitScore
    {
        public string name;
        public string point;
        public string id;
        public string packageName = "com.example.teltanex";
        public string lan = "en";
        public SubmitScore()
        {
        }

        public void PrintClass()
        {
            Debug.Log("Package name : " + packageName + " lan " + lan + " name : " + name + " point : " + point + " id : " + id);
        }
    }

    public class FacebookLeaderBoard : MonoBehaviour
    {
        /// <summary>
        /// Reads come from encrypted prefs, not from _userID. The setter also writes the id into
        /// the friends, global and score requests, which is how those requests receive it.
        /// </summary>
        public string userID
        {
            get { return EncryptedPrefs.GetString("FBUserId"); }
            set
            { 
                _userID = value;
                friends.apId = value;
                global.apId = value;
                score.id = value;
                EncryptedPrefs.SetString("FBUserId", value);
            }
        }
        /// <summary>
        /// Persisted under PlayerName; setting it also fills score.name for the next submission.
        /// </summary>
        public string playerName
        {
            get
            {
                return EncryptedPrefs.GetString("PlayerName");
            }
            set
            { 
                EncryptedPrefs.SetString("PlayerName", value);
                score.name = value;
            }
        }
        public string GlobalURL = "https://leaderboard.example/api/getGlobalLeaderboard";
        public string SubmitScoreURL = "https://leaderboard.example/api/submitScore";
        public string FriendsURL = "https://leaderboard.example/api/getFriendsLeaderboard";

        public ModuleGlobalLeaderboard Global;
        public ModuleFriendsLeaderboard Friends;

        public static FacebookLeaderBoard Instance;
        public List<LeaderboardDataItem> globalLeaderboard;
        public List<LeaderboardDataItem> friendsLeaderboards;
        public bool isFriendsLBLoaded;
        public bool isGlobalLBLoaded;
        public string _userID;
        public List<FriendsData> FriendsData;
        public FriendsClass friends;
        public GlobalClass global;
        public SubmitScore score;
        public List<object> friendlist;
        bool isLoginPressed;
        public bool isButtonPressed;

        #region Awake, Init 

        /// <summary>
        /// Instance is assigned before the SDK starts so other code can reach this object, and
        /// SetInit is passed as the SDK's init callback.
        /// </summary>
        void Awake()
        {
            Instance = this;
            FB.Init(SetInit, OnHideUnity);
        }
        /// <summary>
        /// A live SDK session alone is not enough: the saved FBLoggedIn flag must also be 1.
        /// Otherwise the session is logged out so the game and the SDK agree.
        /// </summary>
        void SetInit()
        {
            if (FB.IsLoggedIn)
            {
                Debug.Log("FB is logged in");
                if (EncryptedPrefs.GetInt("FBLoggedIn") == 1)
                {
                    // Assigning the stored values back through the setters copies the id and name
                    // into the request objects for this session.
                    userID = EncryptedPrefs.GetString("FBUserId");
                    playerName = EncryptedPrefs.GetString("PlayerName");
                    LoadFriendList();
                    GameEvents.FacebookLogin();
                }
                else
                {
                    SignOut();
                }
            }
            else
            {
                Debug.Log("FB is not logged in");
                SignOut();
            }
        }

        #endregion

        #region Log In/Out 
        [Button(ButtonMode.AlwaysEnabled)]
        public void FBloginBtn()
        {
            // Without connectivity only a toast is shown. Otherwise isLoginPressed marks the
            // attempt as started by the user so AuthCallBack shows the success toast.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ToastHelper.ShowToast("No Internet Connectivity", false);
            }
            else
            {
                FB.Init(SetInit, OnHideUnity);
                isLoginPressed = true;
                FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, AuthCallBack);
            }
        }
        /// <summary>
        /// Resets all leaderboard state: it removes the stored id, sets FBLoggedIn to 0, logs out
        /// of the SDK, blanks the score request, empties both lists and the friend id string, and
        /// clears the loaded flags. The saved player name is kept.
        /// </summary>
        public void SignOut()
        {
            GameEvents.FaebookLogout();
            EncryptedPrefs.DeleteKey("FBUserId");
            EncryptedPrefs.SetInt("FBLoggedIn", 0);
             FB.LogOut();
            
            score.name = string.Empty;
            score.id = string.Empty;
            score.point = string.Empty;
            friendsLeaderboards.Clear();
            globalLeaderboard.Clear();
            friends.friendList = string.Empty;
            isFriendsLBLoaded = false;
            isGlobalLBLoaded = false;

            // The logout toast appears only when a caller set isButtonPressed beforehand, so
            // sign-outs triggered from SetInit stay silent.
            if(isButtonPressed)
            {
                ToastHelper.ShowToast("You have been logged out successfully!", false);
                isButtonPressed = false;
            }
        }
        void OnHideUnity(bool isGameShown)
        {
        }
        #endregion

        #region /me/friends API Call
        /// <summary>
        /// Requests the user's friends from the Graph API and appends each friend's id to
        /// friends.friendList, followed by a comma.
        /// </summary>
        void LoadFriendList()
        {
            string query = "/me/friends";
            FB.API(query, HttpMethod.GET, delegate (IGraphResult results)
            {
                // RawResult is parsed twice: MiniJSON for the raw list and SimpleJSON for indexed
                // access. A result without data, such as an error, leaves the friend list as it was.
                var dict = (Dictionary<string, object>)Json.Deserialize(results.RawResult);
                if (dict == null || !dict.ContainsKey("data"))
                    return;
                JSONNode N = JSONNode.Parse(dict.ToJson());

                Debug.Log("------------------------------------------------------------------------------------------" + N["data"].Count);
                Debug.Log("Raw Result: " + results.RawResult);
                Debug.Log("Dictionary Data " + dict.ToJson());

                friendlist = (List<object>)dict["data"];
                print("Friend List : " + friendlist);

                for (int i = 0; i < N["data"].Count; i++)
                {
                    friends.friendList += (string)N["data"][i]["id"] + ",";
                }
                // Each id was added with a trailing comma, so trimming turns ids 11 and 22 into
                // 11,22.
                friends.friendList = friends.friendList.TrimEnd(',');
                Debug.Log("friends List : " + friends.friendList);
            }
            );
        }

        #endregion

        #region LogIn, Name and ID Callback
        /// <summary>
        /// An SDK error is only logged. On success the flag and id are stored, the first-name
        /// request starts and the friend list loads; PlayerNameCallback runs later and submits the
        /// score once the name is known.
        /// </summary>
        void AuthCallBack(IResult result)
        {
            if (result.Error != null)
            {
                 Debug.Log(result.Error);
            }
            else
            {
                if (FB.IsLoggedIn)
                {
                    GameEvents.FacebookLogin();
                    EncryptedPrefs.SetInt("FBLoggedIn", 1);
                    Debug.Log("FB is logged in");

                    print(result.ResultDictionary["user_id"]);
                    // The id comes from the user_id entry of ResultDictionary, and the setter on
                    // the next line also saves it and copies it into the requests.
                    EncryptedPrefs.SetString("FBUserId", result.ResultDictionary["user_id"].ToString());
                    userID = result.ResultDictionary["user_id"].ToString();
                    // This call is asynchronous: the name arrives in PlayerNameCallback, which
                    // also submits the score, so the submission waits for the name.
                    FB.API("/me?fields=first_name", HttpMethod.GET, PlayerNameCallback);
                    if (isLoginPressed)
                    {
                        isLoginPressed = false;
                         ToastHelper.ShowToast("You have logged in successfully!", false);
                    }

                    LoadFriendList();
                    if (isLoginPressed)
                    {
                        isLoginPressed = false;
                        ToastHelper.ShowToast("You have logged in successfully!", false);
                    }

                    Debug.Log("Successfully Logged In.");
                  }
                else
                {
                    Debug.Log("FB is not logged in");
                    Debug.Log("Something went wrong. Please Try again later.");
                    ToastHelper.ShowToast("Login failed!", false);
                }
            }
        }
        public void PlayerNameCallback(IGraphResult result)
        {
            IDictionary dict = (IDictionary)result.ResultDictionary;
            // Without a first name the earlier name stays, and the score is still submitted.
            if (dict != null && dict.Contains("first_name"))
                playerName = dict["first_name"].ToString();
            // The best distance from session data is submitted each time the name request returns
            // while the SDK reports a login.
            if(IsLogIn())
            {
                SubmitScore(Data.Instance.sessionData.GetHighestDistanceCovered());
            }
        }
        #endregion

        #region Main Functions

        /// <summary>
        /// The list is emptied at once so stale rows vanish before the POST returns, and
        /// Processjson fills it again.
        /// </summary>
        [Button(ButtonMode.AlwaysEnabled)]
        public void GetGlobalLeaderboard()
        {
            globalLeaderboard.Clear();
            StartCoroutine(GetValue(GlobalURL, FacebookAPIType.Global));
        }

        [Button(ButtonMode.AlwaysEnabled)]
        public void SubmitScore(int score)
        {
            StartCoroutine(GetValue(SubmitScoreURL, FacebookAPIType.SubmitScore, score));
        }

        [Button(ButtonMode.AlwaysEnabled)]
        public void FriendScores()
        {
            friendsLeaderboards.Clear();
            StartCoroutine(GetValue(FriendsURL, FacebookAPIType.Friends));
        }
        #endregion

        #region GET Functions
        /// <summary>
        /// Sends one JSON POST for the given API type and waits for it without blocking the frame;
        /// scoreToSubmit is only read for SubmitScore. On a network or HTTP error the message and
        /// response code are logged and nothing is parsed.
        /// </summary>
        IEnumerator GetValue(string URL, FacebookAPIType apiType, int scoreToSubmit = 0)
        {
            string data = string.Empty;
            if (apiType == FacebookAPIType.Friends)
            {
                friends.PrintClass();
                data = JsonUtility.ToJson(friends);
                Debug.Log("data to be sent : " + data);

            }
            else if (apiType == FacebookAPIType.Global)
            {
                global.PrintClass();
                data = JsonUtility.ToJson(global);
                Debug.Log("data to be sent : " + data);

            }
            else if (apiType == FacebookAPIType.SubmitScore)
            {
                score.PrintClass();
                // point must be set before ToJson so that the body carries this score.
                score.point = scoreToSubmit.ToString();
                print(score.name);
                data = JsonUtility.ToJson(score);
                Debug.Log("data to be sent : " + data);

            }
            // The body is the UTF-8 bytes of the JSON, sent with a JSON Content-Type header, and
            // the request is disposed after either outcome.
            UnityWebRequest www = new UnityWebRequest(URL, "POST");
            www.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(data));

            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("Content-Type", "application/json");
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                Debug.Log("Error Code: " + www.responseCode);
            }
            else
            {
                Debug.Log("Form upload complete!" + www.downloadHandler.text);
                if (apiType == FacebookAPIType.Global || apiType == FacebookAPIType.Friends)
                {
                    Processjson(www.downloadHandler.text, apiType);
                }
            }
            www.Dispose();

        }
        /// <summary>
        /// Clears the target list and reads each element of the response's result array into a
        /// LeaderboardDataItem. It then sets the matching loaded flag and asks the matching UI
        /// module to redraw.
        /// </summary>
        private void Processjson(string jsonString, FacebookAPIType aPIType)
        {
            switch (aPIType)
            {
                case FacebookAPIType.Global:
                    {
                        globalLeaderboard.Clear();
                    }
                    break;
                case FacebookAPIType.Friends:
                    {
                        friendsLeaderboards.Clear();
                    }
                    break;
                default:
                    break;
            }
            Debug.Log(jsonString);
            JSONNode N = JSON.Parse(jsonString);
            Debug.Log(N.Count);
            for (int i = 0; i < N["result"].Count; i++)
            {
                if (aPIType == FacebookAPIType.Global)
                {
                    // Fields are read by name from each element. AsInt and AsLong convert the
                    // numeric entries, and the string fields go through SimpleJSON's implicit
                    // string conversion.
                    globalLeaderboard.Add(new LeaderboardDataItem(N["result"][i]["id"].AsInt, N["result"][i]["packageName"], N["result"][i]["point"].AsLong, N["result"][i]["name"], N["result"][i]["picture"], N["result"][i]["lan"]));
                }
                else
                {
                    friendsLeaderboards.Add(new LeaderboardDataItem(N["result"][i]["id"].AsInt, N["result"][i]["packageName"], N["result"][i]["point"].AsLong, N["result"][i]["name"], N["result"][i]["picture"], N["result"][i]["lan"]));
                }
            }

            // The flags let other code tell a fetched board from one never fetched; SignOut resets
            // them.
            if (aPIType == FacebookAPIType.Global)
            {
                isGlobalLBLoaded = true;
                Global.PopulateList();
            }
            else if (aPIType == FacebookAPIType.Friends)
            {
                Friends.PopulateList();
                isFriendsLBLoaded = true;
            }
        }
        #endregion

        #region Is Login Check
        /// <summary>
        /// Reports only the SDK's own session, not the FBLoggedIn flag stored in prefs.
        /// </summary>
        public bool IsLogIn()
        {
            return FB.IsLoggedIn;
        }
        #endregion
    }
}
