using System;
using System.Text;
using Game.Network;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Calls to the game server: JSON over HTTP to BaseUrl + path, the login token in the "token" header, replies
/// in the Response envelope. Plain callbacks run only on Code.success and get the content (may be null);
/// other codes show the GLOBAL_CODE_ note, except for the Background calls, which stay silent. PostWithResp
/// hands every reply to the caller and shows nothing. Callbacks run on the main thread, in the frame loop.
/// </summary>
public static class HttpManager
{
    public static string BaseUrl;
    public static string TOKEN;

    public static void Get<T>(string url, Action<T> cb)
    {
        Call("GET", url, null, false, cb);
    }

    /// <summary>
    /// data goes as a JSON body, as for Post; what the flag means isn't visible from its one caller.
    /// </summary>
    public static void Get<T>(string url, object data, Action<T> cb, bool flag)
    {
        Call("GET", url, data, false, cb);
    }

    public static void GetBackground<T>(string url, Action<T> cb)
    {
        Call("GET", url, null, true, cb);
    }

    public static void Post(string url, object data)
    {
        Call<object>("POST", url, data, false, null);
    }

    public static void Post(string url, Action cb)
    {
        Post(url, null, cb);
    }

    public static void Post(string url, object data, Action cb)
    {
        Call<object>("POST", url, data, false, content => cb());
    }

    public static void Post<T>(string url, Action<T> cb)
    {
        Call("POST", url, null, false, cb);
    }

    public static void Post<T>(string url, object data, Action<T> cb)
    {
        Call("POST", url, data, false, cb);
    }

    public static void PostBackground<T>(string url, Action<T> cb)
    {
        Call("POST", url, null, true, cb);
    }

    public static void PostWithResp(string url, object data, Action<Response> cb = null)
    {
        Send<object>("POST", url, data, resp =>
        {
            if (cb != null) cb(resp);
        });
    }

    public static void PostWithResp<T>(string url, object data, Action<Response<T>> cb)
    {
        Send("POST", url, data, cb);
    }

    public static HttpOperation<T> AsyncPost<T>(string url, object data)
    {
        var operation = new HttpOperation<T>();
        Send<T>("POST", url, data, resp =>
        {
            if (resp.code != Code.success) ShowCode(resp.code);
            operation.Finish(resp.code == Code.success ? resp.content : default(T));
        });
        return operation;
    }

    private static void Call<T>(string method, string url, object data, bool background, Action<T> cb)
    {
        Send<T>(method, url, data, resp =>
        {
            if (resp.code == Code.success)
            {
                if (cb != null) cb(resp.content);
            }
            else if (!background)
            {
                ShowCode(resp.code);
            }
        });
    }

    private static void ShowCode(Code code)
    {
        TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + code.ToString().ToUpper()));
    }

    /// <summary>
    /// A POST always has a body ("{}" without data); a GET has one only when given data. A transport or HTTP
    /// failure gives Code.network_error, a reply that isn't an envelope Code.system_error.
    /// </summary>
    private static void Send<T>(string method, string url, object data, Action<Response<T>> done)
    {
        UploadHandler upload = null;
        if (data != null || method == "POST")
        {
            string json = data == null ? "{}" : JsonConvert.SerializeObject(data);
            upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));
        }
        var request = new UnityWebRequest(BaseUrl + url, method, new DownloadHandlerBuffer(), upload);
        if (upload != null)
        {
            request.SetRequestHeader("Content-Type", "application/json");
        }
        if (!string.IsNullOrEmpty(TOKEN))
        {
            request.SetRequestHeader("token", TOKEN);
        }
        request.SendWebRequest().completed += op =>
        {
            Response<T> resp = null;
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.LogWarning("Request failed: " + url + " " + request.responseCode);
                resp = new Response<T> { code = Code.network_error };
            }
            else
            {
                try
                {
                    // The content is read only on success (a failed reply may carry a null content for any T).
                    string text = request.downloadHandler.text;
                    var envelope = JsonConvert.DeserializeObject<Response>(text);
                    resp = envelope.code == Code.success ? JsonConvert.DeserializeObject<Response<T>>(text)
                        : new Response<T> { code = envelope.code, errors = envelope.errors };
                }
                catch (Exception e)
                {
                    Debug.LogError("Bad reply from " + url + ": " + e.Message);
                }
                if (resp == null) resp = new Response<T> { code = Code.system_error };
            }
            request.Dispose();
            done(resp);
        };
    }
}
