/*
 * A trigger volume that tells the GameController when the player enters or leaves it. It passes
 * along the action to perform, whether to play it at a fixed spot, and that spot's Transform. The
 * GameController is found by tag in Start.
 */
using UnityEngine;

public class ObstacleAction : MonoBehaviour 
{
    public enum ObstacleActionType
    {
        JumpNormal,
        JumpSomersault,
        JumpHandOverBlock,
        SlideNormal,
        SlideCameraDown,
        HoverBendBack
    }

    private GameController gameController;
    public ObstacleActionType obstacleActionType;
    [SerializeField]
    private bool animateOnPosition;
    [SerializeField]
    private Transform animationPosition;

	void Start () 
    {
        gameController = GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
	}
    

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag(PlayerController.TAG))
        {
            // animationPosition is passed through as is, even when animateOnPosition is false.
            gameController.PlayerEnterObstacleAction(obstacleActionType, animateOnPosition, animationPosition);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.CompareTag(PlayerController.TAG))
        {
            gameController.PlayerExitObstacleAction(obstacleActionType);
        }
    }
}
