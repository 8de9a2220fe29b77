/*
 * Wraps the Deema SDK for a Unity game: a lazily built, persistent manager holds one
 * rewarded-video helper and also requests native banners. The Instance getter creates a
 * GameObject, keeps it across scene loads and initializes the helper with a fixed placement.
 * Callers request a video for a zone with availability and error handlers, then call PlayVideo
 * with reward and failure handlers. SDK callbacks go to handler fields that clear themselves after
 * firing once.
 */
using Deema;
using System;
using UnityEngine;
using UnityEngine.Events;


public class DeemaManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance, set only by InitInstance.
    /// </summary>
    private static DeemaManager m_instance;
    public static DeemaManager Instance
    {
        get
        {
            // Unity's object check counts a destroyed manager as missing too, so it is rebuilt,
            // not only a null field.
            if (!m_instance)
            {
                InitInstance();
            }

            return m_instance;
        }
    }
    /// <summary>
    /// Holds one SDK video object and the handler fields its callbacks dispatch to; each handler is
    /// set to null after it fires, so it runs at most once per assignment.
    /// </summary>
    [Serializable]
    public class DeemaVideoInterface
    {
        /// <summary>
        /// Default placement used by Init; RequestVideo replaces the video with one built for the
        /// caller's zone.
        /// </summary>
        private const string ZoneIDTemporary = "1243";

        Video video;
        public UnityAction RewardAction;
        public UnityAction OnAvailableAction;
        public UnityAction SkipVideoAction;
        public UnityAction ReqCancelAction;
        public UnityAction<string> FailedAction;

        public void Init()
        {
            if (!IsMobileDevice)
            {
                return;
            }
            // The five callbacks passed here handle, in order, the completion flag, an exception,
            // availability, dismissal and cancellation.
            video = Singleton<DeemaSDK>.Instance.CreateVideo()
                .SetBackDisabled(true)
                .SetPlacementId(ZoneIDTemporary)
                .SetVideoCallback((bool compeleted) =>
                {
                    // A false flag grants nothing and leaves RewardAction set for a later
                    // completion.
                    if (compeleted)
                    {
                        RewardAction?.Invoke();
                        RewardAction = null;
                    }
                }, (Exception ex) =>
                {
                    FailedAction?.Invoke(ex.ToString());
                    FailedAction = null;
                }, () =>
                {
                    OnAvailableAction?.Invoke();
                    OnAvailableAction = null;
                }, () =>
                {
                    // Dismissal reports "Video DissMiss" through FailedAction first and then runs
                    // SkipVideoAction, so a caller who set both gets two calls.
                    FailedAction?.Invoke("Video DissMiss");
                    FailedAction = null;
                    SkipVideoAction?.Invoke();
                    SkipVideoAction = null;
                }, () =>
                {
                    ReqCancelAction?.Invoke();
                    ReqCancelAction = null;
                }).Build();
        }

        public void RequestVideo(string zoneId)
        {
            // Builds a fresh video and drops the previous one; the lambdas read the handler fields
            // when they run, so handlers assigned after this call are still used.
            video = Singleton<DeemaSDK>.Instance.CreateVideo()
                .SetBackDisabled(true).SetPlacementId(zoneId)
                .SetVideoCallback((bool compeleted) =>
                {
                    if (compeleted)
                    {
                        RewardAction?.Invoke();
                        RewardAction = null;
                    }
                }, (Exception ex) =>
                {
                    FailedAction?.Invoke(ex.ToString());
                    FailedAction = null;
                }, () =>
                {
                    OnAvailableAction?.Invoke();
                    OnAvailableAction = null;
                }, () =>
                {
                    FailedAction?.Invoke("Video DissMiss");
                    FailedAction = null;
                    SkipVideoAction?.Invoke();
                    SkipVideoAction = null;
                }, () =>
                {
                    ReqCancelAction?.Invoke();
                    ReqCancelAction = null;
                }).Build();
        }


        public void PlayVideo()
        {
            video.Play();
        }

    }

    static void InitInstance()
    {
        m_instance = new GameObject(typeof(DeemaManager).Name).AddComponent<DeemaManager>();
        // Keeps the manager and its video alive across scene loads.
        DontDestroyOnLoad(m_instance.gameObject);
        m_instance.DeemaVideoAd = new DeemaVideoInterface();
        m_instance.DeemaVideoAd.Init();
    }
    DeemaVideoInterface DeemaVideoAd;
    /// <summary>
    /// Constant true, so the mobile-only guards never return early here.
    /// </summary>
    public static bool IsMobileDevice => true;

    public void RequestVideo(string zoneId, UnityAction OnAdAvailable, UnityAction<string> errorEvent)
    {
        DeemaVideoAd.RequestVideo(zoneId);
        DeemaVideoAd.OnAvailableAction = OnAdAvailable;
        DeemaVideoAd.FailedAction = errorEvent;
        // Cancellation is reported through the same error handler with the text "Deema Caneceld".
        DeemaVideoAd.ReqCancelAction = () => errorEvent("Deema Caneceld");
    }
    public void PlayVideo(UnityAction<string> onFailed = null, UnityAction rewardAction = null)
    {
        Debug.Log("Request Play Video [Deema]");
        Debug.Log("Request Play Video [Deema]");
        // Wrapping lets the arguments be null; these assignments replace the handlers set in
        // RequestVideo, so a failure during playback goes only to onFailed.
        DeemaVideoAd.RewardAction = () => rewardAction?.Invoke();
        DeemaVideoAd.FailedAction = (str) => onFailed?.Invoke(str);
        DeemaVideoAd.PlayVideo();
    }
    #region NativeBanner
    public void RequestNativeBanner(UnityAction<NativeResponse> OnAdAvailable, UnityAction<string> OnFailed)
    {
        // Only a mobile device requests a native banner, as in Init.
        if (!IsMobileDevice)
            return;

        Debug.Log("[Deema] RequestNativeBanner");

        // Builds a native ad with a fixed placement; success passes the NativeResponse through,
        // and failure passes only the error's Message.
        Singleton<DeemaSDK>.Instance.CreateNative()
            .SetPlacementId("1290")
            .Build().GetObject(

            (callback) => OnAdAvailable.Invoke(callback),
            (callback) => OnFailed.Invoke(callback.Message)
            );

    }

    #endregion



    public void CreateInstance()
    {

    }

}
