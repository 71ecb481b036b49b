/*
 * Abstract base for a mission's scene logic. It holds inspector-assigned references to the game,
 * player, camera, ground and bounds controllers. It declares hooks a subclass fills for level
 * images, environment choice, ground population, player swaps and time travel.
 */
using UnityEngine;


public abstract class MissionController : MonoBehaviour {
	public enum Missions 
	{
		Mission_1=0,     
		Mission_2=1,    
		
	}



    public delegate void IntroFinished();

	[SerializeField]
    protected GameController gameController;
    [SerializeField]
    protected PlayerController playerController;
    [SerializeField]
    protected CameraController cameraController;
    [SerializeField]
    protected GroundController groundController;
    [SerializeField]
    protected PlayerBounds playerBounds;

    /// <summary>
    /// Shared with subclasses; Mission2 keeps it set while an environment switch is held back.
    /// </summary>
    protected bool environmentUpdatePending=false;
    
    public abstract Sprite GetLevelLoaderImage();
    public abstract PlayerController GetPlayerController();
	public abstract void GetEnvironmentProperties(ref EnvironmentController.Environment environment, ref EnvironmentController.DifficultyLevel difficultyLevel,  ref bool instantiateInitGround, ref Vector3 startPos);
	public abstract EnvironmentController.Environment EnvironmentDistanceReached(EnvironmentController.Environment oldEnvironment);
	/// <summary>
	/// Default no-op; Mission2 overrides it to track time travel.
	/// </summary>
	public virtual void PlayerTravelTime(bool active)
    {

    }

    public virtual void ShowClockPartsCollection()
    {

    }

	public abstract EnvironmentController.Environment GetTimeTravelEnvironment ();
    /// <summary>
    /// Defaults to the current character's TimeTravelCharacter and the player's villain.
    /// </summary>
    public virtual CharacterController.Character GetTimeTravelHeroCharacter()
    {
        return playerController.CurrentCharacter.TimeTravelCharacter;
    }

    public virtual VillainController GetTimeTravelVillainCharacter()
    {
        return playerController.GetVillain();
    }

    public abstract void GroundGenerated(Ground ground);
    public abstract void PlayerChanged(PlayerController playerController);
}
