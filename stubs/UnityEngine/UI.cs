// Stand-in for the engine's (Unity's) UI (UnityEngine.UI) and its events (UnityEngine.Events):
// texts, images, buttons, toggles in groups, sliders and scroll views hold their values; the host
// presses them, which calls their listeners as a tap would.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// In Unity, Selectable.image reads the selectable's target graphic as an Image and can be set;
    /// this stub has no setter and only looks up an Image on the same object.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : Behaviour { }

    public class Toggle : Selectable
    {
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (value && group != null)
                    foreach (Component c in Engine.sceneComponents.ToArray())
                        if (c is Toggle other && other != this && other.group == group) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;
        public float value
        {
            get { return current; }
            // Unity's Slider clamps the value to minValue..maxValue (0 to 1 by default) before
            // comparing and notifying; this stub stores and reports any float as given.
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine.Advertisements
{
    // Stand-in for the engine's video-ad service: ready once initialised; a shown video finishes.
    public enum ShowResult { Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        public static void Initialize(string gameId) { initialized = true; Debug.Log("Advertisement.Initialize(" + gameId + ")"); }
        public static bool IsReady() { return initialized; }
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement.Show(" + placementId + ")");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
