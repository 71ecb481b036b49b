/*
 * Opens the store from the home scene with a chosen coin balance and checks purchases. Coin items
 * spend and save coins and change the hoverboard texture in a later run, while real-money packs
 * grant nothing until SmartIAP's private paid field is set through reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StoreTests
    {
        static Play Home(int coins = 0)
        {
            // Sets PREFS_PLAY_INTRO to 1 and the coin balance before the scene loads, then opens
            // the store 0.1 s in.
            Play play = new Play("SceneIntro", true, () => { PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1); PlayerPrefs.SetInt("coins", coins); });
            play.Run("wait 0.1", "click Store");
            return play;
        }

        /// <summary>The billing stand-in's own switch, from the tests alone.</summary>
        static void Paid(bool paid)
        {
            // The paid test resets this in a finally block so that a failing assertion does not
            // leave purchases paid for later tests.
            typeof(SmartIAP).GetField("paid", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(SmartIAP.Instance(), paid);
        }

        [Fact]
        public void CoinItemsAreBoughtWithCoinsSavedAndAppliedInTheRun()
        {
            Play play = Home(coins: 2000);
            Assert.Equal("show", Play.State("Store"));
            Assert.False(Play.Active("PanelHome"));
            Assert.Equal("2000", Play.Text("StoreCoins"));
            play.Run("click Tab2");
            Assert.True(Play.Active("Tab2Panel"));
            Assert.False(Play.Active("Tab1Panel"));
            // FastHoverBoard costs 1500, taking 2000 down to 500; its button gets the purchased
            // sprite and is disabled, and the 500 left are too few for SuperFastGlider, which
            // shows the notice instead.
            play.Run("click FastHoverBoard");
            Assert.Equal("500", Play.Text("StoreCoins"));
            Assert.Equal("hoverboard_fast_purchased", Play.Find<Button>("FastHoverBoard").image.sprite.name);
            Assert.False(Play.Find<Button>("FastHoverBoard").interactable);
            play.Run("click SuperFastGlider");
            Assert.Equal("You dont have enough coins to buy this item!", Play.Text("StoreNoticeText"));
            Assert.Equal("show", Play.State("StoreNotice"));
            play.Run("click StoreBack");
            Assert.Equal("hide", Play.State("Store"));
            Assert.True(Play.Active("PanelHome"));
            // Once the store is hidden, the show output no longer lists its back button and
            // clicking Tab1 leaves Tab2Panel active, so hidden store controls take no clicks.
            Assert.DoesNotContain("Button StoreBack", play.Run("show", "click Tab1"));
            Assert.True(Play.Active("Tab2Panel"));
            Assert.Equal(500, PlayerPrefs.GetInt("coins"));

            // Prefs are saved, then a new Play starts Mission_1 with this play's saved
            // PlayerPrefs.txt copied in, so that run reads the purchase and puts the
            // hoverboard_fast texture on the board.
            PlayerPrefs.Save();
            new Play("Mission_1", false, () => System.IO.File.Copy(System.IO.Path.Combine(play.Folder, "PlayerPrefs.txt"), "PlayerPrefs.txt"))
                .Run("wait 0.1");
            Assert.Equal("hoverboard_fast", Play.Find<Renderer>("ManiHoverboard").materials[0].mainTexture.name);
        }

        [Fact]
        public void UnpaidPurchasesGrantNothing()
        {
            Play play = Home();
            // Without payment each purchase logs not paid, diamonds stay 0, the button stays
            // enabled, and both prefs are still 0 after leaving the store.
            play.Run("click Buy50DiamondsNoAds", "click BuyDiamondDoubler", "click RestorePurchases");
            Assert.Equal("0", Play.Text("StoreDiamonds"));
            Assert.True(Play.Find<Button>("Buy50DiamondsNoAds").interactable);
            Assert.Contains("SmartIAP.Purchase(diamonds_50_no_ads): not paid", play.Log);
            play.Run("click StoreBack");
            Assert.Equal(0, PlayerPrefs.GetInt("diamonds"));
            Assert.Equal(0, PlayerPrefs.GetInt("IAP_ADS_REMOVED"));
        }

        [Fact]
        public void PaidPacksGrantDiamondsDoublerStaminaAndNoAds()
        {
            Play play = Home();
            Paid(true);
            try
            {
                // Paid, the 50-diamond pack and the combined pack set all three StoreController
                // flags and disable the bought button; the prefs hold 50 diamonds and ads removed
                // after leaving the store.
                play.Run("click Buy50DiamondsNoAds", "click Tab3", "click BuyDoublerStaminaNoAds");
                Assert.Equal("50", Play.Text("StoreDiamonds"));
                Assert.False(Play.Find<Button>("BuyDoublerStaminaNoAds").interactable);
                StoreController store = Play.Find<StoreController>();
                Assert.True(store.DiamondDoubler && store.StaminaBooster && store.RemoveAds);
                play.Run("click StoreBack");
                Assert.Equal(50, PlayerPrefs.GetInt("diamonds"));
                Assert.Equal(1, PlayerPrefs.GetInt("IAP_ADS_REMOVED"));
                // The intro scene is reloaded with PREFS_PLAY_INTRO 0 and a played count of 3;
                // with ads removed, reaching the home panel must not log an interstitial ad load.
                PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 0);
                PlayerPrefs.SetInt(GameData.PREFS_PLAYED_CNT, 3);
                UnityEngine.SceneManagement.SceneManager.LoadScene("SceneIntro");
                play.Run("wait 12");
                Assert.True(Play.Active("PanelHome"));
                Assert.DoesNotContain("AdmobAd.LoadInterstitialAd", play.Log);
            }
            finally { Paid(false); }
        }
    }
}
