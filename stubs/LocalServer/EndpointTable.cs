// Stands in for the game server: its endpoints by path ("/pve/begin"...), each reading its
// request message from the Thrift binary body and answering a response message.
using System;
using System.Collections.Generic;
using Thrift.Protocol;

public class EndpointTable
{
    public class Endpoint
    {
        /// <summary>Answers without a session or a player (login, user exists).</summary>
        public bool open;
        public Func<RequestContext, byte[], TBase> handle;
    }

    private readonly Dictionary<string, Endpoint> byPath = new Dictionary<string, Endpoint>(StringComparer.Ordinal);

    public void Add<TRequest>(string path, Func<RequestContext, TRequest, TBase> handler, bool open = false) where TRequest : TBase, new()
    {
        byPath[path] = new Endpoint
        {
            open = open,
            handle = delegate (RequestContext context, byte[] body)
            {
                TRequest request;
                try
                {
                    request = ThriftUtility.DeserializeBinary<TRequest>(body ?? new byte[0]);
                }
                catch (Exception e)
                {
                    throw ServerError.Api(typeof(TRequest).Name + " does not read: " + e.Message);
                }
                return handler(context, request);
            },
        };
    }

    public Endpoint Find(string path)
    {
        Endpoint endpoint;
        return path != null && byPath.TryGetValue(path, out endpoint) ? endpoint : null;
    }
}
