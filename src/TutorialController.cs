using UnityEngine;

/// <summary>
/// Tutorial controller.
/// </summary>
public class TutorialController : MonoBehaviour {

	/// <summary>
	/// The animator.
	/// </summary>
	private Animator animator;

	/// <summary>
	/// Tutorial Complete Callback
	/// </summary>
	public delegate void TutorialCompleteCallback();

	/// <summary>
	/// Show swipe left state string
	/// </summary>
	private const string SHOW_SWIPE_LEFT_STATE = "swipe_left";

	/// <summary>
	/// Show swipe right state string
	/// </summary>
	private const string SHOW_SWIPE_RIGHT_STATE = "swipe_right";

	/// <summary>
	/// Show swipe up state string
	/// </summary>
	private const string SHOW_SWIPE_UP_STATE = "swipe_up";

	/// <summary>
	/// Show swipe down state string
	/// </summary>
	private const string SHOW_SWIPE_DOWN_STATE = "swipe_down";

	/// <summary>
	/// Hide swipe state string
	/// </summary>
	private const string HIDE_SWIPE_STATE = "hide";


	/// <summary>
	/// The show state.
	/// </summary>
	[SerializeField]
	private string showState = string.Empty;

	/// <summary>
	/// The hide state.
	/// </summary>
	[SerializeField]
	private string hideState = string.Empty;

	/// <summary>
	/// The show tutorial screen.
	/// </summary>
	[SerializeField]
	private string showScreenVar = "show_screen";

	/// <summary>
	/// The slide.
	/// </summary>
	[SerializeField]
	private bool slide;

	/// <summary>
	/// The count.
	/// </summary>
	[SerializeField]
	private int count;

	/// <summary>
	/// The start index.
	/// </summary>
	[SerializeField]
	private int startIndex;

	/// <summary>
	/// The slide index.
	/// </summary>
	private int slideIndex;

	/// <summary>
	/// The callback.
	/// </summary>
	private TutorialCompleteCallback callback;

	/// <summary>
	/// The sfx object.
	/// </summary>
	private GameObject sfxObj;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		animator = GetComponent<Animator>();
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
	}
		
	/// <summary>
	/// Shows the tutorial.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void ShowTutorial(TutorialCompleteCallback callback) {
		this.callback = callback;
		animator.CrossFade (showState, 0);
		slideIndex = startIndex;
	}

	/// <summary>
	/// Tutorials the completed.
	/// </summary>
	public void TutorialCompleted() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		if (!slide) {
			TutorialFinished ();
		} else {
			slideIndex++;
			if (slideIndex > count) {
				TutorialFinished ();
			} else {
				animator.SetInteger (showScreenVar, slideIndex);
			}
		}
	}

	/// <summary>
	/// Tutorials the finished.
	/// </summary>
	private void TutorialFinished() {
		callback ();
		animator.CrossFade (hideState, 0);
	}

	/// <summary>
	/// Show swipe using specified action.
	/// </summary>
	/// <param name="action">Action.</param>
	public void Show(TutorialAction.TutorialActionType action) {
		switch (action) {
		case TutorialAction.TutorialActionType.SwipeDown:
			animator.CrossFade (SHOW_SWIPE_DOWN_STATE, 0);
			break;

		case TutorialAction.TutorialActionType.SwipeUp:
			animator.CrossFade (SHOW_SWIPE_UP_STATE, 0);
			break;

		case TutorialAction.TutorialActionType.SwipeLeft:
			animator.CrossFade (SHOW_SWIPE_LEFT_STATE, 0);
			break;

		case TutorialAction.TutorialActionType.SwipeRight:
			animator.CrossFade (SHOW_SWIPE_RIGHT_STATE, 0);
			break;
		}
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide() {
		animator.CrossFade (HIDE_SWIPE_STATE, 0);
	}
}
