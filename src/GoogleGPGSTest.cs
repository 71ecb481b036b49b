/*
 * Draws an immediate-mode grid of test buttons, three per row, each forwarding one call to the
 * GoogleGPGS singleton: sign-in, leaderboards, achievements, real-time rooms, messages and cloud
 * saves. Awake fixes the column width before the first OnGUI, and every Rect then uses that width,
 * 10 px gaps and 70 px row steps. The leaderboard and achievement ids are public fields, so values
 * set in the inspector replace the defaults. Every room button first asks for the current room and
 * ignores the click when none is returned. Update only watches Escape to quit the app.
 */
using UnityEngine;

public class GoogleGPGSTest : MonoBehaviour {

    // You can enter your leaderboard ID and achievement ID here
    // or set these values in the Unity Editor (inspector panel).
    public string leaderboardId = "your_leaderboard_id";
    /// <summary>
    /// Used only by the Unlock Achievement button.
    /// </summary>
    public string achievementIdToBeUnlocked = "achievement_id_to_be_unlocked";
    /// <summary>
    /// Used only by the Increment Achievement button, which adds 1 per click.
    /// </summary>
    public string achievementIdToBeIncremented = "achievement_id_to_be_incremented";

    /// <summary>
    /// Computed once in Awake (the screen can't be read while the component is created), so a
    /// later rotation does not resize the buttons. Three columns at x = 10, 20 + w and 30 + 2w
    /// leave 10 px on both edges and between columns, e.g. a 720 px short side gives
    /// (720 - 40) / 3 ≈ 226.7 px per button.
    /// </summary>
    private float _buttonWidth;

    /// <summary>
    /// Rows start at y = 10 and step by 70, so this 60 px height leaves 10 px between rows.
    /// </summary>
    private float _buttonHeight = 60f;

    private void Awake() {
        // A short side under 40 px would make this width negative.
        _buttonWidth = (Mathf.Min(Screen.height, Screen.width) - 40f) / 3;
    }

    /// <summary>
    /// Unity may call OnGUI several times per frame for layout and input events, but GUI.Button
    /// returns true only on the event that completes a click. Each click therefore sends one
    /// request.
    /// </summary>
    private void OnGUI() {
        // Login/Logout
        if (GUI.Button(new Rect(10, 10, _buttonWidth, _buttonHeight), "Login")) {
            GoogleGPGS.Instance().Login();
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 10, _buttonWidth, _buttonHeight), "Logout")) {
            GoogleGPGS.Instance().Logout();
        }

        // Leaderboard
        // Load Leaderboard Metadata
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 10, _buttonWidth, _buttonHeight), "Load Leaderboard\nMetadata")) {
            GoogleGPGS.Instance().LoadLeaderboardMetadata(leaderboardId);
        }
        // Load Scores
        if (GUI.Button(new Rect(10, 80, _buttonWidth, _buttonHeight), "Load Leaderboard\nScores")) {
            // Passes 20 as the count of all-time public scores to request, together with a
            // trailing true flag.
            GoogleGPGS.Instance().LoadLeaderboardScores(leaderboardId, GoogleLeaderboardTimeSpan.All, 20, 
                GoogleLeaderboardCollection.Public, true);
        }
        // Load Current Players Score
        if (GUI.Button(new Rect(20 + _buttonWidth, 80, _buttonWidth, _buttonHeight), "Load Current Player's\nScore Data")) {
            GoogleGPGS.Instance().LoadCurrentPlayerLeaderboardScore(leaderboardId, GoogleLeaderboardTimeSpan.All, 
                GoogleLeaderboardCollection.Public);
        }
        // Load Achievements
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 80, _buttonWidth, _buttonHeight), "Load Achievements")) {
            GoogleGPGS.Instance().LoadAchievements();
        }
        // Display UI
        // Show All Leaderboards
        if (GUI.Button(new Rect(10, 150, _buttonWidth, _buttonHeight), "Show All\nLeaderboards")) {
            GoogleGPGS.Instance().ShowAllLeaderboards();
        }
        // Show Achievements
        if (GUI.Button(new Rect(20 + _buttonWidth, 150, _buttonWidth, _buttonHeight), "Show Achievements")) {
            GoogleGPGS.Instance().ShowAchievements();
        }
        // Check if user is logged in
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 150, _buttonWidth, _buttonHeight), "IsUserLoggedIn")) {
            // Only writes to the log, so the result appears in the console and not on screen.
            Debug.Log("IsUserLoggedIn: " + GoogleGPGS.Instance().IsUserLoggedIn());
        }

        // Game functionality
        // Submit Score
        if (GUI.Button(new Rect(10, 220, _buttonWidth, _buttonHeight), "Submit Score")) {
            // Submits a fixed score of 100 to leaderboardId on every click.
            GoogleGPGS.Instance().SubmitScore(leaderboardId, 100);
        }
        // Unlock Achievement
        if (GUI.Button(new Rect(20 + _buttonWidth, 220, _buttonWidth, _buttonHeight), "Unlock\nAchievement")) {
            GoogleGPGS.Instance().UnlockAchievement(achievementIdToBeUnlocked);
        }
        // Increment Achievement
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 220, _buttonWidth, _buttonHeight), "Increment\nAchievement")) {
            GoogleGPGS.Instance().IncrementAchievement(achievementIdToBeIncremented, 1);
        }

        // Real-Time Multiplayer - Room Management
        if (GUI.Button(new Rect(10, 290, _buttonWidth, _buttonHeight), "Show Invitation Inbox")) {
            GoogleGPGS.Instance().ShowInvitationInbox();
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 290, _buttonWidth, _buttonHeight), "Start QuickGame")) {
            GoogleGPGS.Instance().StartQuickGame(1, 1, 0);
        }
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 290, _buttonWidth, _buttonHeight), "Invite Players\nto Room")) {
            GoogleGPGS.Instance().InvitePlayersToRoom(1, 1);
        }

        // Real-Time Multiplayer - In-Game Events
        if (GUI.Button(new Rect(10, 360, _buttonWidth, _buttonHeight), "Leave Room")) {
            // Leaving needs the id of the room currently joined, so without a room there is
            // nothing to pass.
            GoogleRoom currentRoom = GoogleGPGS.Instance().GetCurrentRoom();
            if (currentRoom != null) {
                GoogleGPGS.Instance().LeaveRoom(currentRoom.roomId);
            }
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 360, _buttonWidth, _buttonHeight), "Broadcast\nReliable Message")) {
            GoogleRoom currentRoom = GoogleGPGS.Instance().GetCurrentRoom();
            if (currentRoom != null) {
                // The same fixed eight-byte array is used by every message and save button in this
                // grid.
                GoogleGPGS.Instance().BroadcastReliableMessage(currentRoom.roomId, new byte[] { 1,2,3,4,5,6,7,8 });
            }
        }
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 360, _buttonWidth, _buttonHeight), "Send\nReliable Message")) {
            GoogleRoom currentRoom = GoogleGPGS.Instance().GetCurrentRoom();
            if (currentRoom != null) {
                // Without the local player's own id, the loop below cannot tell self from others,
                // so nothing is sent.
                string selfParticipantId = GoogleGPGS.Instance().GetSelfParticipantId();
                if (selfParticipantId != null && currentRoom.participants != null && currentRoom.participants.Count > 0) {
                    // Sends to the first participant whose id is non-null and differs from the
                    // local player's id, and break stops after that one send. For example,
                    // participants [self, A, B] message only A, and a room holding only self sends
                    // nothing.
                    for (int i = 0, count = currentRoom.participants.Count; i < count; i++) {
                        GoogleParticipant candidate = currentRoom.participants[i];
                        if (candidate != null) {
                            string participantId = candidate.participantId;
                            if (participantId != null && !participantId.Equals(selfParticipantId)) {
                                GoogleGPGS.Instance().SendReliableMessage(currentRoom.roomId, participantId, new byte[] { 1,2,3,4,5,6,7,8 });
                                break;
                            }
                        }
                    }
                }
            }
        }
        if (GUI.Button(new Rect(10, 430, _buttonWidth, _buttonHeight), "Broadcast\nUnreliable Message")) {
            GoogleRoom currentRoom = GoogleGPGS.Instance().GetCurrentRoom();
            if (currentRoom != null) {
                GoogleGPGS.Instance().BroadcastUnreliableMessage(currentRoom.roomId, new byte[] { 1,2,3,4,5,6,7,8 });
            }
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 430, _buttonWidth, _buttonHeight), "Send\nUnreliable Message")) {
            GoogleRoom currentRoom = GoogleGPGS.Instance().GetCurrentRoom();
            if (currentRoom != null) {
                // Same selection as the reliable send: the first non-null participant other than
                // self, with a single message.
                string selfParticipantId = GoogleGPGS.Instance().GetSelfParticipantId();
                if (selfParticipantId != null && currentRoom.participants != null && currentRoom.participants.Count > 0) {
                    for (int i = 0, count = currentRoom.participants.Count; i < count; i++) {
                        GoogleParticipant candidate = currentRoom.participants[i];
                        if (candidate != null) {
                            string participantId = candidate.participantId;
                            if (participantId != null && !participantId.Equals(selfParticipantId)) {
                                GoogleGPGS.Instance().SendUnreliableMessage(currentRoom.roomId, participantId, new byte[] { 1,2,3,4,5,6,7,8 });
                                break;
                            }
                        }
                    }
                }
            }
        }

        // SavedGame - Cloud Management
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 430, _buttonWidth, _buttonHeight), "Save Data\nto the Cloud")) {
            // Passes 0 as the first argument, the same value the Load button below passes, so the
            // two buttons use the same value.
            GoogleGPGS.Instance().SaveDataToCloud(0, new byte[] {1,2,3,4,5,6,7,8}, true);
        }
        // This sixth row at y = 500 ends at 560 px, so screens shorter than that cut off the
        // bottom buttons.
        if (GUI.Button(new Rect(10, 500, _buttonWidth, _buttonHeight), "Load Data\nfrom the Cloud")) {
            GoogleGPGS.Instance().LoadDataFromCloud(0);
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 500, _buttonWidth, _buttonHeight), "Show Saved Games")) {
            GoogleGPGS.Instance().ShowSavedGames();
        }
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 500, _buttonWidth, _buttonHeight), "Save Game")) {
            // Passes null for the second argument and a fixed label string as the third.
            GoogleGPGS.Instance().SaveGame(new byte[] { 1,2,3,4,5,6,7,8 }, null, "Saved game");
        }
    }

    // Quits the app when the back button is pressed.
    private void Update() {
        // Unity reports the Android back button as KeyCode.Escape, so this also catches desktop
        // Escape presses.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }
}
