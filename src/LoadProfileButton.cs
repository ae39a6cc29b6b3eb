/*
 * Save-slot button for loading a game. At Start it shows either the "existing" or the "new"
 * content group, depending on whether a save file exists at the path built from ID. Clicking it
 * enters the World scene only for a slot that has a file.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadProfileButton : UIButton
{
    public string ID;

    [SerializeField]
    private Text title;
    [SerializeField]
    private Text date;
    [SerializeField]
    private Text difficulty;
    [SerializeField]
    private CanvasGroup newContent;
    [SerializeField]
    private CanvasGroup existentContent;
    
    public void SetCurrentProfileId()
    {
        GameManager.MyInstance.SetCurrentSavePath(GameManager.MyInstance.FormatPathID(ID));
    }

    private void Start()
    {
        buttonComp = GetComponent<Button>();
        // An empty slot ignores the click. A filled one becomes the current save path, then video
        // 0 plays and its callback covers the screen and loads "World".
        buttonComp.onClick.AddListener(delegate
        {
            if (SaveSystem.PathExists(GetMyPath()))
            {
                GameManager.MyInstance.SetCurrentSavePath(GameManager.MyInstance.FormatPathID(ID));
                VideoManager.MyInstance.PlayVideo(0, delegate
                {
                    MenuManager.MyInstance.screenCover.SetActive(true);
                    SceneChanger.MyInstance.ChangeScene("World");
                });
            }
        });

        UpdateProfile();
    }

    private void UpdateProfile()
    {
        // A filled slot reads its save to show the name plus ID, the last-saved day/month/year and
        // the difficulty.
        if (SaveSystem.PathExists(GetMyPath()))
        {
            var profile = SaveManager.MyInstance.Load(GetMyPath()).MyProfileData;
            title.text = profile.MyName + " " + ID;
            date.text = "Ultima vez guardado: " + profile.MyDay + "/" + profile.MyMonth + "/" + profile.MyYear;
            difficulty.text = "Dificultad: " + profile.MyDifficulty;
            HideContent(newContent);
            ShowContent(existentContent);
        }
        else
        {
            HideContent(existentContent);
            ShowContent(newContent);
        }
    }

    private string GetMyPath()
    {
        return GameManager.MyInstance.FormatPathID(ID);
    }

    void ShowContent(CanvasGroup content)
    {
        content.alpha = 1;
        content.interactable = true;
        content.blocksRaycasts = true;
    }

    void HideContent(CanvasGroup content)
    {
        // Hidden groups also stop taking input and raycasts, so the invisible group cannot be
        // clicked.
        content.alpha = 0;
        content.interactable = false;
        content.blocksRaycasts = false;
    }

}
