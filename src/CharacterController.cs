/*
 * Holds one playable character's setup and visuals: the collectibles it can pick up, its villain,
 * the environments it cycles through, its time-travel data, and its character and shield
 * animators. Start must run before the other members are useful, because it finds the hoverboard
 * and glider materials and builds the collectibles map. The player controller switches between
 * several of these objects. It forwards pause, shield and skin calls to the active one, which then
 * changes animator speed, plays shield states by name or swaps textures on the materials it found.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterController : MonoBehaviour
{
    public enum Character
    {
        Mani,
        Sethuraman
    }

    public enum HoverBoardSkin
    {
        Medium,
        Fast,
        SuperFast
    }

    public enum GliderSkin
    {
        Medium,
        Fast,
        SuperFast
    }


    /// <summary>
    /// Shield animator state names; they must match states in the shield Animator Controller, since
    /// CrossFade and IsName look them up by name.
    /// </summary>
    private const string SHIELD_SHOW_STATE = "show";
    private const string SHIELD_BLINK_STATE = "blink";
    private const string SHIELD_HIDE_STATE = "hide";

    /// <summary>
    /// Material names searched for in Start; Unity gives a renderer's instantiated material copies
    /// an " (Instance)" suffix, so both forms are accepted.
    /// </summary>
    private const string hbMaterialName = "hoverboard_new";
    private const string gMaterialName = "Gliders";

    [SerializeField]
    private Character character;

    [SerializeField]
    private VillainController villain;

    [SerializeField]
    private List<Collectible.CollectibleType> collectiblesList;
    /// <summary>
    /// Built in Start with one entry per CollectibleType value, where true means the value appears
    /// in collectiblesList; null until Start runs.
    /// </summary>
    private Dictionary<Collectible.CollectibleType, bool> collectibles;

    [SerializeField]
    private Animator characterAnimator;
    [SerializeField]
    private Animator shieldAnimator;

    [SerializeField]
    private Character timeTravelCharacter;
    [SerializeField]
    private List<EnvironmentController.Environment> environments;
    /// <summary>
    /// Starts at -1 so the first GetNextEnvironment call advances to index 0.
    /// </summary>
    private int environmentIndex = -1;
    [SerializeField]
    private EnvironmentController.Environment timeTravelLandingEnvironment;

    [SerializeField]
    private Renderer hbRenderer;
    [SerializeField]
    private SkinnedMeshRenderer gRenderer;
    private Material hbMaterial;
    private Material gMaterial;
    [SerializeField]
    private Texture hbMedium;
    [SerializeField]
    private Texture hbFast;
    [SerializeField]
    private Texture hbSuperFast;
    [SerializeField]
    private Texture gMedium;
    [SerializeField]
    private Texture gFast;
    [SerializeField]
    private Texture gSuperFast;

    public Character TimeTravelCharacter
    {
        get
        {
            return timeTravelCharacter;
        }
    }
    

    public Character GetCharacter()
    {
        return character;
    }

    public Dictionary<Collectible.CollectibleType, bool> GetCollectibles()
    {
        return collectibles;
    }

    public Animator GetAnimator()
    {
        return characterAnimator;
    }

    /// <summary>
    /// Speed 0 freezes both animators on their current frame; speed 1 resumes at normal rate.
    /// </summary>
    public void Pause(bool pause)
    {
        if (pause)
        {
            characterAnimator.speed = 0;
            shieldAnimator.speed = 0;
        }
        else
        {
            characterAnimator.speed = 1;
            shieldAnimator.speed = 1;
        }
    }
	
	void Start () 
    {
        
        if (hbRenderer != null)
        {
            for(int i = 0; i < hbRenderer.materials.Length; ++i)
            {
                // Stops at the first matching material, so the renderer's other materials are left
                // alone.
                if(hbRenderer.materials[i].name == hbMaterialName || hbRenderer.materials[i].name == (hbMaterialName + " (Instance)"))
                {
                    hbMaterial = hbRenderer.materials[i];
                    break;
                }
            }
        }

        if (gRenderer != null)
        {
            for(int i = 0; i < gRenderer.materials.Length; ++i)
            {
                if(gRenderer.materials[i].name == gMaterialName || gRenderer.materials[i].name == (gMaterialName + " (Instance)"))
                {
                    gMaterial = gRenderer.materials[i];
                    break;
                }
            }
        }

        collectibles = new Dictionary<Collectible.CollectibleType, bool>();
        // Example: with enum values A, B, C and collectiblesList holding B twice, the map becomes
        // A false, B true, C false; duplicates in the list change nothing.
        Collectible.CollectibleType[] collectibleValues = (Collectible.CollectibleType[])System.Enum.GetValues(typeof(Collectible.CollectibleType));
        
        foreach (Collectible.CollectibleType collectibleValue in collectibleValues)
        {
            bool found = false;
            foreach (Collectible.CollectibleType c in collectiblesList)
            {
                if(c == collectibleValue)
                {
                    found = true;
                    break;
                }
            }
            collectibles.Add(collectibleValue, found);
        }

	}

    public void ShieldActive(bool active)
    {
        if (active)
        {
            shieldAnimator.CrossFade(SHIELD_SHOW_STATE, 0);
        }
        else
        {
            shieldAnimator.CrossFade(SHIELD_HIDE_STATE, 0);
        }
    }

    public void BlinkShield()
    {
        // Starts the blink only when the base layer is not already in it, so calling this every
        // frame does not keep restarting the blink from its first frame.
        if (!shieldAnimator.GetCurrentAnimatorStateInfo(0).IsName(SHIELD_BLINK_STATE))
        {
            shieldAnimator.CrossFade(SHIELD_BLINK_STATE, 0);
        }
    }

    public VillainController GetVillain()
    {
        return villain;
    }

    public void ResetEnvironment()
    {
        environmentIndex = -1;
    }

    /// <summary>
    /// Cycles through the serialized list: with three environments, successive calls return indices
    /// 0, 1, 2, 0, 1. An empty list makes the index access throw.
    /// </summary>
    public EnvironmentController.Environment GetNextEnvironment()
    {
        environmentIndex++;
        if (environmentIndex >= environments.Count)
        {
            environmentIndex = 0;
        }
        return environments[environmentIndex];
    }

    public EnvironmentController.Environment GetTimeTravelLandingEnvironment()
    {
        return timeTravelLandingEnvironment;
    }

    public void SetHoverBoardSkin(HoverBoardSkin hoverboardSkin)
    {
        // No matching material was found in Start, or no renderer was assigned, so there is
        // nothing to retexture.
        if(hbMaterial == null) {
            return;
        }

        switch (hoverboardSkin)
        {
            case HoverBoardSkin.Medium:
                hbMaterial.mainTexture = hbMedium;
                break;
            case HoverBoardSkin.Fast:
                hbMaterial.mainTexture = hbFast;
                break;
            case HoverBoardSkin.SuperFast:
                hbMaterial.mainTexture = hbSuperFast;
                break;
        }
    }

    public void SetGliderSkin(GliderSkin gliderSkin)
    {
        if(gMaterial == null) {
            return;
        }

        switch (gliderSkin)
        {
            case GliderSkin.Medium:
                gMaterial.mainTexture = gMedium;
                break;
            case GliderSkin.Fast:
                gMaterial.mainTexture = gFast;
                break;
            case GliderSkin.SuperFast:
                gMaterial.mainTexture = gSuperFast;
                break;
        }
    }
}
