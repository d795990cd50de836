/*
 * Wraps the Facebook SDK for login, reading the user's name, gender and picture, posting feeds,
 * sending app requests, fetching extra profile fields and checking the friends permission. Most
 * results come back through callbacks or through AsyncResult objects whose isDone is set inside
 * SDK callbacks, which coroutines poll each frame. FacebookLogin clears simpleFacebookLoginDone
 * and its SDK callback sets it, so FacebookPostLoggingCoroutine waits for the login started most
 * recently. The user profile held by UserProfileManager is shared state: it receives the name and
 * the socialData token, and it supplies the token and the friends-access flag to later Graph
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;
using LitJson;

public class FacebookManager : Singleton<FacebookManager>
{
	/// <summary>
	/// Arguments for Feed: fbId, link, linkName, linkDescription and pictureURL go to FB.Feed, and
	/// its other text slots are passed empty.
	/// </summary>
	public class FacebookFeedMsg
	{
		public string fbId { get; set; }
		public string link { get; set; }
		public string linkName { get; set; }
		public string linkDescription { get; set; }
		public string pictureURL { get; set; }
	}

	public class SocialAccountKeys
	{
		public const string userId = "userId";

		public const string facebookId = "facebookId";

		public const string facebookAccessToken = "facebookAccessToken";
	}

	public enum AppRequestErrorCode
	{
		UserCancel = 4201
	}

	public enum SyncSocialAccountErrorCode
	{
		BadRequest = 400
	}

	/// <summary>
	/// Input to both app request senders: the simple one reads only msg, destinationIds, customData
	/// and friendSelectorTitle, while the custom one also passes actionType and objectId.
	/// </summary>
	public struct FacebookAppRequestMsg
	{
		public string msg;

		public string friendSelectorTitle;

		public OGActionType actionType;

		public string objectId;

		public string customData;

		public string[] destinationIds;
	}

	/// <summary>
	/// Error details parsed from an app request response; ParseAppRequestResult uses code -1 for a
	/// user cancel and for a request with no recipients.
	/// </summary>
	public struct FacebookGraphError
	{
		public string message;

		public string type;

		public int code;

		public int error_subcode;

		/// <summary>
		/// Holds the raw error string when the JSON error member is a string, and the request
		/// callbacks overwrite it with FBResult.Error whenever they flag a failure.
		/// </summary>
		public string internalErrorData;
	}

	public class AppRequestResult
	{
		public string requestId;


		public string[] usersIds;


		public FacebookGraphError facebookGraphError;


		public AppRequestResult()
		{
		}

		/// <summary>
		/// ParseAppRequestResult runs first, then an "error" member or a top-level "error_code"
		/// replaces facebookGraphError, so an error sent by the server wins over the cancel or
		/// empty-list error set locally.
		/// </summary>
		public AppRequestResult(string jsonToParse)
		{
			Log.Debug("JsonToParse: {0}", new object[]
			{
				jsonToParse
			});
			JsonData jsonData = JsonMapper.ToObject(jsonToParse);
			this.ParseAppRequestResult(jsonData);
			if (jsonData.ContainsKey("error"))
			{
				this.facebookGraphError = this.ParseError(jsonData["error"]);
			}
			else if (jsonData.ContainsKey("error_code"))
			{
				this.facebookGraphError = this.ParseError(jsonData);
			}
		}

		/// <summary>
		/// A cancel clears usersIds, sets code -1 and stops. Otherwise a string "request" becomes
		/// requestId and the "to" array is copied; a request id with no recipients gets code -1
		/// instead. Without "request" nothing is set, so usersIds stays null and the error keeps
		/// its default.
		/// </summary>
		private void ParseAppRequestResult(JsonData data)
		{
			if (data.ContainsKey("cancelled") && data["cancelled"].IsBoolean && (bool)data["cancelled"])
			{
				Log.Debug("AppRequest canceled by user", new object[0]);
				this.usersIds = null;
				this.facebookGraphError = default(FacebookManager.FacebookGraphError);
				this.facebookGraphError.code = -1;
				this.facebookGraphError.message = "User has cancelled this app request!";
				return;
			}
			if (data.ContainsKey("request") && data["request"].IsString)
			{
				this.requestId = (string)data["request"];
				if (data.ContainsKey("to") && data["to"].IsArray && data["to"].Count > 0)
				{
					this.usersIds = new string[data["to"].Count];
					int i = 0;
					int count = data["to"].Count;
					while (i < count)
					{
						// Each element is cast to string, so usersIds keeps the order and length
						// of the "to" array.
						this.usersIds[i] = (string)data["to"][i];
						i++;
					}
				}
				else
				{
					Log.Warning("Fetched requestId {0} but without users?", new object[]
					{
						this.requestId
					});
					this.facebookGraphError = default(FacebookManager.FacebookGraphError);
					this.facebookGraphError.code = -1;
					this.facebookGraphError.message = "User list is empty for this app request";
				}
			}
		}

		/// <summary>
		/// A string error is scanned for the "facebookErrorCode: " and "facebookErrorType: "
		/// fragments, each ending at a comma; for example "facebookErrorCode: 12,
		/// facebookErrorType: X," gives code 12 and type "X". An object error is read key by key.
		/// </summary>
		private FacebookManager.FacebookGraphError ParseError(JsonData errorData)
		{
			FacebookManager.FacebookGraphError result = default(FacebookManager.FacebookGraphError);
			if (errorData.IsString)
			{
				result.internalErrorData = (string)errorData;
				if (!string.IsNullOrEmpty(result.internalErrorData))
				{
					string stringBetweenTexts = FacebookManager.GetStringBetweenTexts(result.internalErrorData, "facebookErrorCode: ", ",", false);
					if (!string.IsNullOrEmpty(stringBetweenTexts))
					{
						int code;
						// A fragment that is not numeric makes TryParse output 0, which is then
						// stored as the code.
						int.TryParse(stringBetweenTexts, out code);
						result.code = code;
					}
					// When the type fragment is missing, GetStringBetweenTexts gives an empty
					// string, not null.
					result.type = FacebookManager.GetStringBetweenTexts(result.internalErrorData, "facebookErrorType: ", ",", false);
					Log.Debug("facebookErrorCode: {0}, errorType: {1}", new object[]
					{
						result.code,
						result.type
					});
				}
			}
			else
			{
				// Later keys win: "code" overrides "error_code" and "error_message" overrides
				// "message". A code may come as a JSON number or a numeric string.
				if (errorData.ContainsKey("error_code"))
				{
					result.code = int.Parse(errorData["error_code"].ToString());
				}
				if (errorData.ContainsKey("code"))
				{
					result.code = int.Parse(errorData["code"].ToString());
				}
				if (errorData.ContainsKey("error_subcode"))
				{
					result.error_subcode = int.Parse(errorData["error_subcode"].ToString());
				}
				if (errorData.ContainsKey("message"))
				{
					result.message = (string)errorData["message"];
				}
				if (errorData.ContainsKey("error_message"))
				{
					result.message = (string)errorData["error_message"];
				}
				if (errorData.ContainsKey("type"))
				{
					result.type = (string)errorData["type"];
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Values are pixel sizes, and DownloadUserPicture uses one value as both width and height, so
	/// MEDIUM asks for 64x64.
	/// </summary>
	public enum PictureSize
	{
		VERY_SMALL = 16,
		SMALL = 32,
		MEDIUM = 64,
		BIG = 128,
		EXTRA_BIG = 256
	}

	/// <summary>
	/// DownloadUserPicture writes these names into the URL through the enum's ToString, so their
	/// lowercase spelling is the text that gets sent.
	/// </summary>
	public enum PictureType
	{
		square,
		small,
		normal,
		large
	}

	/// <summary>
	/// Receives the downloaded texture, or null when the Graph call or the download fails.
	/// </summary>
	private delegate void LoadPictureCallback(Texture texture);

	private const string userFriendsPermission = "user_friends";

	public string fbName;

	public string fbGender;

	public string userPictureUrl;

	public Texture2D userPicture;

	/// <summary>
	/// Seconds that FacebookPostLoggingCoroutine waits for the login callback before it logs out;
	/// this applies only outside the editor and only when a timeout is requested.
	/// </summary>
	private float loginTimeout = 2f;

	private Dictionary<string, string> profile;

	private bool simpleFacebookLoginDone;

	private Action currentSyncStop;

	private AsyncResult<string> currentAsyncResult;

	/// <summary>
	/// Polls each frame until the login callback fires. With a timeout, Time.deltaTime is summed,
	/// and past loginTimeout FB.Logout is called and the coroutine ends without calling cb. After a
	/// successful login it waits for the name and picture, copies fbName into the user profile and
	/// logs a summary. cb runs whether or not the user ended up logged in.
	/// </summary>
	public IEnumerator FacebookPostLoggingCoroutine(Action cb = null, bool usingTimeout = false)
	{
		float currentLoginTime = 0f;
		// In the editor the timeout is ignored, so the loop waits until the login callback
		// arrives.
		usingTimeout = (!Application.isEditor && usingTimeout);
		while (!this.simpleFacebookLoginDone)
		{
			if (usingTimeout)
			{
				currentLoginTime += Time.deltaTime;
				if (currentLoginTime > this.loginTimeout)
				{
					Log.Warning("Timeout for FB login has passed! Cancelling the event.", new object[0]);
					FB.Logout();
					yield break;
				}
			}
			yield return null;
		}
		if (FB.IsLoggedIn)
		{
			yield return base.StartCoroutine(this.GetUserNameAndPictureUrlCoroutine());
			Singleton<UserProfileManager>.instance.userProfile.basicUserData.name = this.fbName;
			string output = "User id: " + FB.UserId + " \n";
			output = output + "User name: " + this.fbName + " \n";
			output = output + "User fbPictureUrl: " + this.userPictureUrl + " \n";
			Log.Warning(output, new object[0]);
		}
		if (cb != null)
		{
			cb();
		}
		yield break;
	}

	/// <summary>
	/// Toggles the session. When logged out, it asks for public_profile and user_friends, and the
	/// callback marks the login done whether or not the user accepted. When already logged in, it
	/// logs out and marks done at once, so the waiting coroutine then sees FB.IsLoggedIn as false.
	/// </summary>
	public void FacebookLogin()
	{
		this.simpleFacebookLoginDone = false;
		if (!FB.IsLoggedIn)
		{
			FB.Login("public_profile,user_friends", delegate(FBResult simpleFbLoginResult)
			{
				this.simpleFacebookLoginDone = true;
				if (FB.IsLoggedIn)
				{
					Log.Debug("FB User Connected: " + FB.UserId, new object[0]);
				}
				else
				{
					Log.Debug("FB User cancelled connection", new object[0]);
				}
			});
		}
		else
		{
			FB.Logout();
			this.simpleFacebookLoginDone = true;
		}
	}

	/// <summary>
	/// Starts the profile request and the picture request together and finishes only after both
	/// callbacks have set their flags.
	/// </summary>
	public IEnumerator GetUserNameAndPictureUrlCoroutine()
	{
		bool gotName = false;
		bool gotPic = false;
		// Friends are requested too, but DeserializeJSONProfile keeps only first_name, last_name
		// and gender.
		FB.API("/me?fields=id,first_name,last_name,gender,friends.limit(100).fields(first_name,last_name,id)", HttpMethod.GET, delegate(FBResult result)
		{
			this.profile = FacebookManager.DeserializeJSONProfile(result.Text);
			string first_name = string.Empty;
			string last_name = string.Empty;
			string gender = string.Empty;
			// TryGetValue leaves the out value null for a missing key, and concatenation treats
			// null as empty, so a first name "Ann" with no last name gives "Ann ".
			this.profile.TryGetValue("first_name", out first_name);
			this.profile.TryGetValue("last_name", out last_name);
			this.profile.TryGetValue("gender", out gender);
			this.fbName = first_name + " " + last_name;
			this.fbGender = gender;
			gotName = true;
		}, null);
		// Builds "/me/picture?g&width=130&height=130&redirect=false"; LoadPictureAPI later
		// replaces userPictureUrl with the image address read from the response.
		this.userPictureUrl = this.GetPictureURL("me", 130, 130, null);
		this.LoadPictureAPI(this.userPictureUrl, delegate(Texture _userPicture)
		{
			this.userPicture = (_userPicture as Texture2D);
			gotPic = true;
		});
		while (!gotName || !gotPic)
		{
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Works in two steps: the Graph call, sent with redirect=false, returns JSON whose data.url is
	/// the image address, which LoadPictureEnumerator then downloads. That address is also stored
	/// in userPictureUrl.
	/// </summary>
	private void LoadPictureAPI(string url, FacebookManager.LoadPictureCallback callback)
	{
		FB.API(url, HttpMethod.GET, delegate(FBResult result)
		{
			if (result.Error != null)
			{
				Log.Error(result.Error, new object[0]);
				callback(null);
				return;
			}
			string textureURLFromResult = FacebookManager.DeserializePictureURLString(result.Text);
			this.userPictureUrl = textureURLFromResult;
			base.StartCoroutine(this.LoadPictureEnumerator(textureURLFromResult, callback));
		}, null);
	}

	/// <summary>
	/// Yields until the WWW request finishes and passes on its texture only when error is empty.
	/// </summary>
	private IEnumerator LoadPictureEnumerator(string url, FacebookManager.LoadPictureCallback callback)
	{
		WWW www = new WWW(url);
		yield return www;
		callback(string.IsNullOrEmpty(www.error) ? www.texture : null);
		yield break;
	}

	/// <summary>
	/// Each argument given adds a name=value pair, and "&amp;redirect=false" is always appended, so
	/// query is never empty and "?g" is always added; ("123", 50) gives
	/// "/123/picture?g&amp;width=50&amp;redirect=false".
	/// </summary>
	public string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
	{
		string url = string.Format("/{0}/picture", facebookID);
		string query = (width != null) ? ("&width=" + width) : string.Empty;
		query += ((height != null) ? ("&height=" + height) : string.Empty);
		query += ((type != null) ? ("&type=" + type) : string.Empty);
		query += "&redirect=false";
		if (query != string.Empty)
		{
			url = url + "?g" + query;
		}
		return url;
	}

	/// <summary>
	/// Copies only first_name, last_name and gender, each cast to string; a key missing from the
	/// response is also missing from the result.
	/// </summary>
	public static Dictionary<string, string> DeserializeJSONProfile(string response)
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		Dictionary<string, object> profile = Json.Deserialize(response) as Dictionary<string, object>;
		object first_name;
		if (profile.TryGetValue("first_name", out first_name))
		{
			result["first_name"] = (string)first_name;
		}
		object last_name;
		if (profile.TryGetValue("last_name", out last_name))
		{
			result["last_name"] = (string)last_name;
		}
		object gender;
		if (profile.TryGetValue("gender", out gender))
		{
			result["gender"] = (string)gender;
		}
		return result;
	}

	public static string DeserializePictureURLString(string response)
	{
		return FacebookManager.DeserializePictureURLObject(Json.Deserialize(response));
	}

	/// <summary>
	/// Expects the shape {"data":{"url":...}} and returns null when data has no url.
	/// </summary>
	public static string DeserializePictureURLObject(object pictureObj)
	{
		Dictionary<string, object> data = (Dictionary<string, object>)((Dictionary<string, object>)pictureObj)["data"];
		object url = null;
		if (data.TryGetValue("url", out url))
		{
			return (string)url;
		}
		return null;
	}

	/// <summary>
	/// Returns the text between the first beginFilter and the next endFilter after it. For ("x: 5,
	/// y", "x: ", ",", false) the start moves to 3, the comma lies 1 further on, and the result is
	/// "5"; with fromFirstCharacter true the result is "x: 5". Empty base text, a missing
	/// beginFilter or a missing endFilter give an empty string, and an empty beginFilter starts at
	/// 0.
	/// </summary>
	public static string GetStringBetweenTexts(string baseTxt, string beginFilter, string endFilter, bool fromFirstCharacter = true)
	{
		if (string.IsNullOrEmpty(baseTxt))
		{
			return string.Empty;
		}
		int beginIndex = (!string.IsNullOrEmpty(beginFilter)) ? baseTxt.IndexOf(beginFilter) : 0;
		if (beginIndex == -1)
		{
			return string.Empty;
		}
		if (!string.IsNullOrEmpty(beginFilter) && !fromFirstCharacter)
		{
			beginIndex += beginFilter.Length;
		}
		int endIndex = baseTxt.Substring(beginIndex).IndexOf(endFilter);
		if (endIndex == -1)
		{
			return string.Empty;
		}
		// endIndex was found in the substring, so it is shifted back into baseTxt coordinates before
		// the final Substring.
		endIndex += beginIndex;
		return baseTxt.Substring(beginIndex, endIndex - beginIndex);
	}

	/// <summary>
	/// Callback form of the overload below: the Action receives the AsyncResult's error flag, so
	/// true means failure.
	/// </summary>
	public void SyncSocialAccount(bool showMoreInfoPopUp, Action<bool> callback)
	{
		base.StartCoroutine(this.SyncSocialAccountCoroutine(showMoreInfoPopUp, callback));
	}

	private IEnumerator SyncSocialAccountCoroutine(bool showMoreInfoPopUp, Action<bool> callback)
	{
		AsyncResult<string> asyncResult = this.SyncSocialAccount(showMoreInfoPopUp);
		yield return base.StartCoroutine(asyncResult.WaitForCompletition());
		if (callback != null)
		{
			callback(asyncResult.error);
		}
		yield break;
	}

	/// <summary>
	/// If the previous sync is still unfinished, currentSyncStop is called and cleared first.
	/// currentAsyncResult is replaced on every call and returned to the caller.
	/// </summary>
	public AsyncResult<string> SyncSocialAccount(bool showMoreInfoPopUp)
	{
		if (this.currentSyncStop != null && this.currentAsyncResult != null && !this.currentAsyncResult.isDone)
		{
			this.currentSyncStop();
			this.currentSyncStop = null;
		}
		this.currentAsyncResult = new AsyncResult<string>();
		base.StartCoroutine(this.SyncSocialAccountCoroutine(showMoreInfoPopUp));
		return this.currentAsyncResult;
	}

	private IEnumerator SyncSocialAccountCoroutine(bool showMoreInfoPopUp)
	{
		yield break;
	}

	/// <summary>
	/// Replaces the profile's whole socialData with a new object holding the current Facebook id
	/// and token, so its other fields come from a fresh SocialData. The result is marked done at
	/// once, with error unset.
	/// </summary>
	private void SaveFacebookAccountInfo(Action<AsyncResult<string>> cb)
	{
		SocialData socialData = new SocialData();
		AsyncResult<string> asyncResult = new AsyncResult<string>();
		socialData.facebookId = FB.UserId;
		socialData.facebookAccessToken = FB.AccessToken;
		Singleton<UserProfileManager>.instance.userProfile.socialData = socialData;
		asyncResult.isDone = true;
		cb(asyncResult);
	}

	private void SyncSocialAccountWithMobage(Action<AsyncResult<string>> cb)
	{
	}

	/// <summary>
	/// Returns at once. The SDK callback later sets error when FBResult.Error is not empty, stores
	/// the raw result, and sets isDone last so pollers only see a complete result.
	/// </summary>
	public AsyncResult<FBResult> Feed(FacebookManager.FacebookFeedMsg feedMsg)
	{
		AsyncResult<FBResult> asyncResult = new AsyncResult<FBResult>();
		FB.Feed(feedMsg.fbId, feedMsg.link, feedMsg.linkName, string.Empty, feedMsg.linkDescription, feedMsg.pictureURL, string.Empty, string.Empty, string.Empty, string.Empty, null, delegate(FBResult fbResult)
		{
			if (!string.IsNullOrEmpty(fbResult.Error))
			{
				asyncResult.error = true;
			}
			asyncResult.value = fbResult;
			asyncResult.isDone = true;
		});
		return asyncResult;
	}

	/// <summary>
	/// A response whose text contains "error" anywhere also counts as failure. The text is always
	/// parsed into an AppRequestResult, and on failure internalErrorData is set to FBResult.Error,
	/// replacing any string parsed from the text. With destinationIds the request goes to those
	/// ids; otherwise the other overload is called with its three extra arguments null.
	/// </summary>
	public AsyncResult<FacebookManager.AppRequestResult> SendCustomAppRequest(FacebookManager.FacebookAppRequestMsg appRequestMsg)
	{
		AsyncResult<FacebookManager.AppRequestResult> asyncResult = new AsyncResult<FacebookManager.AppRequestResult>();
		FacebookDelegate facebookDelegate = delegate(FBResult fbResult)
		{
			if (!string.IsNullOrEmpty(fbResult.Error))
			{
				asyncResult.error = true;
				Log.Warning("Facebook request returned error status: {0}", new object[]
				{
					fbResult.Error
				});
			}
			else if (fbResult.Text.Contains("error"))
			{
				asyncResult.error = true;
			}
			asyncResult.value = new FacebookManager.AppRequestResult(fbResult.Text);
			if (asyncResult.error)
			{
				asyncResult.value.facebookGraphError.internalErrorData = fbResult.Error;
			}
			asyncResult.isDone = true;
		};
		if (appRequestMsg.destinationIds != null && appRequestMsg.destinationIds.Length > 0)
		{
			FB.AppRequest(appRequestMsg.msg, appRequestMsg.actionType, appRequestMsg.objectId, appRequestMsg.destinationIds, appRequestMsg.customData, appRequestMsg.friendSelectorTitle, facebookDelegate);
		}
		else
		{
			FB.AppRequest(appRequestMsg.msg, appRequestMsg.actionType, appRequestMsg.objectId, null, null, null, appRequestMsg.customData, appRequestMsg.friendSelectorTitle, facebookDelegate);
		}
		return asyncResult;
	}

	/// <summary>
	/// Same result handling as SendCustomAppRequest, but a single AppRequest overload is called
	/// whether or not destinationIds is set, and actionType and objectId are not sent.
	/// </summary>
	public AsyncResult<FacebookManager.AppRequestResult> SendSimpleAppRequest(FacebookManager.FacebookAppRequestMsg appRequestMsg)
	{
		AsyncResult<FacebookManager.AppRequestResult> asyncResult = new AsyncResult<FacebookManager.AppRequestResult>();
		FacebookDelegate facebookDelegate = delegate(FBResult fbResult)
		{
			if (!string.IsNullOrEmpty(fbResult.Error))
			{
				asyncResult.error = true;
				Log.Warning("Facebook request returned error status: {0}", new object[]
				{
					fbResult.Error
				});
			}
			else if (fbResult.Text.Contains("error"))
			{
				asyncResult.error = true;
			}
			asyncResult.value = new FacebookManager.AppRequestResult(fbResult.Text);
			if (asyncResult.error)
			{
				asyncResult.value.facebookGraphError.internalErrorData = fbResult.Error;
			}
			asyncResult.isDone = true;
		};
		FB.AppRequest(appRequestMsg.msg, appRequestMsg.destinationIds, null, null, null, appRequestMsg.customData, appRequestMsg.friendSelectorTitle, facebookDelegate);
		return asyncResult;
	}

	/// <summary>
	/// Reports false early when the profile is not linked to Facebook or when fields is null or
	/// empty. Fields are joined with a trailing comma, so ["name","x.y"] gives "name,x.y,", and the
	/// stored token is added to the query. On success every requested field maps to its value
	/// through GetJsonString, with an empty string for a missing field.
	/// </summary>
	public void GetAdditionalData(List<string> fields, Action<bool, Dictionary<string, string>> callback)
	{
		if (!Singleton<UserProfileManager>.instance.userProfile.IsLoggedWithFacebook)
		{
			callback(false, null);
			return;
		}
		if (fields == null || fields.Count == 0)
		{
			callback(false, null);
			return;
		}
		string cvsFields = string.Empty;
		fields.ForEach(delegate(string f)
		{
			cvsFields += string.Format("{0},", f);
		});
		string url = string.Format("me?fields={0}&access_token={1}", cvsFields, Singleton<UserProfileManager>.instance.userProfile.socialData.facebookAccessToken);
		FB.API(url, HttpMethod.GET, delegate(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Log.Warning("Unable to fetch data: {0}", new object[]
				{
					result.Error
				});
				callback(false, null);
				return;
			}
			JsonData jsonData = JsonMapper.ToObject(result.Text);
			if (!jsonData.IsObject)
			{
				Log.Warning("Invalid data returned ... {0}", new object[]
				{
					jsonData.ToJson()
				});
				callback(false, null);
				return;
			}
			Dictionary<string, string> toReturn = new Dictionary<string, string>();
			fields.ForEach(delegate(string f)
			{
				toReturn[f] = this.GetJsonString(f, jsonData);
			});
			callback(true, toReturn);
		}, null);
	}

	/// <summary>
	/// Resolves a dotted path one level per call: "a.b.c" reads jsonData["a"] and then recurses
	/// with "b.c". Values come back through ToString, so numbers are returned as their text.
	/// </summary>
	private string GetJsonString(string key, JsonData jsonData)
	{
		int dotIndex = key.IndexOf(".");
		if (dotIndex == -1)
		{
			if (jsonData.ContainsKey(key) && jsonData[key] != null)
			{
				return jsonData[key].ToString();
			}
			Log.Warning("key not found: {0}", new object[]
			{
				key
			});
			return string.Empty;
		}
		else
		{
			string firstKey = key.Split(new char[]
			{
				'.'
			})[0];
			string restOfKey = key.Replace(firstKey + ".", string.Empty);
			if (!jsonData.ContainsKey(firstKey))
			{
				// A missing outer key is reported like a missing last one.
				return this.GetJsonString(firstKey, jsonData);
			}
			jsonData = jsonData[firstKey];
			return this.GetJsonString(restOfKey, jsonData);
		}
	}

	/// <summary>
	/// Reads me/permissions with the stored token, taking the list from "data" when that member is
	/// present. The first entry whose permission is user_friends decides, through status equal to
	/// "granted". If that leaves false, a first element with user_friends equal to 1 also counts.
	/// An error or a list that is not an array gives false.
	/// </summary>
	public void CheckForPermissions(Action<bool> callback)
	{
		if (!Singleton<UserProfileManager>.instance.userProfile.IsLoggedWithFacebook)
		{
			callback(false);
			return;
		}
		FB.API("me/permissions?access_token=" + Singleton<UserProfileManager>.instance.userProfile.socialData.facebookAccessToken, HttpMethod.GET, delegate(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Log.Warning("Permission denied?: {0}", new object[]
				{
					result.Error
				});
				callback(false);
				return;
			}
			JsonData jsonData = JsonMapper.ToObject(result.Text);
			if (jsonData["data"] != null)
			{
				jsonData = jsonData["data"];
			}
			if (jsonData.IsArray)
			{
				bool hasFriendsAccess = false;
				for (int i = 0; i < jsonData.Count; i++)
				{
					if (jsonData[i].ContainsKey("permission") && (string)jsonData[i]["permission"] == "user_friends")
					{
						hasFriendsAccess = ((string)jsonData[i]["status"] == "granted");
						break;
					}
				}
				if (!hasFriendsAccess && jsonData.Count > 0)
				{
					hasFriendsAccess = (jsonData[0].ContainsKey("user_friends") && (int)jsonData[0]["user_friends"] == 1);
				}
				callback(hasFriendsAccess);
			}
			else
			{
				callback(false);
			}
		}, null);
	}

	/// <summary>
	/// Returns the stored token at once when friends access is already recorded. Otherwise it asks
	/// login for user_friends and checks permissions again. If access is granted, it stores the
	/// access_token from the login response and the friends flag in socialData, then passes the
	/// token on. Any failure passes an empty string.
	/// </summary>
	public void GetPermission(Action<string> callback)
	{
		UserProfile userProfile = Singleton<UserProfileManager>.instance.userProfile;
		if (userProfile.HasFacebookFriendsAccess)
		{
			callback(userProfile.socialData.facebookAccessToken);
			return;
		}
		FB.Login("user_friends", delegate(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Log.Warning("============>>>>>> Unable to get permission access!!!", new object[0]);
				callback(string.Empty);
				return;
			}
			this.CheckForPermissions(delegate(bool hasPermissionEnabled)
			{
				if (hasPermissionEnabled)
				{
					JsonData jsonData = JsonMapper.ToObject(result.Text);
					string accessToken = (string)jsonData["access_token"];
					Singleton<UserProfileManager>.instance.userProfile.socialData.facebookAccessToken = accessToken;
					Singleton<UserProfileManager>.instance.userProfile.socialData.hasFacebookFriendsAccess = true;
					callback(accessToken);
				}
				else
				{
					callback(string.Empty);
				}
			});
		});
	}

	/// <summary>
	/// Builds the same style of URL as GetPictureURL but without redirect=false, and reads the
	/// image from FBResult.Texture. BIG with normal gives
	/// "/id/picture?g&amp;width=128&amp;height=128&amp;type=normal". isDone is set after the
	/// callback, so result is complete when the coroutine ends.
	/// </summary>
	public IEnumerator DownloadUserPicture(string facebookId, FacebookManager.PictureSize size, FacebookManager.PictureType type, AsyncResult<Texture> result)
	{
		int width = (int)size;
		int height = (int)size;
		string url = string.Format("/{0}/picture", facebookId);
		string query = "&width=" + width;
		query = query + "&height=" + height;
		query = query + "&type=" + type;
		if (query != string.Empty)
		{
			url = url + "?g" + query;
		}
		bool requestDone = false;
		FB.API(url, HttpMethod.GET, delegate(FBResult fbresult)
		{
			if (fbresult.Error != null)
			{
				Log.Warning("Error while fetching facebook picture for user with facebookId: {0}\n{1}", new object[]
				{
					facebookId,
					fbresult.Error
				});
				result.error = true;
			}
			else
			{
				result.value = fbresult.Texture;
			}
			requestDone = true;
		}, null);
		while (!requestDone)
		{
			yield return null;
		}
		result.isDone = true;
		yield break;
	}

	/// <summary>
	/// Sends a simple app request with a localized title and message and no recipients, then waits
	/// for it to finish.
	/// </summary>
	public void OnFBInvite()
	{
		base.StartCoroutine(this.OnFBInviteCoroutine());
	}

	private IEnumerator OnFBInviteCoroutine()
	{
		FacebookManager.FacebookAppRequestMsg appRequest = default(FacebookManager.FacebookAppRequestMsg);
		appRequest.friendSelectorTitle = Singleton<AppLocalization>.instance.Get("UI_Friend_Invite_Request_Title");
		appRequest.msg = Singleton<AppLocalization>.instance.Get("UI_Friend_Invite_Request_Msg");
		AsyncResult<FacebookManager.AppRequestResult> asyncResult = Singleton<FacebookManager>.instance.SendSimpleAppRequest(appRequest);
		yield return base.StartCoroutine(asyncResult.WaitForCompletition());
		if (asyncResult.error)
		{
			yield break;
		}
		yield break;
	}
}
