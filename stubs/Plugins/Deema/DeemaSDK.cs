// Stand-in for the Deema ad SDK: rewarded videos and native ads, answered on a later frame from
// static settings (DeemaSDK.NextAnswer, DeemaSDK.ViewerSkips) instead of an ad network.
using System;
using UnityEngine;

namespace Deema
{
    public class Singleton<T> where T : new()
    {
        private static T instance;
        public static T Instance => instance ??= new T();
    }

    public class DeemaSDK
    {
        public enum Answer { Ad, NoAd, NoNetwork, Error }

        /// <summary>How every later request is answered; stays set until changed.</summary>
        public static Answer NextAnswer = Answer.Ad;
        /// <summary>When true, a played video is closed before its end (onVideoFinished(false)).</summary>
        public static bool ViewerSkips;

        public VideoBuilder CreateVideo() => new VideoBuilder();
        public NativeBuilder CreateNative() => new NativeBuilder();

        /// <summary>The failure of a request, or null when it answers with an ad.</summary>
        internal static Exception RequestFailure(string placementId)
        {
            switch (NextAnswer)
            {
                case Answer.Ad: return null;
                case Answer.NoAd: return new Exception("no ad available for placement " + placementId);
                case Answer.NoNetwork: return new Exception("no network");
                default: return new Exception("request failed for placement " + placementId);
            }
        }
    }

    public class VideoBuilder
    {
        private readonly Video video = new Video();

        public VideoBuilder SetBackDisabled(bool backDisabled) { video.BackDisabled = backDisabled; return this; }
        public VideoBuilder SetPlacementId(string placementId) { video.PlacementId = placementId; return this; }

        public VideoBuilder SetVideoCallback(Action<bool> onVideoFinished, Action<Exception> onError, Action onAvailable,
            Action onDismiss, Action onCancel)
        {
            video.OnVideoFinished = onVideoFinished;
            video.OnError = onError;
            video.OnAvailable = onAvailable;
            video.OnDismiss = onDismiss;
            video.OnCancel = onCancel;
            return this;
        }

        /// <summary>Starts the request; its answer comes on the next frame.</summary>
        public Video Build()
        {
            video.Request();
            return video;
        }
    }

    public class Video
    {
        internal bool BackDisabled;
        internal string PlacementId;
        internal Action<bool> OnVideoFinished;
        internal Action<Exception> OnError;
        internal Action OnAvailable, OnDismiss, OnCancel;
        private bool loaded;

        internal void Request()
        {
            Exception failure = DeemaSDK.RequestFailure(PlacementId);
            Host.NextFrame(() =>
            {
                loaded = failure == null;
                if (loaded) OnAvailable?.Invoke();
                else OnError?.Invoke(failure);
            });
        }

        /// <summary>Shows the loaded video once; answers on the next frame.</summary>
        public void Play()
        {
            bool wasLoaded = loaded, skipped = DeemaSDK.ViewerSkips;
            loaded = false;
            Host.NextFrame(() =>
            {
                if (wasLoaded) OnVideoFinished?.Invoke(!skipped);
                else OnError?.Invoke(new Exception("no video loaded for placement " + PlacementId));
            });
        }
    }

    public class NativeBuilder
    {
        private string placementId;

        public NativeBuilder SetPlacementId(string placementId) { this.placementId = placementId; return this; }
        public NativeAd Build() => new NativeAd(placementId);
    }

    public class NativeAd
    {
        private readonly string placementId;

        internal NativeAd(string placementId) { this.placementId = placementId; }

        public void GetObject(Action<NativeResponse> onLoaded, Action<Exception> onFailed)
        {
            Exception failure = DeemaSDK.RequestFailure(placementId);
            Host.NextFrame(() =>
            {
                if (failure == null) onLoaded?.Invoke(new NativeResponse { placementId = placementId, title = "Native ad" });
                else onFailed?.Invoke(failure);
            });
        }
    }

    public class NativeResponse
    {
        public string placementId;
        public string title;
    }
}
