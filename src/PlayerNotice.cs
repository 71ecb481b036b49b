/*
 * Shows a text notice through show and hide animator states, and hides it on its own after
 * showTime seconds or at once on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNotice : MonoBehaviour {
	private const string NOTICE_SHOW = "show";
	private const string NOTICE_HIDE = "hide";

	private Animator animator;
	[SerializeField]
	private Text notice;
	private bool shown = false;

	void Start() {
		animator = GetComponent<Animator>();
	}
	
	/// <summary>
	/// The text is always replaced; showing again while already shown keeps the original hide
	/// timer.
	/// </summary>
	public void Show(string text, bool show, float showTime) {
		notice.text = text;
		if (show && !shown) {
			shown = true;
			animator.CrossFade(NOTICE_SHOW, 0f);
			Invoke("HideNotice", showTime);
		} else if (!show && shown) {
			CancelInvoke("HideNotice");
			HideNotice();
		}
	}

	private void HideNotice() {
		animator.CrossFade(NOTICE_HIDE, 0f);
		shown = false;
	}
}
