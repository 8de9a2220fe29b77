// Stand-in for the Unity engine's built-in components (Camera, FlareLayer, AudioSource, Animator),
// its UI components (UnityEngine.UI) and its events (UnityEngine.Events), kept as plain data: nothing
// is drawn or played here, the host reads what they hold.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [SerializeField] private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public float farClipPlane = 1000;
    }

    public class FlareLayer : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets a flag that stays true until Stop, even with no clip, unlike Unity, where
        /// isPlaying turns false by itself once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        /// <summary>The triggers set and not yet consumed (nothing animates here, so they stay).</summary>
        public List<string> triggers = new List<string>();
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) => triggers.Remove(name);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// This stub looks up an Image on the same object, unlike Unity, where image is the target
        /// graphic cast to Image and may sit on another object.
        /// </summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        private float m_value;
        /// <summary>
        /// The value is always clamped to 0..1 in this stub, unlike Unity, which clamps to the
        /// slider's minValue and maxValue.
        /// </summary>
        public float value { get => m_value; set => m_value = Mathf.Clamp01(value); }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}
