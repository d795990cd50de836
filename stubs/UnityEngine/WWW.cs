// Stand-in for UnityEngine.WWW (Unity engine): a download. file:// reads the file at once. http:// to this
// machine (127.0.0.1, localhost, [::1]) sends the request (POST when there is a body, else GET, with the
// headers) when the WWW is made, and is done from the next frame on. Any other host fails with
// "cannot resolve host": no traffic leaves the machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Fetches a URL into bytes, response headers and an error text inside the constructor itself.
    /// A loopback request therefore blocks the caller until the reply arrives or the shared
    /// client's 60 s timeout passes. Unity's WWW downloads in the background instead. The frame
    /// count only decides when isDone, error, bytes and responseHeaders start to show the result.
    /// </summary>
    public sealed class WWW : YieldInstruction, IDisposable
    {
        private static HttpClient client;

        private readonly string requestUrl;
        private readonly int doneAtFrame;
        private bool disposed;
        private string errorText;
        private byte[] body = new byte[0];
        private Dictionary<string, string> headers = new Dictionary<string, string>();
        private Texture2D textureValue;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            requestUrl = url;
            doneAtFrame = Engine.FrameCount;
            Uri uri;
            if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                errorText = "malformed URL";
                return;
            }
            if (uri.IsFile)
            {
                ReadFile(uri);
                return;
            }
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                errorText = "unsupported protocol";
                return;
            }
            doneAtFrame = Engine.FrameCount + 1;
            if (!IsLoopback(uri))
            {
                errorText = "cannot resolve host";
                return;
            }
            Send(uri, postData, headers);
        }

        private void ReadFile(Uri uri)
        {
            try
            {
                body = File.ReadAllBytes(uri.LocalPath);
            }
            catch (Exception e)
            {
                errorText = "Couldn't open file " + uri.LocalPath + ": " + e.Message;
            }
        }

        private static bool IsLoopback(Uri uri)
        {
            if (uri.IsLoopback)
            {
                return true;
            }
            IPAddress address;
            return IPAddress.TryParse(uri.Host.Trim('[', ']'), out address) && IPAddress.IsLoopback(address);
        }

        private void Send(Uri uri, byte[] postData, Dictionary<string, string> requestHeaders)
        {
            if (client == null)
            {
                SocketsHttpHandler handler = new SocketsHttpHandler();
                handler.UseProxy = false;
                handler.UseCookies = false;
                handler.AllowAutoRedirect = true;
                client = new HttpClient(handler);
                client.Timeout = TimeSpan.FromSeconds(60);
            }
            HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
            }
            if (requestHeaders != null)
            {
                foreach (KeyValuePair<string, string> header in requestHeaders)
                {
                    if (request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        continue;
                    }
                    if (request.Content == null)
                    {
                        request.Content = new ByteArrayContent(new byte[0]);
                    }
                    request.Content.Headers.Remove(header.Key);
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            try
            {
                using (HttpResponseMessage response = client.Send(request))
                {
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        response.Content.ReadAsStream().CopyTo(buffer);
                        body = buffer.ToArray();
                    }
                    headers["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                    {
                        headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    }
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                    {
                        headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    }
                    if ((int)response.StatusCode >= 400)
                    {
                        errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                Exception inner = e;
                while (inner.InnerException != null)
                {
                    inner = inner.InnerException;
                }
                errorText = "Failed to connect: " + inner.Message;
            }
        }

        public string url
        {
            get { return requestUrl; }
        }

        public bool isDone
        {
            get { return disposed || Engine.FrameCount >= doneAtFrame; }
        }

        /// <summary>Null when the request succeeded.</summary>
        public string error
        {
            get { return isDone ? errorText : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? body : new byte[0]; }
        }

        /// <summary>The response headers, with upper-case names as Unity gives them, and STATUS.</summary>
        public Dictionary<string, string> responseHeaders
        {
            get { return isDone ? headers : new Dictionary<string, string>(); }
        }

        /// <summary>A blank texture: images are not decoded.</summary>
        public Texture2D texture
        {
            get
            {
                if (textureValue == null)
                {
                    textureValue = new Texture2D(2, 2);
                }
                return textureValue;
            }
        }

        public Texture2D textureNonReadable
        {
            get { return texture; }
        }

        /// <summary>No asset bundles are served: always null.</summary>
        public AssetBundle assetBundle
        {
            get { return null; }
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
