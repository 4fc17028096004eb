/*
 * Sends JSON requests to the game server and turns the replies into typed objects or error strings
 * for coroutine callers. Every request takes a new id from CreateRequestId and raises
 * ServerRequestEvent with it. Later, ServerResponseEvent is raised with the same id and a success
 * flag, so listeners can pair the two. The generic Post and Get build a WWW request and step
 * FinishWWW, which applies the timeout, sorts failures, and deserializes the reply with settings
 * that ignore unknown members. The plain Post checks only the transport error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Utility class for outbound requests.
/// </summary>
public class RestTools
{
    public static Action<int, string> ServerRequestEvent;
    public static Action<int, bool> ServerResponseEvent;

    /// <summary>
    /// This is compared with Stopwatch milliseconds, so it means eight seconds; FinishWWW applies
    /// it to GET requests too.
    /// </summary>
    private const float PostTimeout = 8000;
    private const float GetTimeout = 8000;

    private static int requestIdCounter;

    private static readonly Dictionary<string, string> Headers;
    private static readonly System.Text.UTF8Encoding Encoding;
    private static readonly JsonSerializerSettings SerializerSettings;
    public static int CreateRequestId()
    {
        // This is a post-increment, so the first id is 0 and each call returns one more than the
        // last.
        return requestIdCounter++;
    }

    //---Static Constructors---//

    static RestTools()
    {
        //one-time init of common structures

        Headers = new Dictionary<string, string>();
        Encoding = new System.Text.UTF8Encoding();
        SerializerSettings = new JsonSerializerSettings();

        // Every request that passes Headers is sent as JSON.
        Headers.Add("Content-Type", "application/json");

        // Unknown fields in a reply are skipped rather than making deserialization fail.
        SerializerSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
    }

    //---Properties---//

    /// <summary>
    /// Base URL for all services.
    /// </summary>
    public static string BaseUrl
    {
        get { return "https://game-server.example/"; }
    }

    /// <summary>
    /// Base URL for all services when the app is disconnected.
    /// </summary>
    public static string BaseUrlHttp
    {
        get { return LiveUrlHttp; }
    }

    /// <summary>
    /// Base URL for all services when the app is disconnected.
    /// </summary>
    public static string LiveUrlHttp
    {
        get { return "http://game-server.example/"; }
    }

    //---Outbound Methods/Coroutines---//

    /// <summary>
    /// </summary>
    /// <param name="path"></param>
    /// <param name="obj"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public static IEnumerator Post(string path, object obj, Action callback)
    {
        var requestId = CreateRequestId();
        if (ServerRequestEvent != null)
        {
            ServerRequestEvent(requestId, path);
        }

        string url = BaseUrl + path;

        string json = ToJson(obj);
        // This overload waits on the WWW with no timeout of its own and never reads the response
        // body.
        var www = new WWW(url, Encoding.GetBytes(json), Headers);
        yield return www;

        // On failure the callback is not called; callers learn of it only through
        // ServerResponseEvent.
        if (!string.IsNullOrEmpty(www.error))
        {
            Log.Warn("Net", "POST: " + url + " failed: " + www.error);

            if (ServerResponseEvent != null)
            {
                ServerResponseEvent(requestId, false);
            }

            yield break;
        }

        if (callback != null)
        {
            callback();
        }

        if (ServerResponseEvent != null)
        {
            ServerResponseEvent(requestId, true);
        }
    }

    public static IEnumerator Post<TResponseType>(string path, object obj, Action<string, TResponseType> callback = null)
    {
        return Post(BaseUrl, path, obj, callback);
    }

    public static IEnumerator Post<TResponseType>(string baseUrl, string path, object obj, Action<string, TResponseType> callback = null)
    {
        var requestId = CreateRequestId();
        if (ServerRequestEvent != null)
        {
            ServerRequestEvent(requestId, path);
        }

        string url = baseUrl + path;

        string json = ToJson(obj);
        // A null obj sends an empty body. ToJson also returns an empty string when serialization
        // fails, and that is sent as an empty body too.
        var www = new WWW(url, obj != null ? Encoding.GetBytes(json) : new byte[0], Headers);
        IEnumerator finish = FinishWWW<TResponseType>("POST: ", callback, www, url, requestId);
        // The inner coroutine is advanced one step per frame, with null yielded in place of its
        // values.
        while (finish.MoveNext())
        {
            yield return null;
        }
    }

    private static IEnumerator FinishWWW<TResponseType>(string prefix, Action<string, TResponseType> callback, WWW www, string url, int requestId)
    {
        Stopwatch timer = Stopwatch.StartNew();
        string error = null;
        while (!www.isDone)
        {
            // When the request runs past the timeout, it is abandoned with a timeout message.
            if (timer.ElapsedMilliseconds > PostTimeout)
            {
                error = "Operation timed out.";
                break;
            }

            yield return null;
        }

        timer.Stop();

        // If the request finished, its own error (null on success) is used; otherwise the timeout
        // message stays.
        if (www.isDone) error = www.error;

        if (!string.IsNullOrEmpty(error))
        {
            Log.Warn("Net", prefix + url + " failed: " + error);

            // It's valid to not give a callback for a post
            if (callback != null)
            {
                callback(error, default(TResponseType));
            }

            if (ServerResponseEvent != null)
            {
                ServerResponseEvent(requestId, false);
            }

            yield break;
        }

        string text = www.text;
        if (string.IsNullOrEmpty(text))
        {
            Log.Warn("Net", prefix + url + " failed: Null result.");
            // It's valid to not give a callback for a post
            if (callback != null)
            {
                callback("No data in response", default(TResponseType));
            }

            if (ServerResponseEvent != null)
            {
                ServerResponseEvent(requestId, false);
            }

            yield break;

        }
        // Some server failures arrive as an HTML page instead of a transport error. A body
        // starting with this text is passed to the callback as the error message itself.
        if (text.StartsWith("<p>iisnode encountered an error when processing the request.</p>"))
        {
            Log.Warn("Net", prefix + url + " failed: " + text);
            // It's valid to not give a callback for a post
            if (callback != null)
            {
                callback(text, default(TResponseType));
            }

            if (ServerResponseEvent != null)
            {
                ServerResponseEvent(requestId, false);
            }

            yield break;
        }

        // A parse failure is reported to the callback as an error and counted as a failed response.
        var result = default(TResponseType);
        string parseError = null;
        try
        {
            // A JSON null body yields default(TResponseType) without an exception and is treated
            // as success.
            result = JsonConvert.DeserializeObject<TResponseType>(text, SerializerSettings);
        }
        catch (Exception e)
        {
            Log.Error("Net", ErrorCode.JsonFailed, e + ": " + text);
            parseError = "Invalid data in response";
        }

        if (parseError != null)
        {
            if (callback != null)
            {
                callback(parseError, default(TResponseType));
            }

            if (ServerResponseEvent != null)
            {
                ServerResponseEvent(requestId, false);
            }

            yield break;
        }

        // On success the callback receives a null error, so callers should test the error string
        // rather than the result.
        if (callback != null)
            callback(null, result);

        if (ServerResponseEvent != null)
            ServerResponseEvent(requestId, true);
    }

    private static string FormatResponseText(string text)
    {
        if (string.IsNullOrEmpty(text)) return string.Empty;

        // Bodies of 1024 characters or more are cut to the first 1024 plus an ellipsis, so a
        // 1500-character body becomes 1027 characters.
        return text.Length < 1024 ? text : text.Substring(0, 1024) + "...";
    }

    [NotNull]
    public static string ToJson(object obj)
    {
        // A null object becomes an empty string, not the JSON literal null.
        if (obj == null) return string.Empty;

        try
        {
            return JsonConvert.SerializeObject(obj);
        }
        catch (Exception e)
        {
            Log.Error("Net", ErrorCode.JsonFailed, e + ": " + obj);
            return string.Empty;
        }
    }

    public static IEnumerator Get<TResponseType>(string path, Action<string, TResponseType> callback = null)
    {
        return Get(BaseUrl, path, callback);
    }

    public static IEnumerator Get<TResponseType>(string baseUrl, string path, Action<string, TResponseType> callback = null)
    {
        var requestId = CreateRequestId();
        if (ServerRequestEvent != null)
        {
            ServerRequestEvent(requestId, path);
        }

        string url = baseUrl + path;
        var www = new WWW(url);
        // GET uses the same timeout and failure handling as POST, with a different log prefix.
        IEnumerator finish = FinishWWW("GET: ", callback, www, url, requestId);
        while (finish.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// Parse errors are logged and return default(TResponseType), so a null or zero result can mean
    /// either a real value or a failure.
    /// </summary>
    public static TResponseType JsonToObject<TResponseType>(string json)
    {
        try
        {
            return JsonConvert.DeserializeObject<TResponseType>(json, SerializerSettings);
        }
        catch (Exception e)
        {
            Log.Error("Net", ErrorCode.JsonFailed, e + ": " + json);
            return default(TResponseType);
        }
    }
}
