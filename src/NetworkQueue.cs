using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

/// <summary>
/// Sends the game's HTTP requests with the engine's WWW, one at a time in the order they were
/// enqueued, each in this component's coroutine, and hands each Response (status or error,
/// headers, body) to the request's callback on the frame the answer arrives. SessionManager keeps
/// its own one-at-a-time order on top of this; requests it forces past that order still wait
/// here for the one in flight. A request not answered within AppConfig.networkTimeout ms of
/// engine time ends with a timeout error.
/// </summary>
public class NetworkQueue : Singleton<NetworkQueue>
{
	/// <summary>
	/// One HTTP request: url, method, headers and body, with the callback that receives its
	/// Response. The same object can be sent again after ResetState.
	/// </summary>
	public class Request
	{
		public string url;
		public string method;
		public Dictionary<string, string> headers = new Dictionary<string, string>();
		public byte[] bodyBytes;

		// Traced requests log their body (as the JSON copy in traceBodyBytes) and their answer.
		public bool trace = AppConfig.traceNetworkRequests;
		public string traceBodyBytes;

		public float showLoadingPopupDelay;
		public SessionManager.RequestType requestType;

		// When false, a successful answer does not move SessionManager's queue on.
		public bool processNextRequest = true;

		public Action<Response> callback;

		public Request(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		/// <summary>Sets the callback and returns the request.</summary>
		public Request Callback(Action<Response> callback)
		{
			this.callback = callback;
			return this;
		}

		/// <summary>
		/// Readies the request to be enqueued again. A send leaves nothing on the request (its
		/// answer goes to the callback), so there is nothing to clear.
		/// </summary>
		public void ResetState()
		{
		}

		public override string ToString()
		{
			return method + " " + url;
		}
	}

	/// <summary>
	/// The answer to a Request. Header names compare without case (the engine reports them in
	/// upper case). error is null on a 2xx answer; statusCode is 0 when no answer came.
	/// </summary>
	public class Response
	{
		public Request request;
		public int statusCode;
		public string error;
		public readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public byte[] bodyBytes;

		public bool isError
		{
			get { return !string.IsNullOrEmpty(error); }
		}
	}

	private readonly Queue<Request> queue = new Queue<Request>();
	private bool processing;

	public void Enqueue(Request request)
	{
		if (request == null)
		{
			return;
		}
		queue.Enqueue(request);

		if (!processing)
		{
			processing = true;
			StartCoroutine(ProcessQueue());
		}
	}

	private IEnumerator ProcessQueue()
	{
		while (queue.Count > 0)
		{
			Request request = queue.Dequeue();
			Response response = new Response();
			response.request = request;
			yield return StartCoroutine(Send(request, response));

			if (request.trace)
			{
				Log.Debug("NetworkQueue: {0} answered {1}{2}, {3} bytes", request, response.statusCode,
					response.isError ? " (" + response.error + ")" : string.Empty,
					response.bodyBytes != null ? response.bodyBytes.Length : 0);
			}

			// A failing callback must not stop the requests behind it.
			if (request.callback != null)
			{
				try
				{
					request.callback(response);
				}
				catch (Exception e)
				{
					Log.Error("NetworkQueue: callback of {0} failed: {1}", request, e);
				}
			}
		}
		processing = false;
	}

	private IEnumerator Send(Request request, Response response)
	{
		if (request.trace)
		{
			Log.Debug("NetworkQueue: sending {0} {1}", request, request.traceBodyBytes ?? string.Empty);
		}

		// The engine's WWW posts when it is given a body and gets otherwise.
		byte[] postData = null;
		if (!string.Equals(request.method, "GET", StringComparison.OrdinalIgnoreCase))
		{
			postData = request.bodyBytes ?? new byte[0];
		}

		WWW www;
		try
		{
			www = new WWW(request.url, postData, new Dictionary<string, string>(request.headers));
		}
		catch (Exception e)
		{
			response.error = e.Message;
			yield break;
		}

		float timeout = AppConfig.networkTimeout / 1000f;
		float start = Time.realtimeSinceStartup;
		while (!www.isDone)
		{
			if (timeout > 0f && Time.realtimeSinceStartup - start > timeout)
			{
				response.error = "timeout after " + AppConfig.networkTimeout + " ms";
				www.Dispose();
				yield break;
			}
			yield return null;
		}

		if (www.responseHeaders != null)
		{
			foreach (KeyValuePair<string, string> header in www.responseHeaders)
			{
				response.headers[header.Key] = header.Value;
			}
		}
		response.statusCode = StatusCode(response.headers);
		response.error = string.IsNullOrEmpty(www.error) ? null : www.error;
		response.bodyBytes = www.bytes;
		// An engine that reports no status line still gave an answer when it reports no error.
		if (response.statusCode == 0 && response.error == null)
		{
			response.statusCode = 200;
		}
		www.Dispose();
	}

	/// <summary>
	/// The number in the "STATUS" header ("HTTP/1.1 200 OK"), 0 when there is none.
	/// </summary>
	private static int StatusCode(Dictionary<string, string> headers)
	{
		string status;
		if (!headers.TryGetValue("STATUS", out status) || string.IsNullOrEmpty(status))
		{
			return 0;
		}
		string[] parts = status.Split(' ');
		int code;
		for (int i = 0; i < parts.Length; i++)
		{
			if (int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
			{
				return code;
			}
		}
		return 0;
	}
}
