/*
 * Moves a trigger volume with the player along z and turns its contacts with ground-layer
 * colliders into notifications. On each enter or exit it first tells the touched Ground piece,
 * then calls every registered callback with that piece. It also exposes the world positions of
 * three lane markers, which the glider controller steers toward. Callbacks are added at once but
 * removed by coroutines that wait 0.1 seconds, so a callback can still fire during that window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerBounds : MonoBehaviour
{
    public delegate void GroundEnterExitCallback(Ground ground);

    public enum Lane
    {
        Left,
        Middle,
        Right
    }

    public const string LAN_BLOCK_TAG = "LaneBlock";

    [SerializeField]
    private LayerMask groundBoundsLayer;
    private PlayerController playerController;

    // Ground Enter-Exit callbacks
    private List<GroundEnterExitCallback> groundEnterCallbacks;
    private List<GroundEnterExitCallback> groundExitCallbacks;

    /// <summary>
    /// Z offset from the player, captured in Start and held constant by Update; for example, a
    /// bounds object at z 20 with the player at z 5 stays 15 units ahead.
    /// </summary>
    private float playerZDiff;

    [SerializeField]
    private Transform leftLane;
    [SerializeField]
    private Transform middleLane;
    [SerializeField]
    private Transform rightLane;

    public Vector3 LeftLane()
    {
        return leftLane.position;
    }

    public Vector3 MiddleLane()
    {
        return middleLane.position;
    }

    public Vector3 RightLane()
    {
        return rightLane.position;
    }

    void Start()
    {
        playerController = GameObject.FindGameObjectWithTag(PlayerController.TAG).GetComponent<PlayerController>();
        playerZDiff = transform.position.z - playerController.transform.position.z;
    }

    void Update()
    {
        // Only z follows the player; x and y stay where the object was placed.
        transform.position = new Vector3(transform.position.x, transform.position.y, playerController.transform.position.z + playerZDiff);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (Utility.IsInLayer(collider.gameObject.layer, groundBoundsLayer))
        {
            Ground ground = collider.gameObject.transform.GetComponent<Ground>();
            ground.CameraBoundsEnter();
            // The callback lists are created lazily on first registration, so they stay null until
            // someone subscribes.
            if (groundEnterCallbacks != null && groundEnterCallbacks.Count > 0)
            {
                foreach (GroundEnterExitCallback groundEnterCallback in groundEnterCallbacks)
                {
                    groundEnterCallback(ground);
                }
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (Utility.IsInLayer(collider.gameObject.layer, groundBoundsLayer))
        {
            Ground ground = collider.gameObject.transform.GetComponent<Ground>();
            ground.CameraBoundsExit();
            if (groundExitCallbacks != null && groundExitCallbacks.Count > 0)
            {
                foreach (GroundEnterExitCallback groundExitCallback in groundExitCallbacks)
                {
                    groundExitCallback(ground);
                }
            }
        }
    }

    /// <summary>
    /// Registering the same delegate twice has no effect because of the Contains check; delegates
    /// made from the same method on the same instance compare equal.
    /// </summary>
    public void NotifyGroundEnter(GroundEnterExitCallback groundEnterCallback)
    {
        if (groundEnterCallbacks == null)
        {
            groundEnterCallbacks = new List<GroundEnterExitCallback>();
        }

        if (!groundEnterCallbacks.Contains(groundEnterCallback))
        {
            groundEnterCallbacks.Add(groundEnterCallback);
        }
    }

    /// <summary>
    /// Must be run with StartCoroutine; calling it directly only creates the iterator and removes
    /// nothing. Removal happens after a 0.1 second wait in scaled time.
    /// </summary>
    public IEnumerator UnNotifyGroundEnter(GroundEnterExitCallback groundEnterCallback)
	{
        yield return new WaitForSeconds(0.1f);
		if (groundEnterCallbacks == null)
        {
            yield break;
        }

		if (groundEnterCallbacks.Contains(groundEnterCallback))
        {
            groundEnterCallbacks.Remove(groundEnterCallback);
        }
    }

    public void NotifyGroundExit(GroundEnterExitCallback groundExitCallback)
    {
        if (groundExitCallbacks == null)
        {
            groundExitCallbacks = new List<GroundEnterExitCallback>();
        }

        if (!groundExitCallbacks.Contains(groundExitCallback))
        {
            groundExitCallbacks.Add(groundExitCallback);
        }
    }

	public IEnumerator UnNotifyGroundExit(GroundEnterExitCallback groundExitCallback)
    {
        yield return new WaitForSeconds(0.1f);
		if (groundExitCallbacks == null)
        {
            yield break;
        }

		if (groundExitCallbacks.Contains(groundExitCallback))
        {
            groundExitCallbacks.Remove(groundExitCallback);
        }
    }
}
