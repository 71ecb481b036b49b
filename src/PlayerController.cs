/*
 * The root component of the player object; it owns the selectable characters and routes calls to
 * whichever one is current. It caches the ground, hover and glider movement controllers on the
 * same GameObject and forwards reset and pause only to those that are enabled. SetCharacter must
 * be called before any method that uses currentCharacter, since that field stays null until then.
 * Hoverboard and glider skin choices are stored here so they can be reapplied when the character
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// Tag used to find this object and to recognise the player's collider in obstacle triggers.
    /// </summary>
    public static string TAG = "Player";

    private Rigidbody rigidbody;

    private PlayerGroundMovementController playerGroundMovementController;
    private PlayerHoverController playerHoverController;
    private PlayerGliderController playerGliderController;

    /// <summary>
    /// The last skins chosen; they default to the first enum values (Medium) until set.
    /// </summary>
    private CharacterController.HoverBoardSkin hoverBoardSkin;
    private CharacterController.GliderSkin gliderSkin;

    [SerializeField]
    private List<CharacterController> characters;
    private CharacterController currentCharacter;
    
    private Dictionary<CharacterController.Character, EnvironmentController.Environment> timeTravelLandingEnvironment;

    public CharacterController CurrentCharacter 
    {
        get
        {
            return currentCharacter;
        }
    }

    void Start () {

        playerGroundMovementController = GetComponent<PlayerGroundMovementController>();
        playerHoverController = GetComponent<PlayerHoverController>();
        playerGliderController = GetComponent<PlayerGliderController>();

        // Dictionary.Add throws if two entries in characters report the same Character value.
        timeTravelLandingEnvironment = new Dictionary<CharacterController.Character, EnvironmentController.Environment>();
        foreach (CharacterController character in characters)
        {
            timeTravelLandingEnvironment.Add(character.GetCharacter(), character.GetTimeTravelLandingEnvironment());
        }
        rigidbody = GetComponent<Rigidbody>();
	}

    public void EnablePlayer(bool enable)
    {
        currentCharacter.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Only enabled movement controllers are reset; disabled ones keep their state.
    /// </summary>
    public void Reset()
    {
        if (playerGroundMovementController.enabled)
        {
            playerGroundMovementController.Reset();
        }
        if (playerHoverController.enabled)
        {
            playerHoverController.Reset();
        }
        if (playerGliderController.enabled)
        {
            playerGliderController.Reset();
        }
    }

    public void Pause(bool pause)
    {
        if (playerGroundMovementController.enabled)
        {
            playerGroundMovementController.Pause(pause);
        }
        if (playerHoverController.enabled)
        {
            playerHoverController.Pause(pause);
        }
        if (playerGliderController.enabled)
        {
            playerGliderController.Pause(pause);
        }
        // The character's animators are paused no matter which movement controller is active.
        currentCharacter.Pause(pause);
    }

    /// <summary>
    /// Activates every entry whose Character matches and deactivates the rest; if several match,
    /// the last becomes currentCharacter. The movement controllers then re-read the new character's
    /// animator, and the stored skins are applied so the new model shows the same board and glider.
    /// </summary>
    public void SetCharacter(CharacterController.Character newCharacter)
    {
        foreach (CharacterController character in characters)
        {
            if (character.GetCharacter() == newCharacter)
            {
                currentCharacter = character;
                currentCharacter.gameObject.SetActive(true);
            }
            else
            {
                character.gameObject.SetActive(false);
            }
        }
        playerGroundMovementController.UpdateCharacter();
        playerHoverController.UpdateCharacter();
        playerGliderController.UpdateCharacter();
        currentCharacter.SetHoverBoardSkin(hoverBoardSkin);
        currentCharacter.SetGliderSkin(gliderSkin);
    }

    public void SetKinematic(bool enable)
    {
        rigidbody.isKinematic = enable;
    }

    public PlayerGroundMovementController GetPlayerGroundMovementController()
    {
        return playerGroundMovementController;
    }

    public PlayerHoverController GetPlayerHoverController()
    {
        return playerHoverController;
    }

    public PlayerGliderController GetPlayerGliderController()
    {
        return playerGliderController;
    }

    public Dictionary<Collectible.CollectibleType, bool> GetCollectibles()
    {
        return currentCharacter.GetCollectibles();
    }

    public Animator GetAnimator()
    {
        return currentCharacter.GetAnimator();
    }

    public void ShieldActive(bool active)
    {
        currentCharacter.ShieldActive(active);
    }

    public void BlinkShield()
    {
        currentCharacter.BlinkShield();
    }

    public VillainController GetVillain()
    {
        return currentCharacter.GetVillain();
    }

    /// <summary>
    /// Each character keeps its own environment index, so switching characters resumes that
    /// character's own sequence.
    /// </summary>
    public EnvironmentController.Environment GetNextEnvironment()
    {
        return currentCharacter.GetNextEnvironment();
    }

    public EnvironmentController.Environment GetTimeTravelLandingEnvironment(CharacterController.Character character)
    {
        // Throws KeyNotFoundException for a character not in the serialized list, since Start
        // builds the map from that list.
        return timeTravelLandingEnvironment[character];
    }

    /// <summary>
    /// Stored before being applied so that SetCharacter can reapply the choice to a character
    /// selected later.
    /// </summary>
    public void SetHoverBoardSkin(CharacterController.HoverBoardSkin hoverboardSkin)
    {
        hoverBoardSkin = hoverboardSkin;
        currentCharacter.SetHoverBoardSkin(hoverboardSkin);
    }

    public void SetGliderSkin(CharacterController.GliderSkin gliderSkin)
    {
        this.gliderSkin = gliderSkin;
        currentCharacter.SetGliderSkin(gliderSkin);
    }
}
