// Wire form between the client (SessionManager through NetworkQueue) and the game server; the
// game-server stand-in (stubs/LocalServer) is written to it.
//
// Request: HTTP POST (the method SessionManager names) to AppConfig.serverUrl + endpoint, e.g.
// "/session/login". Body: the request message in Thrift binary (ThriftUtility.SerializeBinary).
// Headers (names compare without case):
//   Content-Type: application/x-thrift
//   Client-Version: AppConfig.clientVersion    Client-OS: AppConfig.clientOS    App-Id: AppConfig.appId
//   Lcd-User-Id, Lcd-Access-Token: the platform sign-in (LCDController), once it has a token
//   Request-Id: "<Session-Id>-<n>", or "0-<n>" with no session; n counts up from 1 in each run of
//               the game, and every send (a retry too) gets a new one
//   Session-Id: the session of the last answer that carried one; not sent before the first login
//               answer nor while SessionManager is in its Tutorial state
//
// Response (HTTP 200 for every answer the server gives, errors included):
//   Success: "true"  -> the body is the response message in Thrift binary.
//   Success: "false" -> the body is an Error struct (src/Error.cs: code, message, extraData) in
//                       Thrift binary, e.g. SessionExpired for an unknown Session-Id,
//                       DataModelUpdateRequired, OutOfSync, API.
//   No Success header: a 2xx answer counts as "true"; a failed request or a non-2xx status (the
//   engine's WWW.error) is Error Communication with that error text. A body that does not read
//   as the expected struct is Error Deserialize.
//   Session headers, all together on every answer once the player has a session (the login
//   answer first):
//     Session-Id                  the session's id (any text without spaces)
//     Session-DataModel-Version   the server's data model version (infoDM.version), decimal
//     Session-DataModel-Hash      lowercase hex SHA-1 of the server's data model file bytes, the
//                                 same bytes the Session-DataModel-Url download answers with
//                                 (DataModelFile hashes its copy the same way; a difference in
//                                 hash or version makes the client download the model)
//     Session-DataModel-Url       absolute URL that answers a GET with the data model file
//                                 (Thrift JSON, the form ServerDataModel.Write writes)
//   Server-Ts (optional, any answer): the server's time in ms since the Unix epoch; the client's
//   TimeUtility.ServerTs then follows it. A stand-in that sends it takes it from the same engine
//   clock (TimeUtility.DeviceTs), so runs repeat.
using System;
using System.Globalization;

using UnityEngine;
using Thrift.Protocol;

/// <summary>
/// The client's side of the game server's wire form (above): the headers put on each request and
/// the reading of each answer into an error, a response message and a session.
/// </summary>
public static class GameServer
{
	/// <summary>
	/// What the server told about the player's session: its id and the data model it expects.
	/// </summary>
	public class Session
	{
		public string sessionId;
		public int dataModelVersion;
		public string dataModelHash;
		public string dataModelUrl;

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Session {0} (data model {1} {2} at {3})", sessionId, dataModelVersion, dataModelHash, dataModelUrl);
		}
	}

	public const string SuccessHeader = "Success";
	public const string SessionIdHeader = "Session-Id";
	public const string SessionDataModelVersionHeader = "Session-DataModel-Version";
	public const string SessionDataModelHashHeader = "Session-DataModel-Hash";
	public const string SessionDataModelUrlHeader = "Session-DataModel-Url";
	public const string ServerTsHeader = "Server-Ts";
	public const string RequestIdHeader = "Request-Id";

	private static long requestCounter;

	public static void AddCommonHeadersToRequest(NetworkQueue.Request request)
	{
		request.headers["Content-Type"] = "application/x-thrift";
		request.headers["Client-Version"] = AppConfig.clientVersion ?? string.Empty;
		request.headers["Client-OS"] = AppConfig.clientOS ?? string.Empty;
		request.headers["App-Id"] = AppConfig.appId ?? string.Empty;

		LCDController lcd = Singleton<LCDController>.instance;
		if (lcd != null && !string.IsNullOrEmpty(lcd.AccessToken))
		{
			request.headers["Lcd-Access-Token"] = lcd.AccessToken;
			request.headers["Lcd-User-Id"] = Convert.ToString((object)lcd.UserId, CultureInfo.InvariantCulture) ?? string.Empty;
		}
	}

	public static void AddUniqueRequestId(Session session, NetworkQueue.Request request)
	{
		requestCounter++;
		string prefix = session != null && !string.IsNullOrEmpty(session.sessionId) ? session.sessionId : "0";
		request.headers[RequestIdHeader] = prefix + "-" + requestCounter.ToString(CultureInfo.InvariantCulture);
	}

	public static void AddSessionToRequest(Session session, NetworkQueue.Request request)
	{
		if (session == null || string.IsNullOrEmpty(session.sessionId))
		{
			request.headers.Remove(SessionIdHeader);
			return;
		}
		request.headers[SessionIdHeader] = session.sessionId;
	}

	/// <summary>
	/// Makes target hold the values of source; a null target gets a new copy, so the caller's
	/// session never shares an object with a parsed answer.
	/// </summary>
	public static void CopySession(ref Session target, Session source)
	{
		if (source == null)
		{
			return;
		}
		if (target == null)
		{
			target = new Session();
		}
		target.sessionId = source.sessionId;
		target.dataModelVersion = source.dataModelVersion;
		target.dataModelHash = source.dataModelHash;
		target.dataModelUrl = source.dataModelUrl;
	}

	/// <summary>
	/// Reads an answer and calls cb once with (error, null, session) or (null, message, session).
	/// The session is null when the answer carries none. A Server-Ts header sets the server clock.
	/// </summary>
	public static void ParseNetworkResponse<T>(NetworkQueue.Response response, Action<Error, T, Session> cb) where T : TBase, new()
	{
		Session session = ReadSession(response);
		ReadServerTs(response);

		Error error = null;
		T message = default(T);

		string success = Header(response, SuccessHeader);
		if (success != null && !IsTrue(success))
		{
			error = ReadError(response);
		}
		else if (success == null && !string.IsNullOrEmpty(response.error))
		{
			error = Error.Communication(response.error);
		}
		else
		{
			try
			{
				message = ReadBody<T>(response);
			}
			catch (Exception e)
			{
				error = Error.Deserialize(typeof(T).Name + ": " + e.Message);
				message = default(T);
			}
		}

		// The profile parts that an answer carries update the client's profile before its handler runs.
		IUserProfileResponse withProfile = message as IUserProfileResponse;
		if (error == null && withProfile != null && withProfile.userProfile != null)
		{
			Singleton<UserProfileManager>.instance.UpdateUserProfile(withProfile.userProfile);
		}

		cb(error, message, session);
	}

	private static Error ReadError(NetworkQueue.Response response)
	{
		try
		{
			Error error = ReadBody<Error>(response);
			return error ?? new Error(ErrorCode.UnknownError, string.Empty);
		}
		catch (Exception e)
		{
			return Error.Deserialize("Error: " + e.Message);
		}
	}

	/// <summary>The body read as a T; throws when it is empty or does not read.</summary>
	private static T ReadBody<T>(NetworkQueue.Response response) where T : TBase, new()
	{
		if (response.bodyBytes == null || response.bodyBytes.Length == 0)
		{
			throw new Exception("empty body");
		}
		return ThriftUtility.DeserializeBinary<T>(response.bodyBytes);
	}

	private static Session ReadSession(NetworkQueue.Response response)
	{
		string id = Header(response, SessionIdHeader);
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}

		var session = new Session();
		session.sessionId = id;
		int version;
		if (int.TryParse(Header(response, SessionDataModelVersionHeader), NumberStyles.Integer, CultureInfo.InvariantCulture, out version))
		{
			session.dataModelVersion = version;
		}
		session.dataModelHash = Header(response, SessionDataModelHashHeader);
		session.dataModelUrl = Header(response, SessionDataModelUrlHeader);
		return session;
	}

	private static void ReadServerTs(NetworkQueue.Response response)
	{
		long serverTs;
		if (long.TryParse(Header(response, ServerTsHeader), NumberStyles.Integer, CultureInfo.InvariantCulture, out serverTs))
		{
			TimeUtility.SetServerTs(serverTs);
		}
	}

	private static string Header(NetworkQueue.Response response, string name)
	{
		if (response == null || response.headers == null)
		{
			return null;
		}
		// The response's headers compare names without case.
		string value;
		return response.headers.TryGetValue(name, out value) ? value : null;
	}

	private static bool IsTrue(string value)
	{
		return string.Equals(value.Trim(), "true", StringComparison.OrdinalIgnoreCase) || value.Trim() == "1";
	}
}
