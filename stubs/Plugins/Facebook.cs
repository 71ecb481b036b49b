// Stand-in for the Facebook SDK plug-in and its example menus' base: initialises at once, logs the
// app events and activations it is given, and answers app-link requests with a result that holds
// no link. Nothing goes over the network.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string RawResult { get; }
    }

    public interface IAppLinkResult : IResult { }

    class AppLinkResult : IAppLinkResult
    {
        public string RawResult { get; set; }
    }

    public static class Constants
    {
        public static bool IsMobile { get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; } }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// A fixed id is returned here; the real SDK reads the app id from its settings.
        /// </summary>
        public static string AppId { get { return "YOUR_FACEBOOK_APP_ID"; } }

        /// <summary>
        /// Calls onInitComplete before returning and never calls onHideUnity. The real SDK calls
        /// onHideUnity when its dialogs hide or show the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Debug.Log("FB.Init");
            onInitComplete();
        }

        public static void ActivateApp() { Debug.Log("FB.ActivateApp"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string args = parameters == null ? "" : string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value));
            Debug.Log("FB.LogAppEvent(" + logEvent + (valueToSum.HasValue ? ", " + valueToSum : "") + ") {" + args + "}");
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Debug.Log("FB.GetAppLink");
            callback(new AppLinkResult { RawResult = "{\"url\":\"\",\"did_complete\":true}" });
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                Debug.Log("FB.Mobile.FetchDeferredAppLinkData");
                callback(new AppLinkResult { RawResult = "{\"did_complete\":true}" });
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    public static class LogView
    {
        public static void AddLog(string log) { Debug.Log("LogView: " + log); }
    }

    /// <summary>An example menu: its OnGUI draws the menu's buttons through GetGui.</summary>
    public abstract class MenuBase : MonoBehaviour
    {
        protected string Status { get; set; }

        protected abstract void GetGui();

        protected bool Button(string label) { return GUI.Button(new Rect(0, 0, 200, 60), label); }

        protected void HandleResult(IResult result)
        {
            Status = "Success - Check log for details";
            LogView.AddLog("Result: " + result.RawResult);
        }

        void OnGUI() { GetGui(); }
    }
}
