/*
 * Drives the main menu: the title-screen start, panel navigation, and the transitions into the
 * World and Intro scenes. A stack of Fadeable panels records the path taken, starting with the
 * main menu, so ReturnToPreviousPanel can step back one panel at a time. GameManager.menuStarted
 * records whether the title intro already ran, so a later visit skips it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    private static MenuManager instance;

    public static MenuManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MenuManager>();
            }

            return instance;
        }
    }

    #region MenuComponents

    #region Panels

    [SerializeField]
    private Fadeable pressKeyText, mainButtons, secundaryButtons;

    [SerializeField]
    private Fadeable mainMenuPanel, difficultyPanel, savesPanel, loadsPanel;

    [SerializeField]
    private CanvasGroup continueButton, loadGameButton;

    [SerializeField]
    private GameObject logo;

    [SerializeField]
    private Vector3 targetLogoPos;

    /// <summary>
    /// The top of the stack is the panel currently shown. Each Show method pushes its panel only
    /// inside the callback given to Fade for the panel being left.
    /// </summary>
    private Stack<Fadeable> panels = new Stack<Fadeable>();

    #endregion

    #region DifficultyPanel Components

    [SerializeField]
    private string musicName;

    [Header("Diffculty Panel")]
    public GameObject difficultyToolip;

    [SerializeField]
    private Animator bgAnimator;

    [SerializeField]
    private ParticleSystem firePSRight, firePSLeft;

    [SerializeField]
    private Button[] difficultyButtons;

    #endregion

    #region ProfilesPanel



    [Header("Profiles Panel")]
    [SerializeField]
    private ProfileButton[] profiles;

    #endregion
    #endregion

    #region GlitchEffect
    [SerializeField]
    private GlitchEffect[] glitchables;
    [Header("Glitch Settings")]
    [SerializeField]
    private float intensity, duration = 1.5f;
    [SerializeField]
    private Vector2 maxOffset = new Vector2(20, 20);
    #endregion


    public GameObject screenCover;
    private void Start()
    {
        SFXManager.MyInstance.PlayMusic(musicName);

        if (GameManager.MyInstance.menuStarted)
        {
            SkipStart();
        }

        panels.Push(mainMenuPanel);

        SetEnableButton(continueButton, SaveManager.MyInstance.IsAnyGameSaved());
        SetEnableButton(loadGameButton, SaveManager.MyInstance.IsAnyGameSaved());
    }

    private void Update()
    {
        HidePressKeyText();
    }

    #region Button Methods
    public void ContinueGame()
    {
        // The continue path comes from SaveManager. The screen cover and scene change happen in
        // the callback given to PlayVideo.
        GameManager.MyInstance.SetCurrentSavePath(SaveManager.MyInstance.GetContinuePath());

        VideoManager.MyInstance.PlayVideo(0, delegate
        {
            screenCover.SetActive(true);
            SceneChanger.MyInstance.ChangeScene("World");
        });
    }

    public void FreezeEnviroment()
    {
        bgAnimator.enabled = false;
        firePSRight.Pause();
        firePSRight.Stop();
        firePSLeft.Pause();
        firePSLeft.Stop();
        SFXManager.MyInstance.StopMusic();
        // Locking the difficulty buttons keeps further clicks from reaching them while the glitch
        // runs.
        foreach (var item in difficultyButtons)
        {
            item.interactable = false;
        }

        // Every glitchable runs the same effect, but only the first carries the callback that
        // plays video 0 and loads "Intro". With an empty array, no scene change starts.
        for (int i = 0; i < glitchables.Length; i++)
        {
            if (i == 0)
            {
                glitchables[i].StartGlitch(duration, intensity, maxOffset, null, delegate
                {
                    
                    VideoManager.MyInstance.PlayVideo(0, delegate
                    {
                        screenCover.SetActive(true);
                        SceneChanger.MyInstance.ChangeScene("Intro");
                    });
                });
            }
            else
            {
                glitchables[i].StartGlitch(duration, intensity, maxOffset);
            }
        }

    }
    
    #endregion

    #region Start methods

    private void SkipStart()
    {
        // Snaps the logo straight to its end position and a 2x2 scale, and hides the press-key
        // text and shows the main buttons at once instead of animating them.
        logo.GetComponent<Animator>().enabled = false;
        logo.GetComponent<Moveable>().MoveInstantly(targetLogoPos);
        logo.GetComponent<Moveable>().ScaleInstantly(new Vector3(2, 2, 1));
        pressKeyText.FadeInstantly();
        mainButtons.FadeInstantly();
    }

    /// <summary>
    /// Fires once: it needs a non-mouse key (mouse buttons 0 to 2 are excluded) while the press-key
    /// text is shown and before menuStarted is set. Setting the flag blocks repeats.
    /// </summary>
    private void HidePressKeyText()
    {
        //Check if user pressed a key different from mouse
        if (Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2) && pressKeyText.IsShown
            && !GameManager.MyInstance.menuStarted)
        {
            GameManager.MyInstance.menuStarted = true;
            // The logo moves at speed 1.2 only in the Fade callback, after the press-key text
            // fade.
            pressKeyText.Fade(delegate
            {
                MoveLogo(1.2f);
            });

        }
    }

    private void MoveLogo(float speed)
    {
        //Move logo
        logo.GetComponent<Moveable>().SmoothMovement(targetLogoPos, speed, delegate
        {
            //On end movement
            SFXManager.MyInstance.PlaySound("glitch");
            logo.GetComponent<Animator>().SetBool("Shrink", true);

        }, delegate
        {
            // The main buttons fade from the second callback of SmoothMovement, separate from the
            // glitch sound and the shrink in the first.
            mainButtons.Fade();
        });
    }
    #endregion

    #region Panel Methods
    public void ShowDifficultyPanel()
    {
        // This is reached from the saves panel, so it fades savesPanel rather than the stack top.
        // After ShowSavesPanel and then this method, the stack holds main, saves, difficulty.
        savesPanel.Fade(null, delegate { FadeDifficultyPanel(); panels.Push(difficultyPanel); });
    }

    public void ShowSavesPanel()
    {
        secundaryButtons.Fade();
        mainMenuPanel.Fade(null, delegate { FadeSavesPanel(); panels.Push(savesPanel); });
    }

    public void ShowLoadsPanel()
    {
        secundaryButtons.Fade();
        mainMenuPanel.Fade(null, delegate { FadeLoadsPanel(); panels.Push(loadsPanel); });
    }

    public void ReturnToPreviousPanel()
    {
        SetEnableButton(continueButton, SaveManager.MyInstance.IsAnyGameSaved());
        SetEnableButton(loadGameButton, SaveManager.MyInstance.IsAnyGameSaved());
        // Fades the top panel, then in its callback pops it and fades the new top. For example,
        // with main, saves, difficulty, the difficulty panel fades and is popped, then saves fades
        // back. The button states are refreshed first because a save may have been deleted in the
        // panel being left.
        panels.Peek().Fade(null, delegate { panels.Pop(); panels.Peek().Fade(); });

    }
    #endregion

    #region Fade methods
    public void FadeEntity(Fadeable entity)
    {
        entity.Fade();
    }

    public void FadeDifficultyPanel()
    {
        difficultyPanel.Fade();
    }

    public void FadeSavesPanel()
    {
        savesPanel.Fade();
    }

    public void FadeLoadsPanel()
    {
        loadsPanel.Fade();
    }
    #endregion

    private void SetEnableButton(CanvasGroup button, bool isEnabled)
    {
        button.interactable = isEnabled;
        button.blocksRaycasts = isEnabled;
        // Disabled buttons stay visible at half alpha but take neither input nor raycasts.
        button.alpha = isEnabled ? 1 : .5f;
    }


    public void EnableProfileButtons()
    {
        foreach (var item in profiles)
        {
            item.Enable();
        }
    }

    public void DisableProfileButtons()
    {
        foreach (var item in profiles)
        {
            item.Disable();
        }
    }
}
