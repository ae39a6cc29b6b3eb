/*
 * Reusable yes/no confirmation dialog: a caller sets the prompt and both button callbacks with
 * SetComponents, calls Fade to show it, and the callbacks call Fade again to hide it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmProfilePanel : MonoBehaviour
{

    private static ConfirmProfilePanel instance;

    public static ConfirmProfilePanel MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ConfirmProfilePanel>();
            }

            return instance;
        }
    }

    [SerializeField]
    private TMP_Text title;
    [SerializeField]
    private Button yesButton, noButton;

    public void SetComponents(string title, UnityEngine.Events.UnityAction onYesClick, UnityEngine.Events.UnityAction onNoClick){
        this.title.text = title;
        // Old listeners are cleared first, so a reused panel runs only the latest caller's
        // callbacks.
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(onYesClick);
        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(onNoClick);
    }

    public void Fade(){
        gameObject.GetComponent<Fadeable>().Fade();
    }
}
