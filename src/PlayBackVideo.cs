/*
 * On start, plays the named movie full screen on black, letting any input cancel it.
 */
using UnityEngine;

public class PlayBackVideo : MonoBehaviour {


	// Use this for initialization
	void Start () {
		Handheld.PlayFullScreenMovie ("24Teaser.mp4",Color.black, FullScreenMovieControlMode.CancelOnInput);
	}
	
}
