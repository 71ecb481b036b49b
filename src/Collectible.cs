using UnityEngine;

public class Collectible : MonoBehaviour
{
	public enum CollectibleType
	{
		Coin,
		HoverBoard,
		Battery,
		Glider,
		Diamond,
		Shield,
		ClockPart
	};

	//collection and attraction speeds
	private const float MAX_COIN_COLLECTION_SPEED = 8f; //speed if coin is not attracted
	private const float MAX_ATTRACT_SPEED = 36f; //speed if coin is attracted
	private const float MAX_ATTRACT_DISTANCE = 1000f; //max squared distance at which coin can be attracted
	   
	//prevent garbage
	private Vector3 coinDecrecreaseScale = new Vector3 (0.2f, 0.2f, 0.2f);
	private float coinRotationSpeed = 5f;

	//default collectible type = coin
	public CollectibleType collectibleType = CollectibleType.Coin;

	private GameController gameController;
	private CameraController cameraController;

	private float initRotation; //keep some value

	/// <summary>
	/// Static, so one AttractToPlayer call applies to every collectible. Only one type is attracted
	/// at a time, and a later call replaces it.
	/// </summary>
	private static CollectibleType attractCollectibleType; //type of collectible that will be attracted
	private BoxCollider collider; //reference to Box collider of the collectible
	private Vector3 coinFlyPoint; //point where coin will fly
	private Vector3 currentPos;
	private static Transform player; //reference to player
	private bool animateCoinCollection = false; //to attract or not
	private bool notified = false; //already reported to the game controller
	private static bool
		attractCollectible = false;
	private GameObject
		sfxObj;

	void Start ()
	{
		collider = GetComponent<BoxCollider> ();
		initRotation = Random.Range (0, 1.0f);
		cameraController = GameObject.FindGameObjectWithTag (CameraController.TAG).GetComponent<CameraController> ();
		gameController = GameObject.FindGameObjectWithTag (GameController.TAG).GetComponent<GameController> ();
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
	}

	void OnTriggerEnter (Collider collider)
	{
		if (collider.gameObject.tag == PlayerController.TAG) {
			NotifyPlayer ();
		}
	}

	/**
	 * Static function to attract the collectible 
	 */
	public static void AttractToPlayer (CollectibleType collectibleType, Transform player, bool attract)
	{
		attractCollectibleType = collectibleType;
		Collectible.player = player;
		attractCollectible = attract;
	}

	void Update ()
	{
		if (attractCollectible && attractCollectibleType == collectibleType) {
			// Within about 31.6 units (the square root of 1000) the item starts flying. Its
			// collider is turned off so the trigger cannot report it again.
			if (Vector3.SqrMagnitude (transform.position - player.position) < MAX_ATTRACT_DISTANCE) {
				animateCoinCollection = true;
				collider.enabled = false;
			}

			//check if coin went behind the player
			if (player.position.z > transform.position.z) {
				NotifyPlayer ();
				GameObject.Destroy (gameObject);
			}
		}

		// Only coins fly; other attracted types are counted only once passed.
		if (collectibleType == Collectible.CollectibleType.Coin && animateCoinCollection) {

			float speed = MAX_COIN_COLLECTION_SPEED;

			// While coins are attracted they fly to the player at 36. Otherwise they fly to the
			// camera's coin point at 8.
			if (attractCollectible && attractCollectibleType == Collectible.CollectibleType.Coin) {
				coinFlyPoint = player.position;
				speed = MAX_ATTRACT_SPEED;
			} else {
				coinFlyPoint = cameraController.GetCoinFlyPoint ();
			}

			currentPos = transform.position;

			// Within about 1.73 units (the square root of 3) the coin counts as reached. Destroy
			// takes effect after this frame, so the moves below still run once.
			if ((currentPos - coinFlyPoint).sqrMagnitude < 3f) {
				NotifyPlayer ();
				GameObject.Destroy (gameObject);
			}
			transform.localScale = Vector3.Lerp (transform.localScale, coinDecrecreaseScale, Time.deltaTime * speed * 2f);
			transform.position = Vector3.Lerp (currentPos, coinFlyPoint, Time.smoothDeltaTime * speed);
		}
	}

	void NotifyPlayer ()
	{
		if (notified) {
			return;
		}
		notified = true;

		switch (collectibleType) {
		case Collectible.CollectibleType.Coin:
			if (sfxObj) {
				SFXManager.instance.PlayCoinsSound ();
			}
			// A touched coin is not hidden; it starts flying toward its target.
			animateCoinCollection = true;
			break;

		//for the moment we are treating all objects the same. they disappear and a sound is played
		case Collectible.CollectibleType.ClockPart:
			gameObject.SetActive (false);
			if (sfxObj) {
				SFXManager.instance.PlayClockPartClip ();
			}
			break;

		case Collectible.CollectibleType.Battery:
			gameObject.SetActive (false);
			if (sfxObj) {
				SFXManager.instance.PlayPowerSourceClip ();
			}
			break;

		case Collectible.CollectibleType.HoverBoard:
			gameObject.SetActive (false);
			if (sfxObj) {
				SFXManager.instance.PlayGenPowerup ();
			}
			break;

		case Collectible.CollectibleType.Glider:
			gameObject.SetActive (false);
			if (sfxObj) {
				SFXManager.instance.PlayGenPowerup ();
			}
			break;

		case Collectible.CollectibleType.Shield:
			gameObject.SetActive (false);
			if (sfxObj) {
				SFXManager.instance.PlayGenPowerup ();
			}
			break;

		case Collectible.CollectibleType.Diamond:
			gameObject.SetActive (false);
			if (sfxObj) {
				SFXManager.instance.PlayGenPowerup ();
			}
			break;

		default:
			gameObject.SetActive (false);
			break;
		}

		// Every type is reported to the game controller, including the default case.
		gameController.PlayerHitCollectible (collectibleType);
	}
}
