// Stand-in for the games-service plug-in (sign-in, leaderboards, achievements, real-time rooms and
// messages, cloud saves). Kept in memory for a local player; each call, and what each Show...
// screen would show, is written to the log. Nothing goes over the network.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GoogleLeaderboardTimeSpan { All }
public enum GoogleLeaderboardCollection { Public }

public class GoogleParticipant
{
    public string participantId;
}

public class GoogleRoom
{
    public string roomId;
    public List<GoogleParticipant> participants = new List<GoogleParticipant>();
}

public class GoogleGPGS
{
    const string SelfId = "p_local";
    static GoogleGPGS instance;
    bool signedIn;
    readonly Dictionary<string, long> scores = new Dictionary<string, long>();
    readonly HashSet<string> unlocked = new HashSet<string>();
    readonly Dictionary<string, int> increments = new Dictionary<string, int>();
    readonly Dictionary<int, byte[]> cloud = new Dictionary<int, byte[]>();
    readonly List<string> savedGames = new List<string>();
    readonly List<string> messages = new List<string>();
    GoogleRoom room;
    int roomCount;

    public static GoogleGPGS Instance()
    {
        if (instance == null) instance = new GoogleGPGS();
        return instance;
    }

    internal static void Reset() { instance = null; }

    static void Log(string message) { Debug.Log("GPGS " + message); }

    bool Ready(string call)
    {
        if (!signedIn) Log(call + ": not signed in");
        return signedIn;
    }

    /// <summary>
    /// Signs in at once with no prompt, whereas the real service asks the player to choose an
    /// account.
    /// </summary>
    public void Login() { signedIn = true; Log("Login: signed in as " + SelfId); }
    public void Logout() { signedIn = false; Log("Logout"); }
    public bool IsUserLoggedIn() { return signedIn; }

    public void SubmitScore(string leaderboardId, long score)
    {
        if (!Ready("SubmitScore")) return;
        long best;
        if (!scores.TryGetValue(leaderboardId, out best) || score > best) scores[leaderboardId] = score;
        Log("SubmitScore(" + leaderboardId + ", " + score + ")");
    }

    public void UnlockAchievement(string achievementId)
    {
        if (!Ready("UnlockAchievement")) return;
        unlocked.Add(achievementId);
        Log("UnlockAchievement(" + achievementId + ")");
    }

    public void IncrementAchievement(string achievementId, int steps)
    {
        if (!Ready("IncrementAchievement")) return;
        int have;
        increments.TryGetValue(achievementId, out have);
        increments[achievementId] = have + steps;
        Log("IncrementAchievement(" + achievementId + ", " + steps + "): " + (have + steps) + " steps");
    }

    string Score(string leaderboardId)
    {
        long s;
        return scores.TryGetValue(leaderboardId, out s) ? s.ToString() : "no score";
    }

    public void LoadLeaderboardMetadata(string leaderboardId) { if (Ready("LoadLeaderboardMetadata")) Log("LoadLeaderboardMetadata(" + leaderboardId + ")"); }
    public void LoadLeaderboardScores(string leaderboardId, GoogleLeaderboardTimeSpan timeSpan, int maxResults, GoogleLeaderboardCollection collection, bool playerCentered)
    {
        // maxResults and playerCentered are ignored, and only the local player's best score is
        // reported. A real leaderboard query returns many players' scores.
        if (Ready("LoadLeaderboardScores")) Log("LoadLeaderboardScores(" + leaderboardId + ", " + timeSpan + ", " + collection + "): " + SelfId + " " + Score(leaderboardId));
    }
    public void LoadCurrentPlayerLeaderboardScore(string leaderboardId, GoogleLeaderboardTimeSpan timeSpan, GoogleLeaderboardCollection collection)
    {
        if (Ready("LoadCurrentPlayerLeaderboardScore")) Log("LoadCurrentPlayerLeaderboardScore(" + leaderboardId + "): " + Score(leaderboardId));
    }
    public void LoadAchievements() { if (Ready("LoadAchievements")) Log("LoadAchievements: " + Achievements()); }

    string Achievements()
    {
        return "unlocked [" + string.Join(", ", unlocked) + "], incremented [" + string.Join(", ", increments.Select(kv => kv.Key + ": " + kv.Value)) + "]";
    }

    public void ShowAllLeaderboards() { if (Ready("ShowAllLeaderboards")) Log("ShowAllLeaderboards: [" + string.Join(", ", scores.Select(kv => kv.Key + ": " + kv.Value)) + "]"); }
    public void ShowAchievements() { if (Ready("ShowAchievements")) Log("ShowAchievements: " + Achievements()); }
    public void ShowInvitationInbox() { if (Ready("ShowInvitationInbox")) Log("ShowInvitationInbox: no invitations"); }

    void MakeRoom(string call, int opponents)
    {
        if (!Ready(call)) return;
        room = new GoogleRoom { roomId = "room" + (++roomCount) };
        room.participants.Add(new GoogleParticipant { participantId = SelfId });
        for (int i = 1; i <= opponents; i++) room.participants.Add(new GoogleParticipant { participantId = "p_opponent" + i });
        Log(call + ": " + room.roomId + " with " + string.Join(", ", room.participants.Select(p => p.participantId)));
    }

    /// <summary>
    /// Fills a room at once with maxOpponents made-up opponents and ignores minOpponents and
    /// variant. A real matchmaker waits for players to join over the network.
    /// </summary>
    public void StartQuickGame(int minOpponents, int maxOpponents, int variant) { MakeRoom("StartQuickGame", maxOpponents); }
    public void InvitePlayersToRoom(int minOpponents, int maxOpponents) { MakeRoom("InvitePlayersToRoom", maxOpponents); }
    public GoogleRoom GetCurrentRoom() { return room; }
    public string GetSelfParticipantId() { return room == null ? null : SelfId; }

    public void LeaveRoom(string roomId)
    {
        if (room != null && room.roomId == roomId) room = null;
        Log("LeaveRoom(" + roomId + ")");
    }

    void Send(string kind, string roomId, string to, byte[] data)
    {
        string message = kind + " message to " + to + " in " + roomId + ": " + data.Length + " bytes";
        messages.Add(message);
        Log(message);
    }

    public void BroadcastReliableMessage(string roomId, byte[] data) { Send("reliable", roomId, "all", data); }
    public void BroadcastUnreliableMessage(string roomId, byte[] data) { Send("unreliable", roomId, "all", data); }
    public void SendReliableMessage(string roomId, string participantId, byte[] data) { Send("reliable", roomId, participantId, data); }
    public void SendUnreliableMessage(string roomId, string participantId, byte[] data) { Send("unreliable", roomId, participantId, data); }

    public void SaveDataToCloud(int slot, byte[] data, bool force)
    {
        if (!Ready("SaveDataToCloud")) return;
        cloud[slot] = data;
        Log("SaveDataToCloud(slot " + slot + "): " + data.Length + " bytes saved");
    }

    public void LoadDataFromCloud(int slot)
    {
        if (!Ready("LoadDataFromCloud")) return;
        byte[] data;
        Log("LoadDataFromCloud(slot " + slot + "): " + (cloud.TryGetValue(slot, out data) ? string.Join(",", data) : "empty"));
    }

    public void ShowSavedGames() { if (Ready("ShowSavedGames")) Log("ShowSavedGames: [" + string.Join(", ", savedGames) + "]"); }

    public void SaveGame(byte[] data, Texture2D coverImage, string description)
    {
        if (!Ready("SaveGame")) return;
        savedGames.Add(description + " (" + data.Length + " bytes)");
        Log("SaveGame(" + description + "): " + data.Length + " bytes");
    }
}
