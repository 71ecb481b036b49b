/*
 * Runs a tabbed store screen. Start reads per-item ownership flags from PlayerPrefs, disabling or
 * re-skinning the buttons for items already held, and the read-only properties combine those flags
 * into ad-removal, stamina-booster and diamond-doubler entitlements. Show(true) fires the Opening
 * callback and loads the coin and diamond balances. The purchase methods then change those
 * balances in memory and write item flags at once, and Show(false) saves the balances and the ad
 * flag before firing Closed. InitPurchase and RestorePurchases only forward to SmartIAP, while the
 * hover board and glider tiers are bought with coins here and also record which tier is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// StoreController class is for handling all store relatd functionalities related to UI.
/// </summary>
public class StoreController : MonoBehaviour
{

    /// <summary>
    /// Keys for the callbacks dictionary: Opening fires at the start of Show(true), before balances
    /// load, and Closed fires at the end of Show(false), after everything is saved.
    /// </summary>
    public enum StoreEvents
    {
        Opening,
        Closed
    }
    public delegate void STORE_EVENT_CALLBACK();

    /// <summary>
    /// Coin prices for the four tab-2 items. A purchase is refused when coins minus price is
    /// negative, e.g. 1400 coins against 1500 gives -100 and only the notice is shown.
    /// </summary>
    private const int T2_HB_F_COINS = 1500;
    private const int T2_HB_SF_COINS = 3000;
    private const int T2_G_F_COINS = 2500;
    private const int T2_G_SF_COINS = 5000;

    /// <summary>
    /// Balance keys are read only in Show(true) and written only in Show(false).
    /// </summary>
    private const string DIAMONDS_PLAYER_PREF = "diamonds";
    private const string COINS_PLAYER_PREF = "coins";

    /// <summary>
    /// Item flags are stored as int 1 once owned; a missing key reads as the default 0, meaning not
    /// owned.
    /// </summary>
    private const string TAB_1_50_DIAMONDS_PLUS_NO_ADS_PP = "TAB_1_50_DIAMONDS_PLUS_NO_ADS_PP";
    private const string TAB_1_100_DIAMONDS_PLUS_NO_ADS_PP = "TAB_1_100_DIAMONDS_PLUS_NO_ADS_PP";
    private const string TAB_1_DIAMOND_DOUBLER_PP = "TAB_1_DIAMOND_DOUBLER_PP";
    private const string TAB_2_2X_STAMINA_BOOSTER_PLUS_NO_ADS_PP = "TAB_2_2X_STAMINA_BOOSTER_PLUS_NO_ADS_PP";
    private const string TAB_2_HOVER_BOARD_FAST_PURCHASED_PP = "TAB_2_HOVER_BOARD_FAST_PURCHASED_PP";
    private const string TAB_2_HOVER_BOARD_SUPERFAST_PURCHASED_PP = "TAB_2_HOVER_BOARD_SUPERFAST_PURCHASED_PP";
    /// <summary>
    /// Unlike the other keys, the two SELECTED keys hold a tier number rather than a flag; the code
    /// writes 2 or 3 and reads 0 by default.
    /// </summary>
    private const string TAB_2_HOVER_BOARD_SELECTED_PP = "TAB_2_HOVER_BOARD_SELECTED_PP";
    private const string TAB_2_GLIDER_FAST_PURCHASED_PP = "TAB_2_GLIDER_FAST_PURCHASED_PP";
    private const string TAB_2_GLIDER_SUPERFAST_PURCHASED_PP = "TAB_2_GLIDER_SUPERFAST_PURCHASED_PP";
    private const string TAB_2_GLIDER_SELECTED_PP = "TAB_2_GLIDER_SELECTED_PP";
    /// <summary>
    /// The stored key is the string value, not the constant name, so changing a value would stop
    /// earlier saved flags from being found.
    /// </summary>
    private const string TAB_3_30_DIAMONDS_PLUS_STAMINA_BOOSTER_PLUS_NO_ADS_PP = "TAB_3_30_DIAMONDS_PLUS_STAMINA_BOOSTER_PLUS_REMOVE_ADS_PP";
    private const string TAB_3_50_DIAMONDS_PLUS_STAMINA_BOOSTER_PLUS_NO_ADS_PP = "TAB_3_50_DIAMONDS_PLUS_STAMINA_BOOSTER_PLUS_REMOVE_ADS_PP";
    private const string TAB_3_DIAMONDS_DOUBLER_PLUS_STAMINA_BOOSTER_PLUS_NO_ADS_PP = "TAB_3_DIAMONDS_DOUBLER_PLUS_STAMINA_BOOSTER_PLUS_REMOVE_ADS_PP";

    private const string SHOW_STATE = "show";
    private const string HIDE_STATE = "hide";

    /// <summary>
    /// Start checks each button for null before use, but the purchase methods do not, so any button
    /// whose method is wired up must be assigned.
    /// </summary>
    [SerializeField]
    private Button t1_50D_NA;

    [SerializeField]
    private Button t1_100D_NA;

    [SerializeField]
    private Button t1_DD;

    [SerializeField]
    private Button t2_SB_NA;

    [SerializeField]
    private Button t2_HB_F;

    [SerializeField]
    private Button t2_HB_SF;

    [SerializeField]
    private Button t2_G_F;

    [SerializeField]
    private Button t2_G_SF;

    [SerializeField]
    private Button t3_30D_SB_NA;

    [SerializeField]
    private Button t3_50D_SB_NA;

    [SerializeField]
    private Button t3_DD_SB_NA;

    [SerializeField]
    private Button t4_RP;

    [SerializeField]
    private Button back;

    /// <summary>
    /// Swapped onto a tab-2 button once that item is owned; the button stays clickable unless its
    /// tier is the one selected.
    /// </summary>
    [SerializeField]
    private Sprite t2_HB_F_purchased;

    [SerializeField]
    private Sprite t2_HB_SF_purchased;

    [SerializeField]
    private Sprite t2_G_F_purchased;

    [SerializeField]
    private Sprite t2_G_SF_purchased;

    /// <summary>
    /// Each toggle pairs with the panel of the same number; UpdateTabs activates a panel exactly
    /// when its toggle is on.
    /// </summary>
    [SerializeField]
    private Toggle tab1;

    [SerializeField]
    private Toggle tab2;

    [SerializeField]
    private Toggle tab3;

    [SerializeField]
    private Toggle tab4;

    [SerializeField]
    private ScrollRect tab1Panel;

    [SerializeField]
    private ScrollRect tab2Panel;

    [SerializeField]
    private ScrollRect tab3Panel;

    [SerializeField]
    private ScrollRect tab4Panel;

    /// <summary>
    /// coins text.
    /// </summary>
    [SerializeField]
    private Text coinsText;

    /// <summary>
    /// diamonds text.
    /// </summary>
    [SerializeField]
    private Text diamondsText;

    /// <summary>
    /// Player notice.
    /// </summary>
    [SerializeField]
    private PlayerNotice playerNotice;

    /// <summary>
    /// Working balances, valid only after Show(true) has loaded them; changes are lost unless
    /// Show(false) runs to save them.
    /// </summary>
    private int coins;
    private int diamonds;

    /// <summary>
    /// Mirrors of the saved flags, loaded in Start and set true by the purchase methods; nothing in
    /// this class sets them back to false.
    /// </summary>
    private bool tab1_50diamonds_NoAds;
    private bool tab1_100diamonds_NoAds;
    private bool tab1_diamondDoubler;
    private bool tab2_2XStaminaBooster_NoAds;
    /// <summary>
    /// Selected tier: 0 by default, 2 after choosing fast, 3 after choosing superfast.
    /// </summary>
    private int tab2_hoverBoard_selected;
    private int tab2_glider_selected;
    private bool tab3_30Diamonds_StaminaBooster_NoAds;
    private bool tab3_50Diamonds_StaminaBooster_NoAds;
    private bool tab3_DiamondsDoubler_StaminaBooster_NoAds;

    private bool removeAds;

    public int HoverBoardSelected {
        get {
            return tab2_hoverBoard_selected;
        }
    }
    public int GliderSelected {
        get {
            return tab2_glider_selected;
        }
    }
    /// <summary>
    /// True when any of the six bundles that include ad removal is owned; owning only the tab-1
    /// diamond doubler leaves this false.
    /// </summary>
    public bool RemoveAds {
        get {
            return tab1_50diamonds_NoAds ||
                tab1_100diamonds_NoAds ||
                tab2_2XStaminaBooster_NoAds ||
                tab3_30Diamonds_StaminaBooster_NoAds ||
                tab3_50Diamonds_StaminaBooster_NoAds ||
                tab3_DiamondsDoubler_StaminaBooster_NoAds;
        }
    }

    /// <summary>
    /// True when any of the four bundles with a stamina booster is owned.
    /// </summary>
    public bool StaminaBooster {
        get {
            return tab2_2XStaminaBooster_NoAds ||
                tab3_30Diamonds_StaminaBooster_NoAds ||
                tab3_50Diamonds_StaminaBooster_NoAds ||
                tab3_DiamondsDoubler_StaminaBooster_NoAds;
        }
    }
    /// <summary>
    /// True when either of the two doubler items is owned.
    /// </summary>
    public bool DiamondDoubler {
        get {
            return tab1_diamondDoubler ||
                tab3_DiamondsDoubler_StaminaBooster_NoAds;
        }
    }
    /// <summary>
    /// Holds one callback per event; created on first registration.
    /// </summary>
    private Dictionary<StoreEvents, STORE_EVENT_CALLBACK> callbacks;

    /// <summary>
    /// Used only as a presence check: button sounds play only if an object tagged "sfx" existed
    /// when Start ran.
    /// </summary>
    private GameObject sfxObj;

    private Animator animator;

    /// <summary>
    /// Start needs no prior Show call, since it touches only panels, flags and buttons, never the
    /// balances.
    /// </summary>
    void Start()
    {
        // Finding sfx object.
        sfxObj = GameObject.FindGameObjectWithTag("sfx");

        // Get animator.
        animator = GetComponent<Animator>();

        // Update tab panel.
        UpdateTabs();

        // Each owned single-purchase item has its button disabled so it cannot be bought twice;
        // the same pattern repeats for every flag below.
        tab1_50diamonds_NoAds = PlayerPrefs.GetInt(TAB_1_50_DIAMONDS_PLUS_NO_ADS_PP, 0) == 1;
        if (tab1_50diamonds_NoAds && t1_50D_NA != null)
        {
            t1_50D_NA.interactable = false;
        }

        tab1_100diamonds_NoAds = PlayerPrefs.GetInt(TAB_1_100_DIAMONDS_PLUS_NO_ADS_PP, 0) == 1;
        if (tab1_100diamonds_NoAds && t1_100D_NA != null)
        {
            t1_100D_NA.interactable = false;
        }

        tab1_diamondDoubler = PlayerPrefs.GetInt(TAB_1_DIAMOND_DOUBLER_PP, 0) == 1;
        if (tab1_diamondDoubler && t1_DD != null)
        {
            t1_DD.interactable = false;
        }

        tab2_2XStaminaBooster_NoAds = PlayerPrefs.GetInt(TAB_2_2X_STAMINA_BOOSTER_PLUS_NO_ADS_PP, 0) == 1;
        if (tab2_2XStaminaBooster_NoAds && t2_SB_NA != null)
        {
            t2_SB_NA.interactable = false;
        }

        // Loaded before the tier buttons are styled because the selected tier decides whether a
        // button is disabled or only re-skinned.
        tab2_hoverBoard_selected = PlayerPrefs.GetInt(TAB_2_HOVER_BOARD_SELECTED_PP, 0);

        if (t2_HB_F != null)
        {
            // The selected tier gets the owned sprite and is disabled; an owned but unselected
            // tier keeps the sprite yet stays clickable, so pressing it re-selects it without
            // charging.
            if (tab2_hoverBoard_selected == 2)
            {
                t2_HB_F.image.sprite = t2_HB_F_purchased;
                t2_HB_F.interactable = false;
            }
            else if (PlayerPrefs.GetInt(TAB_2_HOVER_BOARD_FAST_PURCHASED_PP, 0) == 1)
            {
                t2_HB_F.image.sprite = t2_HB_F_purchased;
            }
        }

        if (t2_HB_SF != null)
        {
            if (tab2_hoverBoard_selected == 3)
            {
                t2_HB_SF.image.sprite = t2_HB_SF_purchased;
                t2_HB_SF.interactable = false;
            }
            else if (PlayerPrefs.GetInt(TAB_2_HOVER_BOARD_SUPERFAST_PURCHASED_PP, 0) == 1)
            {
                t2_HB_SF.image.sprite = t2_HB_SF_purchased;
            }
        }

        // Gliders follow the same selected/owned rules as the hover boards above.
        tab2_glider_selected = PlayerPrefs.GetInt(TAB_2_GLIDER_SELECTED_PP, 0);

        if (t2_G_F != null)
        {
            if (tab2_glider_selected == 2)
            {
                t2_G_F.image.sprite = t2_G_F_purchased;
                t2_G_F.interactable = false;
            }
            else if (PlayerPrefs.GetInt(TAB_2_GLIDER_FAST_PURCHASED_PP, 0) == 1)
            {
                t2_G_F.image.sprite = t2_G_F_purchased;
            }
        }

        if (t2_G_SF != null)
        {
            if (tab2_glider_selected == 3)
            {
                t2_G_SF.image.sprite = t2_G_SF_purchased;
                t2_G_SF.interactable = false;
            }
            else if (PlayerPrefs.GetInt(TAB_2_GLIDER_SUPERFAST_PURCHASED_PP, 0) == 1)
            {
                t2_G_SF.image.sprite = t2_G_SF_purchased;
            }
        }

        tab3_30Diamonds_StaminaBooster_NoAds = PlayerPrefs.GetInt(TAB_3_30_DIAMONDS_PLUS_STAMINA_BOOSTER_PLUS_NO_ADS_PP, 0) == 1;
        if (tab3_30Diamonds_StaminaBooster_NoAds && t3_30D_SB_NA != null)
        {
            t3_30D_SB_NA.interactable = false;
        }

        tab3_50Diamonds_StaminaBooster_NoAds = PlayerPrefs.GetInt(TAB_3_50_DIAMONDS_PLUS_STAMINA_BOOSTER_PLUS_NO_ADS_PP, 0) == 1;
        if (tab3_50Diamonds_StaminaBooster_NoAds && t3_50D_SB_NA != null)
        {
            t3_50D_SB_NA.interactable = false;
        }

        tab3_DiamondsDoubler_StaminaBooster_NoAds = PlayerPrefs.GetInt(TAB_3_DIAMONDS_DOUBLER_PLUS_STAMINA_BOOSTER_PLUS_NO_ADS_PP, 0) == 1;
        if (tab3_DiamondsDoubler_StaminaBooster_NoAds && t3_DD_SB_NA != null)
        {
            t3_DD_SB_NA.interactable = false;
        }
    }

    /// <summary>
    /// Notify store event.
    /// </summary>
    /// <param name="storeEvent">Store event.</param>
    /// <param name="callback">Callback.</param>
    public void NotifyStoreEvents(StoreEvents storeEvent, STORE_EVENT_CALLBACK callback)
    {
        // Created lazily, so CallCallback must tolerate a null dictionary.
        if (callbacks == null)
        {
            callbacks = new Dictionary<StoreEvents, STORE_EVENT_CALLBACK>();
        }
        // Dictionary.Add throws if the same event is registered twice, and there is no removal
        // method, so each event takes one callback for the component's lifetime.
        callbacks.Add(storeEvent, callback);
    }

    /// <summary>
    /// Purchase iap.
    /// </summary>
    /// <param name="iapId">Iap identifier.</param>
    public void InitPurchase(string iapId)
    {
        // Play sfx.
        if (sfxObj)
        {
            SFXManager.instance.PlayButton();
        }
        // Changes no local flags or balances; granting an item is done by the Tab methods.
        SmartIAP.Instance().Purchase(iapId);
    }

    /// <summary>
    /// Resotores the purchases.
    /// </summary>
    public void RestorePurchases()
    {
        // Play sfx.
        if (sfxObj)
        {
            SFXManager.instance.PlayButton();
        }
        // Like InitPurchase, only forwards to SmartIAP and changes nothing here.
        SmartIAP.Instance().RestoreCompletedTransactions();
    }

    /// <summary>
    /// Tabs the 1 purchase50 diamonds plus no ads.
    /// </summary>
    public void Tab1Purchase50DiamondsPlusNoAds()
    {
        Debug.Log("tab1 press");
        tab1_50diamonds_NoAds = true;
        // Set player prefs.
        PlayerPrefs.SetInt(TAB_1_50_DIAMONDS_PLUS_NO_ADS_PP, 1);

        // Adds to the in-memory balance only: with 20 diamonds loaded the label shows 70, and 70
        // is saved when Show(false) runs.
        diamonds += 50;
        diamondsText.text = string.Empty + diamonds;

        // Update button options.
        t1_50D_NA.interactable = false;
    }

    /// <summary>
    /// Tabs the 1 purchase100 diamonds plus no ads.
    /// </summary>
    public void Tab1Purchase100DiamondsPlusNoAds()
    {
        // Same as the 50-diamond bundle but adds 100.
        tab1_100diamonds_NoAds = true;
        // Set player preferences.
        PlayerPrefs.SetInt(TAB_1_100_DIAMONDS_PLUS_NO_ADS_PP, 1);

        diamonds += 100;
        diamondsText.text = string.Empty + diamonds;

        // Update button options.
        t1_100D_NA.interactable = false;
    }

    /// <summary>
    /// Tabs the 1 purchase diamond doubler.
    /// </summary>
    public void Tab1PurchaseDiamondDoubler()
    {
        // Grants no diamonds; the label is only refreshed with the unchanged balance.
        tab1_diamondDoubler = true;
        // Set player prefs.
        PlayerPrefs.SetInt(TAB_1_DIAMOND_DOUBLER_PP, 1);

        diamondsText.text = string.Empty + diamonds;

        // Update button options.
        t1_DD.interactable = false;
    }

    /// <summary>
    /// Tabs the 2 purchase 2X stamina booster plus no ads.
    /// </summary>
    public void Tab2Purchase2XStaminaBoosterPlusNoAds()
    {
        // Sets the flag and disables the button; no balance or label changes.
        tab2_2XStaminaBooster_NoAds = true;
        // Set player prefs.
        PlayerPrefs.SetInt(TAB_2_2X_STAMINA_BOOSTER_PLUS_NO_ADS_PP, 1);

        // Update button options.
        t2_SB_NA.interactable = false;
    }

    /// <summary>
    /// Tabs the 2 purchase fast hover board.
    /// </summary>
    public void Tab2PurchaseFastHoverBoard()
    {
        // An already-owned tier skips payment entirely and falls through to selection.
        bool alreadyPurchased = PlayerPrefs.GetInt(TAB_2_HOVER_BOARD_FAST_PURCHASED_PP, 0) == 1;
        if (!alreadyPurchased)
        {
            // E.g. 2000 coins minus 1500 leaves 500, which is stored and shown; anything under
            // 1500 returns early, leaving selection unchanged.
            int remainingCoins = coins - T2_HB_F_COINS;
            if (remainingCoins < 0)
            {
                playerNotice.Show("You dont have enough coins to buy this item!", true, 3f);
                return;
            }
            else
            {
                coins = remainingCoins;

                // The owned flag is saved at once, while the lowered coin balance is saved only
                // when Show(false) runs.
                PlayerPrefs.SetInt(TAB_2_HOVER_BOARD_FAST_PURCHASED_PP, 1);

                t2_HB_F.image.sprite = t2_HB_F_purchased;

                coinsText.text = string.Empty + coins;

                if (GoogleGPGS.Instance().IsUserLoggedIn())
                {
                    GoogleGPGS.Instance().UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_1");
                }
            }
        }

        // Reached for both a new purchase and a re-selection; disabling marks this tier as the
        // current one.
        t2_HB_F.interactable = false;

        // Re-enables the other tier only if it is owned, so that a previously selected superfast
        // board can be chosen again.
        if (PlayerPrefs.GetInt(TAB_2_HOVER_BOARD_SUPERFAST_PURCHASED_PP, 0) == 1)
        {
            t2_HB_SF.interactable = true;
        }

        tab2_hoverBoard_selected = 2;

        // The tier is saved immediately, so Start restores it on the next launch.
        PlayerPrefs.SetInt(TAB_2_HOVER_BOARD_SELECTED_PP, 2);
    }

    /// <summary>
    /// Tabs the 2 purchase super fast hover board.
    /// </summary>
    public void Tab2PurchaseSuperFastHoverBoard()
    {
        // Mirrors the fast hover board with a 3000-coin price and tier 3.
        bool alreadyPurchased = PlayerPrefs.GetInt(TAB_2_HOVER_BOARD_SUPERFAST_PURCHASED_PP, 0) == 1;
        if (!alreadyPurchased)
        {
            int remainigCoins = coins - T2_HB_SF_COINS;
            if (remainigCoins < 0)
            {
                playerNotice.Show("You dont have enough coins to buy this item!", true, 3f);
                return;
            }
            else
            {
                coins = remainigCoins;

                PlayerPrefs.SetInt(TAB_2_HOVER_BOARD_SUPERFAST_PURCHASED_PP, 1);

                t2_HB_SF.image.sprite = t2_HB_SF_purchased;

                coinsText.text = string.Empty + coins;

                if (GoogleGPGS.Instance().IsUserLoggedIn())
                {
                    GoogleGPGS.Instance().UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_1");
                }
            }
        }

        t2_HB_SF.interactable = false;

        // Re-enables the fast board if owned, since it may have been the selected tier.
        if (PlayerPrefs.GetInt(TAB_2_HOVER_BOARD_FAST_PURCHASED_PP, 0) == 1)
        {
            t2_HB_F.interactable = true;
        }

        tab2_hoverBoard_selected = 3;

        PlayerPrefs.SetInt(TAB_2_HOVER_BOARD_SELECTED_PP, 3);
    }

    /// <summary>
    /// Tabs the 2 purchase fast glider.
    /// </summary>
    public void Tab2PurchaseFastGlider()
    {
        // Glider counterpart of the fast hover board: 2500 coins, tier 2.
        bool alreadyPurchased = PlayerPrefs.GetInt(TAB_2_GLIDER_FAST_PURCHASED_PP, 0) == 1;
        if (!alreadyPurchased)
        {
            int remainingCoins = coins - T2_G_F_COINS;
            if (remainingCoins < 0)
            {
                playerNotice.Show("You dont have enough coins to buy this item!", true, 3f);
                return;
            }
            else
            {
                coins = remainingCoins;

                PlayerPrefs.SetInt(TAB_2_GLIDER_FAST_PURCHASED_PP, 1);

                t2_G_F.image.sprite = t2_G_F_purchased;

                coinsText.text = string.Empty + coins;

                if (GoogleGPGS.Instance().IsUserLoggedIn())
                {
                    GoogleGPGS.Instance().UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_2");
                }
            }
        }

        t2_G_F.interactable = false;

        if (PlayerPrefs.GetInt(TAB_2_GLIDER_SUPERFAST_PURCHASED_PP, 0) == 1)
        {
            t2_G_SF.interactable = true;
        }

        tab2_glider_selected = 2;

        PlayerPrefs.SetInt(TAB_2_GLIDER_SELECTED_PP, 2);
    }

    /// <summary>
    /// Tabs the 2 purchase super fast glider.
    /// </summary>
    public void Tab2PurchaseSuperFastGlider()
    {
        // Glider superfast tier: 5000 coins, so 4000 coins gives -1000 and the purchase is
        // refused.
        bool alreadyPurchased = PlayerPrefs.GetInt(TAB_2_GLIDER_SUPERFAST_PURCHASED_PP, 0) == 1;
        if (!alreadyPurchased)
        {
            int remainingCoins = coins - T2_G_SF_COINS;
            if (remainingCoins < 0)
            {
                playerNotice.Show("You dont have enough coins to buy this item!", true, 3f);
                return;
            }
            else
            {
                coins = remainingCoins;

                PlayerPrefs.SetInt(TAB_2_GLIDER_SUPERFAST_PURCHASED_PP, 1);

                t2_G_SF.image.sprite = t2_G_SF_purchased;

                coinsText.text = string.Empty + coins;

                if (GoogleGPGS.Instance().IsUserLoggedIn())
                {
                    GoogleGPGS.Instance().UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_2");
                }
            }
        }

        t2_G_SF.interactable = false;

        // Re-enables the fast glider if owned, because it may have been selected before.
        if (PlayerPrefs.GetInt(TAB_2_GLIDER_FAST_PURCHASED_PP, 0) == 1)
        {
            t2_G_F.interactable = true;
        }

        tab2_glider_selected = 3;

        PlayerPrefs.SetInt(TAB_2_GLIDER_SELECTED_PP, 3);
    }

    /// <summary>
    /// Tabs the 3 purchase30 diamonds plus stamina booster plus no ads.
    /// </summary>
    public void Tab3Purchase30DiamondsPlusStaminaBoosterPlusNoAds()
    {
        // Adds 30 to the in-memory balance, saved only on Show(false).
        diamonds += 30;
        tab3_30Diamonds_StaminaBooster_NoAds = true;

        PlayerPrefs.SetInt(TAB_3_30_DIAMONDS_PLUS_STAMINA_BOOSTER_PLUS_NO_ADS_PP, 1);

        diamondsText.text = string.Empty + diamonds;

        t3_30D_SB_NA.interactable = false;
    }

    /// <summary>
    /// Tabs the 3 purchase50 diamonds plus stamina booster plus no ads.
    /// </summary>
    public void Tab3Purchase50DiamondsPlusStaminaBoosterPlusNoAds()
    {
        // Adds 50; the log prints the new total, not the amount added.
        diamonds += 50;
        Debug.Log("Diamonds purchased:" + diamonds);
        tab3_50Diamonds_StaminaBooster_NoAds = true;

        // Set player prefs.
        PlayerPrefs.SetInt(TAB_3_50_DIAMONDS_PLUS_STAMINA_BOOSTER_PLUS_NO_ADS_PP, 1);

        diamondsText.text = string.Empty + diamonds;

        // Update options.
        t3_50D_SB_NA.interactable = false;
    }

    /// <summary>
    /// Tabs the 3 purchase diamond doubler plus stamina booster plus no ads.
    /// </summary>
    public void Tab3PurchaseDiamondDoublerPlusStaminaBoosterPlusNoAds()
    {
        // Grants no diamonds; the label refresh just repeats the current balance.
        tab3_DiamondsDoubler_StaminaBooster_NoAds = true;

        // Set player prefs.
        PlayerPrefs.SetInt(TAB_3_DIAMONDS_DOUBLER_PLUS_STAMINA_BOOSTER_PLUS_NO_ADS_PP, 1);

        diamondsText.text = string.Empty + diamonds;

        // Update options.
        t3_DD_SB_NA.interactable = false;
    }
    #region HELPER_FUCTIONS
    /// <summary>
    /// Updates all tab views.
    /// </summary>
    public void UpdateTabs()
    {
        // Toggle the state of panel of tab1.
        if (tab1Panel != null)
        {
            // Play button sound.
            if (sfxObj)
            {
                // The sound plays once per assigned panel, so a single call, including the one
                // from Start, can play it up to four times.
                SFXManager.instance.PlayButton();
            }

            // Every assigned panel is set to match its toggle, which hides the others even when
            // this is called for one tab.
            tab1Panel.gameObject.SetActive(tab1.isOn);
            if (tab1.isOn)
            {
                // A normalized vertical position of 1 scrolls the newly shown panel back to its
                // top.
                tab1Panel.verticalNormalizedPosition = 1f;
            }
        }

        // Toggle the state of panel of tab2.
        if (tab2Panel != null)
        {
            // Play button sound.
            if (sfxObj)
            {
                SFXManager.instance.PlayButton();
            }

            tab2Panel.gameObject.SetActive(tab2.isOn);
            if (tab2.isOn)
            {
                tab2Panel.verticalNormalizedPosition = 1f;
            }
        }

        // Toggle the state of panel of tab3.
        if (tab3Panel != null)
        {
            // Play button sound.
            if (sfxObj)
            {
                SFXManager.instance.PlayButton();
            }
            tab3Panel.gameObject.SetActive(tab3.isOn);
            if (tab3.isOn)
            {
                tab3Panel.verticalNormalizedPosition = 1f;
            }
        }

        // Toggle the state of panel of tab4.
        if (tab4Panel != null)
        {
            // Play the button sound.
            if (sfxObj)
            {
                SFXManager.instance.PlayButton();
            }
            tab4Panel.gameObject.SetActive(tab4.isOn);
            if (tab4.isOn)
            {
                tab4Panel.verticalNormalizedPosition = 1f;
            }

        }
    }

    /// <summary>
    /// Raises the back button pressed event.
    /// </summary>
    public void OnBackButtonPressed()
    {
        // Play the button sound.
        if (sfxObj)
        {
            SFXManager.instance.PlayButton();
        }
        // Closing through Show(false) is what saves the balances and fires Closed.
        Show(false);
    }

    /// <summary>
    /// Calls the callback.
    /// </summary>
    /// <param name="storeEvent">Store event.</param>
    private void CallCallback(StoreEvents storeEvent)
    {
        // An event with no registered callback is ignored rather than raising an error.
        if (callbacks != null && callbacks.ContainsKey(storeEvent))
        {
            callbacks[storeEvent]();
        }
    }

    /// <summary>
    /// Show the specified show.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void Show(bool show)
    {
        // Relies on Start having set the animator, so Show must not be called before Start runs.
        if (show)
        {
            CallCallback(StoreEvents.Opening);

            animator.CrossFade(SHOW_STATE, 0);

            // Retrieve number of diamonds and coins.
            coins = PlayerPrefs.GetInt(COINS_PLAYER_PREF, 0);
            // Loading here replaces any unsaved in-memory balance with the saved values.
            diamonds = PlayerPrefs.GetInt(DIAMONDS_PLAYER_PREF, 0);

            // The labels are built by string concatenation, e.g. 500 coins becomes "500".
            coinsText.text = string.Empty + coins;
            diamondsText.text = string.Empty + diamonds;

        }
        else
        {
            // Plays the hide animation state immediately, with a zero-length cross-fade.
            animator.CrossFade(HIDE_STATE, 0);

            // Save number of diamonds and coins.
            PlayerPrefs.SetInt(COINS_PLAYER_PREF, coins);
            PlayerPrefs.SetInt(DIAMONDS_PLAYER_PREF, diamonds);
            // Writes the combined RemoveAds result under its own key, storing 0 when no
            // ad-removing bundle is owned.
            PlayerPrefs.SetInt("IAP_ADS_REMOVED", RemoveAds ? 1 : 0);

            // Fired last, so a Closed listener sees the balances and the ad flag already saved.
            CallCallback(StoreEvents.Closed);
        }
    }
    #endregion
}
