/*
 * Holds one environment's pool of ground prefabs and hands out fresh copies of them. Start sorts
 * the serialized grounds into lists keyed by each prefab's own difficulty level. GetGround then
 * picks a level at random from Easy up to the level set through SetDifficultyLevel, and clones a
 * random prefab from that level's list. GetStartGround and GetEndGround clone the single start and
 * end prefabs instead. Every clone is stamped with its ground type and this environment before it
 * is returned, so the caller can tell which environment and section each ground came from.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentController : MonoBehaviour
{
    public enum Environment
    {
        Lab = 0, WatchMakerStreet, Tunnel, Railway
    }
    public enum GroundType
    {
        Start = 0, Middle, End
    }
    public enum DifficultyLevel
    {
        Easy, Medium, Difficult, Hard
    }


    [SerializeField]
    private Environment environmentType;
    /// <summary>
    /// Distance budget that GroundController reads to decide when to leave this environment; after
    /// an environment switch it uses 90% of this value.
    /// </summary>
    [SerializeField]
    private long maxDistance;

    [SerializeField]
    private Ground startGround;
    [SerializeField]
    private Ground endGround;
    [SerializeField]
    private List<Ground> grounds;
    /// <summary>
    /// Built in Start with one list per difficulty that has at least one prefab; a level with no
    /// prefab gets no key at all.
    /// </summary>
    private Dictionary<DifficultyLevel, List<Ground>> difficultyGrounds;

    private DifficultyLevel difficultyLevel = DifficultyLevel.Easy;

    [SerializeField]
    private List<Collectible.CollectibleType> supportedCollectibles;

    public Environment EnvironmentType
    {
        get
        {
            return environmentType;
        }
    }

    public long MaxDistance
    {
        get
        {
            return maxDistance;
        }
    }

    void Start()
    {
        // The level is reset on every Start, so a SetDifficultyLevel call that lands before this
        // Start runs is lost.
        difficultyLevel = DifficultyLevel.Easy;
        
        difficultyGrounds = new Dictionary<DifficultyLevel, List<Ground>>();
        foreach(Ground ground in grounds)
        {
            // This local hides the serialized grounds field inside the loop body. It receives the
            // list for the prefab's level, which is created and added on first use.
            List<Ground> grounds = null;
            switch(ground.DifficultyLevel)
            {
                case DifficultyLevel.Easy:
                    {
                        if(!difficultyGrounds.ContainsKey(DifficultyLevel.Easy))
                        {
                            grounds = new List<Ground>();
                            difficultyGrounds.Add(DifficultyLevel.Easy, grounds);
                        }
                        else
                        {
                            grounds = difficultyGrounds[DifficultyLevel.Easy];
                        }
                    }
                    break;
                case DifficultyLevel.Medium:
                    {
                        if(!difficultyGrounds.ContainsKey(DifficultyLevel.Medium))
                        {
                            grounds = new List<Ground>();
                            difficultyGrounds.Add(DifficultyLevel.Medium, grounds);
                        }
                        else
                        {
                            grounds = difficultyGrounds[DifficultyLevel.Medium];
                        }
                    }
                    break;
                case DifficultyLevel.Difficult:
                    {
                        if (!difficultyGrounds.ContainsKey(DifficultyLevel.Difficult))
                        {
                            grounds = new List<Ground>();
                            difficultyGrounds.Add(DifficultyLevel.Difficult, grounds);
                        }
                        else
                        {
                            grounds = difficultyGrounds[DifficultyLevel.Difficult];
                        }
                    }
                    break;
                case DifficultyLevel.Hard:
                    {
                        if (!difficultyGrounds.ContainsKey(DifficultyLevel.Hard))
                        {
                            grounds = new List<Ground>();
                            difficultyGrounds.Add(DifficultyLevel.Hard, grounds);
                        }
                        else
                        {
                            grounds = difficultyGrounds[DifficultyLevel.Hard];
                        }
                    }
                    break;
            }
            // A prefab is added once for each time it appears in the serialized list, so listing
            // it twice doubles its chance in GetGround.
            grounds.Add(ground);
        }
    }

    public void SetDifficultyLevel(DifficultyLevel difficultyLevel)
    {
        this.difficultyLevel = difficultyLevel;
    }

    public Ground GetStartGround()
    {
        // Clones the prefab's whole GameObject and leaves the original untouched; the clone must
        // carry a Ground component.
        Ground ground = Object.Instantiate(startGround.gameObject).GetComponent<Ground>();
        ground.GroundType = GroundType.Start;
        ground.Environment = environmentType;
        return ground;
    }

    public Ground GetEndGround()
    {
        Ground ground = Object.Instantiate(endGround.gameObject).GetComponent<Ground>();
        ground.GroundType = GroundType.End;
        ground.Environment = environmentType;
        return ground;
    }

    /// <summary>
    /// Each level from Easy up to the current one is equally likely: Medium gives Easy or Medium at
    /// 1/2 each, Difficult gives 1/3 each and Hard gives 1/4 each. Easy needs no roll because level
    /// already defaults to Easy.
    /// </summary>
    public Ground GetGround()
    {
        DifficultyLevel level = DifficultyLevel.Easy;
        int selector = 0;
        switch(difficultyLevel)
        {
            case DifficultyLevel.Medium:
                {
                    // Random.Range with int arguments excludes the upper bound, so this yields 0
                    // or 1.
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        level = DifficultyLevel.Easy;
                    }
                    else
                    {
                        level = DifficultyLevel.Medium;
                    }
                }
                break;
            case DifficultyLevel.Difficult:
                {
                    selector = UnityEngine.Random.Range(0, 3);
                    if(selector == 0)
                    {
                        level = DifficultyLevel.Easy;
                    }
                    else if(selector == 1)
                    {
                        level = DifficultyLevel.Medium;
                    }
                    else
                    {
                        level = DifficultyLevel.Difficult;
                    }
                }
                break;
            case DifficultyLevel.Hard:
                {
                    selector = UnityEngine.Random.Range(0, 4);
                    if (selector == 0)
                    {
                        level = DifficultyLevel.Easy;
                    }
                    else if (selector == 1)
                    {
                        level = DifficultyLevel.Medium;
                    }
                    else if(selector == 2)
                    {
                        level = DifficultyLevel.Difficult;
                    }
                    else
                    {
                        level = DifficultyLevel.Hard;
                    }
                }
                break;
        }
        // Throws if the chosen level has no prefab; difficultyGrounds is also null until Start has
        // run.
        List<Ground> grounds = difficultyGrounds[level];
        // Picks uniformly among the prefabs of that level; for example, three Medium prefabs give
        // each a 1/3 chance once Medium is chosen.
        Ground ground = Object.Instantiate(grounds[Random.Range(0, grounds.Count)].gameObject).GetComponent<Ground>();
        ground.GroundType = GroundType.Middle;
        ground.Environment = environmentType;
        return ground;
    }

    public List<Collectible.CollectibleType> GetSupportedCollectibles()
    {
        // Returns the serialized list itself, so any change a caller makes to it is seen here too.
        return supportedCollectibles;
    }
}
