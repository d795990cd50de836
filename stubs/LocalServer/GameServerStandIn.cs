// Stands in for the game server: an HTTP server on 127.0.0.1 and a free port that answers every
// endpoint SessionManager calls, in the wire form of src/GameServer.cs (Thrift binary bodies, the
// Success header, an Error struct for a refused request, the Session-* headers on every answer
// once the player has a session), from one player profile kept in memory and the game data. It
// also serves the data-model file at <Url>/datamodel.json (GET).
// It answers one request at a time on its own thread. Its clock is the engine clock
// (TimeUtility.DeviceTs) and it sends no Server-Ts header, so runs repeat.
// For tests and the start: Unreachable refuses connections (the listener is closed, and opened
// again on the same port when set back to false); FailNext answers the next game request with an
// Error of that code; SendReward puts a reward in the player's mailbox.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Thrift.Protocol;

public class GameServerStandIn
{
    public const string DataModelPath = "/datamodel.json";
    /// <summary>Extra data of a Maintenance error: the text the client shows.</summary>
    public const string MaintenanceMessage = "The game is under maintenance. Please come back soon.";

    private readonly object gate = new object();
    private readonly ServerGameData data;
    private readonly ServerPlayer player;
    private readonly EndpointTable endpoints = new EndpointTable();
    private readonly int port;
    private HttpListener listener;
    private Thread thread;
    private bool unreachable;
    private bool stopped;
    private ErrorCode? failNext;
    private string sessionId;
    private int sessionCount;

    /// <summary>The server's address, e.g. http://127.0.0.1:40123 (no trailing slash).</summary>
    public string Url { get; private set; }

    private GameServerStandIn(string dataModelPath)
    {
        data = new ServerGameData(dataModelPath);
        player = new ServerPlayer(data, Log);
        SessionEndpoints.Register(endpoints, this);
        UserEndpoints.Register(endpoints);
        PveEndpoints.Register(endpoints);
        PvpEndpoints.Register(endpoints);
        StoreEndpoints.Register(endpoints);
        CardEndpoints.Register(endpoints);
        TowerEndpoints.Register(endpoints);
        RankingEndpoints.Register(endpoints);
        DebugEndpoints.Register(endpoints);
        port = FreePort();
        Url = "http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Reads the data model (the shipped Thrift JSON file) and starts listening.</summary>
    public static GameServerStandIn Start(string dataModelPath)
    {
        var server = new GameServerStandIn(dataModelPath);
        server.Listen();
        server.Log("listening on 127.0.0.1 (data model version " + server.data.version + ", " + server.data.hash + ")");
        return server;
    }

    /// <summary>Stops listening for good.</summary>
    public void Stop()
    {
        lock (gate)
        {
            stopped = true;
        }
        Close();
    }

    /// <summary>While true, connections are refused: the port is closed.</summary>
    public bool Unreachable
    {
        get { return unreachable; }
        set
        {
            if (value == unreachable || stopped)
            {
                unreachable = value;
                return;
            }
            unreachable = value;
            if (value)
            {
                Close();
                Log("down: connections refused");
            }
            else
            {
                Listen();
                Log("up again");
            }
        }
    }

    /// <summary>The next game request (any POST) is answered with an Error of that code.</summary>
    public void FailNext(ErrorCode code)
    {
        lock (gate)
        {
            failNext = code;
        }
        Log("the next request fails with " + code);
    }

    /// <summary>
    /// Puts a reward in the player's mailbox (a reward notification of that loot and amount, as
    /// the arena's ranking rewards come), which the client sees with the next answer and collects
    /// through /notification/dismissNotification. The title, description and icon are left to the
    /// client, which reads them from the loot. False before the first login.
    /// </summary>
    public bool SendReward(string lootId, int amount)
    {
        lock (gate)
        {
            if (player.profile == null || data.Loot(lootId) == null)
            {
                return false;
            }
            player.MailReward(lootId, amount);
        }
        Log("mailbox reward: " + amount + " " + lootId);
        return true;
    }

    /// <summary>Starts a new session (a login): older session ids expire.</summary>
    internal string NewSession()
    {
        sessionCount++;
        sessionId = "s" + sessionCount.ToString(CultureInfo.InvariantCulture);
        return sessionId;
    }

    /// <summary>One line to standard output ("[server] ...").</summary>
    private void Log(string line)
    {
        Console.WriteLine("[server] " + line);
    }

    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int free = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return free;
    }

    private void Listen()
    {
        var l = new HttpListener();
        l.Prefixes.Add(Url + "/");
        l.Start();
        listener = l;
        thread = new Thread(() => Serve(l));
        thread.IsBackground = true;
        thread.Name = "GameServerStandIn";
        thread.Start();
    }

    private void Close()
    {
        HttpListener l = listener;
        Thread t = thread;
        listener = null;
        thread = null;
        if (l != null)
        {
            try
            {
                l.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }
        if (t != null && t != Thread.CurrentThread)
        {
            t.Join(5000);
        }
    }

    private void Serve(HttpListener l)
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = l.GetContext();
            }
            catch (Exception)
            {
                // The listener was closed (down or stopped).
                return;
            }
            try
            {
                Handle(context);
            }
            catch (Exception e)
            {
                Log("answer failed: " + e.Message);
                try
                {
                    context.Response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }
    }

    private void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        if (request.HttpMethod == "GET" && path == DataModelPath)
        {
            Log("GET " + path + " (" + data.bytes.Length + " bytes)");
            Write(context.Response, 200, "application/json", data.bytes, null);
            return;
        }
        if (request.HttpMethod != "POST")
        {
            Log(request.HttpMethod + " " + path + ": not found");
            Write(context.Response, 404, "text/plain", new byte[0], null);
            return;
        }

        byte[] body;
        using (var buffer = new MemoryStream())
        {
            request.InputStream.CopyTo(buffer);
            body = buffer.ToArray();
        }

        var headers = new Dictionary<string, string>();
        lock (gate)
        {
            bool success;
            byte[] answer = Answer(path, request.Headers["Session-Id"], request.Headers["Lcd-User-Id"], request.Headers["Client-OS"], body, out success);
            headers[GameServer.SuccessHeader] = success ? "true" : "false";
            if (sessionId != null)
            {
                headers[GameServer.SessionIdHeader] = sessionId;
                headers[GameServer.SessionDataModelVersionHeader] = data.version.ToString(CultureInfo.InvariantCulture);
                headers[GameServer.SessionDataModelHashHeader] = data.hash;
                headers[GameServer.SessionDataModelUrlHeader] = Url + DataModelPath;
            }
            Write(context.Response, 200, "application/x-thrift", answer, headers);
        }
    }

    /// <summary>One game request: the answer's body, and whether it is a success or an Error.</summary>
    private byte[] Answer(string path, string requestSession, string lcdUserId, string clientOS, byte[] body, out bool success)
    {
        EndpointTable.Endpoint endpoint = endpoints.Find(path);
        byte[] snapshot = player.Snapshot();
        player.BeginRequest(lcdUserId);
        try
        {
            if (failNext.HasValue)
            {
                ErrorCode code = failNext.Value;
                failNext = null;
                throw Failure(code, clientOS);
            }
            if (endpoint == null)
            {
                throw ServerError.Api("no endpoint " + path);
            }
            if (!endpoint.open && !string.IsNullOrEmpty(requestSession) && requestSession != sessionId)
            {
                throw new ServerError(ErrorCode.SessionExpired, "session " + requestSession + " expired");
            }
            if (!endpoint.open && player.profile == null)
            {
                throw new ServerError(ErrorCode.SessionExpired, "no player yet: log in first");
            }
            var context = new RequestContext(player, lcdUserId);
            player.Refresh();
            TBase message = endpoint.handle(context, body);
            byte[] answer = ThriftUtility.SerializeBinary(message);
            Log(path + ": ok" + (context.note != null ? " (" + context.note + ")" : string.Empty));
            success = true;
            return answer;
        }
        catch (Exception e)
        {
            ServerError refusal = e as ServerError;
            if (refusal == null)
            {
                refusal = new ServerError(ErrorCode.Exception, e.GetType().Name + ": " + e.Message);
                Log(path + ": " + e);
            }
            player.Restore(snapshot);
            player.UndoWallet();
            if (refusal.code == ErrorCode.SessionExpired)
            {
                sessionId = null;
            }
            Log(path + ": " + refusal.code + " " + refusal.Message);
            success = false;
            Error error = refusal.extraData != null
                ? new Error(refusal.code, refusal.Message ?? string.Empty, refusal.extraData)
                : new Error(refusal.code, refusal.Message ?? string.Empty);
            return ThriftUtility.SerializeBinary(error);
        }
    }

    /// <summary>The Error that FailNext asked for, with the extra data the client shows.</summary>
    private ServerError Failure(ErrorCode code, string clientOS)
    {
        switch (code)
        {
            case ErrorCode.Maintenance:
                return new ServerError(code, "maintenance", MaintenanceMessage);
            case ErrorCode.BinaryUpdateRequired:
                return new ServerError(code, "binary update required", StoreUrl(clientOS));
            case ErrorCode.DataModelUpdateRequired:
                return new ServerError(code, "data model update required", Url + DataModelPath);
            default:
                return new ServerError(code, code.ToString());
        }
    }

    /// <summary>The store page of the client's platform (GeneralConfigDM), for a binary update.</summary>
    private string StoreUrl(string clientOS)
    {
        GeneralConfigDM general = data.General;
        string os = (clientOS ?? string.Empty).ToLowerInvariant();
        if (os.Contains("ios") || os.Contains("apple"))
        {
            return general.iosStoreUrl ?? string.Empty;
        }
        if (os.Contains("amazon"))
        {
            return general.amazonStoreUrl ?? string.Empty;
        }
        return general.androidStoreUrl ?? string.Empty;
    }

    private static void Write(HttpListenerResponse response, int status, string contentType, byte[] body, Dictionary<string, string> headers)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        if (headers != null)
        {
            foreach (KeyValuePair<string, string> header in headers)
            {
                response.Headers[header.Key] = header.Value;
            }
        }
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.OutputStream.Close();
        response.Close();
    }
}
