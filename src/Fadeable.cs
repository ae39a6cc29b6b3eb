/*
 * Fade flips the shown state and its clickability at once, and Update then moves alpha toward the
 * new state each frame, calling onEnd when it arrives.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shows or hides its CanvasGroup; it takes clicks only while shown.
/// </summary>
public class Fadeable : MonoBehaviour
{
    [SerializeField]
    private float fadeTime = .25f;
    private CanvasGroup canvasGroup;
    private bool fading;
    private UnityAction onEnd;

    public bool IsShown { get; private set; }

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // Takes the starting state from the alpha the scene set, so a group at alpha 0 starts
        // hidden and unclickable.
        SetShown(canvasGroup.alpha > 0);
    }

    /// <summary>
    /// Toggles between shown and hidden over fadeTime seconds.
    /// </summary>
    public void Fade(UnityAction onStart = null, UnityAction onEnd = null)
    {
        SetShown(!IsShown);
        this.onEnd = onEnd;
        fading = true;
        onStart?.Invoke();
    }

    public void FadeInstantly()
    {
        SetShown(!IsShown);
        canvasGroup.alpha = IsShown ? 1 : 0;
    }

    private void SetShown(bool isShown)
    {
        IsShown = isShown;
        canvasGroup.interactable = isShown;
        canvasGroup.blocksRaycasts = isShown;
    }

    private void Update()
    {
        if (!fading)
        {
            return;
        }
        // Alpha moves by deltaTime / fadeTime each frame: with 0.02 s frames and fadeTime 0.25,
        // that is 0.08 a frame, so a full fade ends on the 13th frame.
        canvasGroup.alpha = Mathf.Clamp01(canvasGroup.alpha + (IsShown ? 1 : -1) * Time.deltaTime / fadeTime);
        if (canvasGroup.alpha == (IsShown ? 1 : 0))
        {
            fading = false;
            onEnd?.Invoke();
        }
    }
}
