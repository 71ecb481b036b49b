/*
 * Drives a scene-transition overlay and a looping background track. LoadLevel plays the overlay
 * animation, blocks UI input and fades the music out. After loadTime seconds it destroys the
 * parent object, frees unused assets and loads the scene by build index. OnLevelWasLoaded then
 * lifts the input block and hides the overlay. Awake records the running platform in a static
 * field that GetPlatform reads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class LevelLoader : MonoBehaviour
{

    [SerializeField]
    private GameObject parent;

    /// <summary>
    /// Static, so GetPlatform answers without an instance; platforms not listed in Awake's switch
    /// leave it at its prior or default value.
    /// </summary>
    static Platform
    platform;



    private Animator animator;

    private CanvasGroup canvasGroup;

    private float timeElapsed = 0;

    public float loadTime = 1f;

    /// <summary>
    /// Static, so every LevelLoader shares it; LoadBGM creates it on the first PlayBGM(true), and
    /// later calls reuse it.
    /// </summary>
    private static AudioSource bgmAs;

    [SerializeField]
    private bool playBGM = false;

    private float BGMVolume = 1;

    [SerializeField]
    private Image loadImage;

    [SerializeField]
    private string showStr = "Show";

    [SerializeField]
    private string loadingStr = "Loading";

    [SerializeField]
    private string hideStr = "Hide";


    /// <summary>
    /// Enabling creates the source on first use, starts playback and fades in; disabling fades out
    /// and pauses at zero. Both fades do nothing while playBGM is false.
    /// </summary>
    public void PlayBGM(bool enable)
    {
        if(enable)
        {
            if(bgmAs==null)
            {
                LoadBGM();
            }

            Debug.Log("now playing..");
            bgmAs.Play();
            StartCoroutine(IncreaseVolume(1));
        }
        else
        {
            StartCoroutine(IncreaseVolume(-1));
        }
    }

    void Awake()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                platform = Platform.Android;
                break;

            case RuntimePlatform.IPhonePlayer:
                platform = Platform.iOS;
                break;

            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                platform = Platform.PC;
                break;

            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
                platform = Platform.WEB;
                break;
        }

        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.interactable = false;
    }

    public void ShowLoading(bool show,bool showImmediate)
    {
        if (show)
        {
            // A zero-length CrossFade switches state at once; showImmediate jumps straight to the
            // loading state and skips the show state.
            if (!showImmediate)
                animator.CrossFade(showStr, 0);
            else
                animator.CrossFade(loadingStr, 0);
        }
        else 
            animator.CrossFade(hideStr, 0);
    }

    void Start()
    {
        QualitySettings.antiAliasing = 0;
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 120;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PlayBGM(playBGM);
    }

    public static Platform GetPlatform()
    {
        return platform;
    }


    /// <summary>
    /// value is +1 or -1, changing volume by 0.025 per frame within 0..BGMVolume, so a fade from 0
    /// to 1 takes 40 frames. StartCoroutine runs this up to its first yield immediately, so
    /// LoadLevel's fade-out passes the playBGM check before playBGM is cleared.
    /// </summary>
    IEnumerator IncreaseVolume(int value)
    {
        if (!playBGM)
            yield break;
        
        while (true)
        {
            bgmAs.volume += value * 0.025f;
            bgmAs.volume = Mathf.Clamp(bgmAs.volume, 0, BGMVolume);

            if (value < 0)
            {
                if (bgmAs.volume <= 0)
                {
                    bgmAs.Pause();
                    break;
                }
            }
            else if (bgmAs.volume >= BGMVolume)
                break;

            yield return null;
        }


    }


    /// <summary>
    /// Starts muted so the first fade-in rises from zero.
    /// </summary>
    void LoadBGM()
    {
        bgmAs = gameObject.AddComponent<AudioSource>();
        bgmAs.clip = (AudioClip)Resources.Load("SFX/Hud_Bgm");
        bgmAs.volume = 0;
        bgmAs.loop = true;
        Debug.Log("Level loader: BGM loaded.");
    }





    public void LoadLevel(Level level,bool loadWithAnimation)
    {
        Debug.Log("Loading level..");
        ShowLoading(loadWithAnimation, false);
        // Keeps UI under the overlay from taking input until OnLevelWasLoaded clears it.
        canvasGroup.blocksRaycasts = true;
        StartCoroutine(IncreaseVolume(-1));
        playBGM = false;

        StartCoroutine(WaitAndLoadLevel((int)level,loadTime));
    }

    /// <summary>
    /// Waits out the overlay animation, destroys parent so its assets lose their references, then
    /// unloads them and collects before loading the scene whose build index is the Level value.
    /// </summary>
    IEnumerator WaitAndLoadLevel(int level,float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(parent);
        parent = null;

        Resources.UnloadUnusedAssets();
        GC.Collect();

        Application.LoadLevel(level);
    }




    /// <summary>
    /// Unity calls this after a scene loads.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        Resources.UnloadUnusedAssets();
        canvasGroup.blocksRaycasts = false;
        ShowLoading(false, false);
    }


    public void SetLoadImage(Sprite image)
    {
        loadImage.sprite = image;
    }

}
