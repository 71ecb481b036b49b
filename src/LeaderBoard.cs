/*
 * Records the player's lifetime totals and distance milestones in PlayerPrefs and mirrors them to
 * Google Play Games through the GoogleGPGS singleton. Each method writes and saves locally first,
 * then submits a score or unlocks an achievement only if a user is logged in. Progress made while
 * signed out stays stored locally, but that call does not submit it. The two total methods add to
 * a running sum, while the milestone methods just set a flag to 1.
 */
using UnityEngine;

public static class LeaderBoard
{
    /// <summary>
    /// Keys holding lifetime sums; the CROSSED_ keys below hold 1 once a milestone is reached.
    /// </summary>
    public const string TOTAL_DISTANCE_TRAVELLED_PLAYER_PREF = "TOTAL_DISTANCE_TRAVELLED_PLAYER_PREF";
    public const string TOTAL_TIME_TRAVELLED_PLAYER_PREF = "TOTAL_TIME_TRAVELLED_PLAYER_PREF";

    public const string CROSSED_500_METERS = "CROSSED_500_METERS";
    public const string CROSSED_1000_METERS = "CROSSED_1000_METERS";
    public const string CROSSED_2000_METERS = "CROSSED_2000_METERS";
    public const string CROSSED_3000_METERS = "CROSSED_3000_METERS";
    public const string CROSSED_4000_METERS = "CROSSED_4000_METERS";
    public const string CROSSED_5000_METERS = "CROSSED_5000_METERS";
    public const string CROSSED_10000_METERS = "CROSSED_10000_METERS";
    public const string FIRST_TIME_CLOCK_CHARGED_100_PERCENT = "FIRST_TIME_CLOCK_CHARGED_100_PERCENT";

    public static void TotalDistanceTravelled(int distance)
    {
        // Adds to the stored total, which GetInt treats as 0 when the key is absent; for example,
        // a stored 1200 plus 300 saves 1500.
        PlayerPrefs.SetInt(TOTAL_DISTANCE_TRAVELLED_PLAYER_PREF, PlayerPrefs.GetInt(TOTAL_DISTANCE_TRAVELLED_PLAYER_PREF) + distance);
        PlayerPrefs.Save();
        if(GoogleGPGS.Instance().IsUserLoggedIn())
        {
            // Submits the whole saved total, not this run's distance, so a later signed-in call
            // also carries earlier signed-out runs.
            long submitDistance = PlayerPrefs.GetInt(TOTAL_DISTANCE_TRAVELLED_PLAYER_PREF, 0);
            GoogleGPGS.Instance().SubmitScore("YOUR_LEADERBOARD_ID_DISTANCE", submitDistance);
        }
    }

    public static void TotalTimeTravelled(int totalTimeTravelCount)
    {
        // Same accumulate-then-submit steps as the distance total, here counting time travels.
        PlayerPrefs.SetInt(TOTAL_TIME_TRAVELLED_PLAYER_PREF, PlayerPrefs.GetInt(TOTAL_TIME_TRAVELLED_PLAYER_PREF) + totalTimeTravelCount);
        PlayerPrefs.Save();
        if (GoogleGPGS.Instance().IsUserLoggedIn())
        {
            long submittotalTime = PlayerPrefs.GetInt(TOTAL_TIME_TRAVELLED_PLAYER_PREF, 0);
            GoogleGPGS.Instance().SubmitScore("YOUR_LEADERBOARD_ID_TIME_TRAVEL", submittotalTime);
        }
    }

    public static void Crossed500Meters()
    {
        // The flag is 1 after any call; repeated calls rewrite it and request the unlock again.
        PlayerPrefs.SetInt(CROSSED_500_METERS, 1);
        PlayerPrefs.Save();
        if (GoogleGPGS.Instance().IsUserLoggedIn())
        {
            GoogleGPGS.Instance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_DISTANCE_1");
        }
    }

    public static void Crossed1000Meters()
    {
        PlayerPrefs.SetInt(CROSSED_1000_METERS, 1);
        PlayerPrefs.Save();
        if (GoogleGPGS.Instance().IsUserLoggedIn())
        {
            GoogleGPGS.Instance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_DISTANCE_2");
        }
    }

    public static void Crossed2000Meters()
    {
        PlayerPrefs.SetInt(CROSSED_2000_METERS, 1);
        PlayerPrefs.Save();
        if (GoogleGPGS.Instance().IsUserLoggedIn())
        {
            GoogleGPGS.Instance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_DISTANCE_3");
        }
    }

    public static void Crossed3000Meters()
    {
        PlayerPrefs.SetInt(CROSSED_3000_METERS, 1);
        PlayerPrefs.Save();
        if (GoogleGPGS.Instance().IsUserLoggedIn())
        {
            GoogleGPGS.Instance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_DISTANCE_4");
        }
    }

    public static void Crossed4000Meters()
    {
        PlayerPrefs.SetInt(CROSSED_4000_METERS, 1);
        PlayerPrefs.Save();
        if (GoogleGPGS.Instance().IsUserLoggedIn())
        {
            GoogleGPGS.Instance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_DISTANCE_5");
        }
    }

    public static void Crossed5000Meters()
    {
        PlayerPrefs.SetInt(CROSSED_5000_METERS, 1);
        PlayerPrefs.Save();
        if (GoogleGPGS.Instance().IsUserLoggedIn())
        {
            GoogleGPGS.Instance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_DISTANCE_6");
        }
    }

    public static void Crossed10000Meters()
    {
        PlayerPrefs.SetInt(CROSSED_10000_METERS, 1);
        PlayerPrefs.Save();
        if (GoogleGPGS.Instance().IsUserLoggedIn())
        {
            GoogleGPGS.Instance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_DISTANCE_7");
        }
    }

    public static void FirstTimeClockCharged100Percent()
    {
        // Nothing here checks whether the flag is already set; the caller decides when it is the
        // first time.
        PlayerPrefs.SetInt(FIRST_TIME_CLOCK_CHARGED_100_PERCENT, 1);
        PlayerPrefs.Save();
        if (GoogleGPGS.Instance().IsUserLoggedIn())
        {
            GoogleGPGS.Instance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_CLOCK_CHARGED");
        }
    }
}
