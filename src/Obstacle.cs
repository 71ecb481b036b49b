/*
 * A trigger volume that reports the player entering and leaving it to the scene's GameController,
 * along with this obstacle's configured type. The GameController is looked up by tag in Start, so
 * one must exist in the scene.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

    public enum ObstacleType{

        Jumpable,
        Slidable,
        Block,
        HoverSlidable,
        Hinder,
        Pit
    };

	private GameController gameController;

    [SerializeField]
    private ObstacleType obstacleType;

    public Vector3 Center
    {
        get
        {
            return transform.position;
        }
    }
    	void Start () {
	    
        gameController = GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();

	}
    

    void OnTriggerEnter(Collider collider)
    {
        // Only the player's collider counts; other objects crossing the trigger are ignored.
        if (collider.gameObject.CompareTag(PlayerController.TAG))
        {
            gameController.PlayerEnterObstacle(obstacleType);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.CompareTag(PlayerController.TAG))
        {
            gameController.PlayerExitObstacle(obstacleType);
        }
    }

    public ObstacleType GetObstacleType()
    {
        return obstacleType;
    }

    
}
