/*
 * Holds the shared names for saved progress: the string keys under which PlayerPrefs values are
 * stored, game-mode and reward constants, and store links. Other classes read and write
 * PlayerPrefs through these names. For example, BGMManager checks PREFS_MUSIC_STATE, and the intro
 * scene reads PREFS_CUR_SELECTED_AVATAR and PREFS_PLAYED_CNT. The fields are static and not
 * readonly, so an assignment at runtime changes the value for every reader.
 */
using UnityEngine;

public class GameData : MonoBehaviour {

	//Prefs
	public static string PREFS_IS_FIRST_TIME = "PREFS_IS_FIRST_TIME";
	/// <summary>
	/// Each key's text is what gets saved on the device. Changing the text leaves values saved
	/// earlier under the old text unreachable.
	/// </summary>
	public static string PREFS_TOTAL_COINS = "PREFS_TOTAL_COINS";
	public static string PREFS_COINS_EARNED = "PREFS_COINS_EARNED";
	/// <summary>
	/// BGMManager reads this with a default of 1, and 1 means music plays.
	/// </summary>
	public static string PREFS_MUSIC_STATE = "PREFS_MUSIC_STATE";
	public static string PREFS_SOUND_STATE = "PREFS_SOUND_STATE";
	public static string PREFS_PLAYER_CONTROL = "PREFS_PLAYER_CONTROL";		//1(TILT) 2(TOUCH)
	public static string PREFS_LAST_USED_VEH = "PREFS_LAST_USED_VEH";		
	public static string PREFS_LAST_USED_COLOR = "PREFS_LAST_USED_COLOR";		
	public static string PREFS_CUR_SEL_VEH = "PREFS_CUR_SEL_VEH";		
	public static string PREFS_CUR_SEL_COL = "PREFS_CUR_SEL_COL";		
	public static string PREFS_IS_RATED = "PREFS_IS_RATED";
	public static string PREFS_IS_LIKED = "PREFS_IS_LIKED";
	public static string PREFS_PLAY_CNT = "PREFS_PLAY_CNT";
	public static string PREFS_WEP_UNLOCKEDSTATUS = "PREFS_WEP_UNLOCKEDSTATUS";
	public static string PREFS_VEH_UNLOCKEDSTATUS = "PREFS_VEH_UNLOCKEDSTATUS";
	public static string PREFS_VEH_SPEED = "PREFS_VEH_SPEED";
	public static string PREFS_VEH_HANDLING = "PREFS_VEH_HANDLING";
	public static string PREFS_VEH_BRAKE = "PREFS_VEH_BRAKE";
	public static string PREFS_VEH_COLOR = "PREFS_VEH_COLOR";
	public static string PREFS_CUR_SEL_COL_ID = "PREFS_CUR_SEL_COL_ID"; 
	public static string PREFS_CUR_PLATFORM = "PREFS_CUR_PLATFORM"; 
	public static string PREFS_CUR_ENVI = "PREFS_CUR_ENVI";	
	public static string PREFS_ENVI1_ISUNLOCKED = "PREFS_ENVI1_ISUNLOCKED";
	public static string PREFS_ENVI2_ISUNLOCKED = "PREFS_ENVI2_ISUNLOCKED";
	public static string PREFS_IS_ADS_REMOVED = "PREFS_IS_ADS_REMOVED";
	public static string PREFS_HISCORE = "PREFS_HISCORE";	
	public static string PREFS_HIKILLS = "PREFS_HIKILLS";	
	/// <summary>
	/// The intro scene reads this as a play count and considers ads only once it exceeds 3.
	/// </summary>
	public static string PREFS_PLAYED_CNT = "PREFS_PLAYED_CNT";
	/// <summary>
	/// Holds the avatar id, 1 or 2, that IntroSceneManager restores at start and saves when a level
	/// is loaded.
	/// </summary>
	public static string PREFS_CUR_SELECTED_AVATAR = "PREFS_CUR_SELECTED_AVATAR";
	public static string PREFS_IS_AVATAR2_UNLOCKED = "PREFS_IS_AVATAR2_UNLOCKED";
	public static string PREFS_STAGE1_LEVELSTARS = "PREFS_STAGE1_LEVELSTARS";
	public static string PREFS_STAGE2_LEVELSTARS = "PREFS_STAGE2_LEVELSTARS";
	public static string PREFS_STAGE1_HISCORES = "PREFS_STAGE1_HISCORES";
	public static string PREFS_STAGE2_HISCORES = "PREFS_STAGE2_HISCORES";
	public static string PREFS_ACH1 = "PREFS_ACH1";
	public static string PREFS_ACH2 = "PREFS_ACH2";
	public static string PREFS_ACH3 = "PREFS_ACH3";
	public static string PREFS_ACH4 = "PREFS_ACH4";
	public static string PREFS_ACH5 = "PREFS_ACH5";
	public static string PREFS_ACH6 = "PREFS_ACH6";
	public static string PREFS_ACH7 = "PREFS_ACH7";
	public static string PREFS_ACH8 = "PREFS_ACH8";
	public static string PREFS_ACH9 = "PREFS_ACH9";

	/// <summary>
	/// Achievement identifier strings, separate values from the PREFS_ACH keys above.
	/// </summary>
	public static string ACHIEVEMENT1_1CC = "YOUR_ACHIEVEMENT_ID_1";
	public static string ACHIEVEMENT2_2CC = "YOUR_ACHIEVEMENT_ID_2";
	public static string ACHIEVEMENT3_3CC = "YOUR_ACHIEVEMENT_ID_3";
	public static string ACHIEVEMENT4_4CC = "YOUR_ACHIEVEMENT_ID_4";
	public static string ACHIEVEMENT5_5CC = "YOUR_ACHIEVEMENT_ID_5";
	public static string ACHIEVEMENT6_6CC = "YOUR_ACHIEVEMENT_ID_6";
	public static string ACHIEVEMENT7_7CC = "YOUR_ACHIEVEMENT_ID_7";

	public static string ACHIEVEMENT8_8CC = "YOUR_ACHIEVEMENT_ID_8";
	public static string ACHIEVEMENT9_9CC = "YOUR_ACHIEVEMENT_ID_9";

	//Constants
	public static int TILT_ID = 1;
	/// <summary>
	/// TOUCH_ID and CTRL_TOUCH are both 2, but TILT_ID is 1 and CTRL_TILT is 3, so a tilt value
	/// saved under one set does not match the other.
	/// </summary>
	public static int TOUCH_ID = 2;
	public static int PLATFORM_ANDROID = 1;
	public static int PLATFORM_IOS = 2;
	public static int PLATFORM_WP8 = 3;
	
	//Game Details
	public static string gamename = "24 - ATHREYA RUN";
	public static string fbPageURL = "";
	/// <summary>
	/// Opened by the intro scene's RateUs, which then stores 1 under PREFS_IS_RATED.
	/// </summary>
	public static string androidRatingURL = "market://details?id=com.valravel.athreyarun24";
	public static string iOSRatingURL = "";
	public static string wp8RatingURL = "";
	public static string proURL = "market://details?id=com.valravel.ar24";

	// AR24
	public static string PREFS_SELECTED_AVATAR = "PREFS_SELECTED_AVATAR";
	/// <summary>
	/// IntroSceneManager also uses literal keys, such as PREFS_PLAY_INTRO and PREFS_BGM_VOL, that
	/// have no field here, so searching this class does not find every saved key.
	/// </summary>
	public static string PREFS_IS_AVATAR_SELECTED = "PREFS_IS_AVATAR_SELECTED";
	public static string PREFS_IS_LINDA_DONE = "PREFS_IS_LINDA_DONE";
	public static string PREFS_IS_GARAGE_DONE = "PREFS_IS_GARAGE_DONE";
	public static string PREFS_GAME_CONTROL = "PREFS_GAME_CONTROL";
	
	// CONSTANTS
	public static int CTRL_TILT = 3;
	public static int CTRL_TOUCH = 2;
	public static int TWIN_JAY_ID = 1;
	public static int TWIN_KAY_ID = 2;
	public static int RACE_TYPE_ENDLESS = 1;
	public static int RACE_TYPE_TIME = 2;
	public static int TIME_RACE_SECS = 90;
	public static int REWARD_FOR_RATING = 100;
	public static int REWARD_FOR_LIKING = 100;
	/// <summary>
	/// The three failure codes are distinct, 1 to 3, so one int can carry how a race ended.
	/// </summary>
	public static int FAILCODE_ACCIDENT = 1;
	public static int FAILCODE_BRO_WON = 2;
	public static int FAILCODE_I_WON = 3;
	/// <summary>
	/// Overtake bonuses rise 10, 15, 25, so the third tier pays 2.5 times the first.
	/// </summary>
	public static int OVERTAKE_BONUS_1 = 10;
	public static int OVERTAKE_BONUS_2 = 15;
	public static int OVERTAKE_BONUS_3 = 25;
}
