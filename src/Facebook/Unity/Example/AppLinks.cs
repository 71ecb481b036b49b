/*
 * Menu page whose buttons request app link data from the Facebook SDK and pass each reply to
 * HandleResult.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Get App Link"))
            {
                FB.GetAppLink(HandleResult);
            }

            // The deferred-link button is drawn only on mobile, because it goes through FB.Mobile.
            if (Constants.IsMobile)
            {
                if (Button("Fetch Deferred App Link"))
                {
                    FB.Mobile.FetchDeferredAppLinkData(HandleResult);
                }
            }
        }
    }
}
