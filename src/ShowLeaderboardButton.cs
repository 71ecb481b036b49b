/*
 * On click, shows all leaderboards, but only when the user is logged in.
 */
using UnityEngine;

public class ShowLeaderboardButton : MonoBehaviour {

	void OnClick () {
		if (GoogleGPGS.Instance ().IsUserLoggedIn())
			GoogleGPGS.Instance ().ShowAllLeaderboards ();
	}
}
