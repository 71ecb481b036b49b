/*
 * Draws one GUI button that logs a fixed achievement-unlocked app event through the Facebook SDK
 * and then points the user to the analytics page for this app.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Log FB App Event"))
            {
                this.Status = "Logged FB.AppEvent";
                string eventName = "fb_mobile_achievement_unlocked";
                // With a null valueToSum, the event carries no amount; its data is the event name
                // plus one description parameter.
                float? logAppEventValue = null;
                Dictionary<string, object> eventParameters = new Dictionary<string, object>();
                eventParameters.Add("fb_description", "Clicked 'Log AppEvent' button");
                FB.LogAppEvent(eventName, valueToSum: logAppEventValue, parameters: eventParameters);
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}
