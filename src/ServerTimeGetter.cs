/*
 * Fetches the current date and time from a web service and hands it to a caller's callback.
 * Instance returns the registered component, creating a persistent one on first use if none exists
 * yet. GetServerDateTime starts one coroutine per call, which sends a GET request, parses the
 * response body as a DateTime and reports success or a failure status. The callback is invoked
 * exactly once per request, after the request has been disposed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class ServerTimeGetter : MonoBehaviour
{
    private static ServerTimeGetter m_instance;

    public static ServerTimeGetter Instance
    {
        get
        {
            // Lets callers use Instance before any scene object has run Awake.
            if (m_instance == null)
            {
                InitInstance();
            }
            return m_instance;
        }
    }

    protected void Awake()
    {
        m_instance = this;
    }

    public void GetServerDateTime(UnityAction<GetServerTimeCallback> callback)
    {
        // Each request takes its own callback, so overlapping requests each report to their own
        // caller.
        StartCoroutine(RequestDateTime(callback));
    }

    private static void InitInstance()
    {
        // AddComponent runs Awake on the new active object, which assigns the same instance again.
        m_instance = new GameObject("ServerTimeManager-Persistant").AddComponent<ServerTimeGetter>();
        UnityEngine.Object.DontDestroyOnLoad(m_instance.gameObject);
    }

    private IEnumerator RequestDateTime(UnityAction<GetServerTimeCallback> callback)
    {
        GetServerTimeCallback returnValue = new GetServerTimeCallback();
        UnityWebRequest serviceRequest = UnityWebRequest.Get("https://gameserver.example/opt/getTime.php");
        yield return serviceRequest.SendWebRequest();

        // Reachability is checked only after the request finishes, so a lost connection reports
        // NoNetwork even when the request itself succeeded.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            returnValue.isSuccessful = false;
            returnValue.reqResult = ERequestResult.NoNetwork;
        }
        else if (string.IsNullOrEmpty(serviceRequest.error) && !string.IsNullOrEmpty(serviceRequest.downloadHandler.text) &&
            DateTime.TryParse(serviceRequest.downloadHandler.text.Trim(), out returnValue.serverDateTime))
        {
            returnValue.isSuccessful = true;
            returnValue.reqResult = ERequestResult.Successful;
            // The response body is parsed with the current culture; text that does not parse
            // falls to RequestFailed below.
        }
        else
        {
            returnValue.isSuccessful = false;
            returnValue.reqResult = ERequestResult.RequestFailed;
        }
        // The result struct already holds copies of the status and parsed time, so disposing first
        // leaves the callback with nothing tied to the request.
        serviceRequest.Dispose();
        callback.Invoke(returnValue);
    }
}
