/*
 * New-game slot button. Clicking an empty slot opens the difficulty panel and makes this slot the
 * current save path. Clicking a filled slot first asks through ConfirmProfilePanel, then deletes
 * the save and does the same. While the confirm panel is up, MenuManager disables every profile
 * button, and both answers re-enable them and fade the panel out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileButton : UIButton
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
        buttonComp.onClick.AddListener(delegate
        {          
            // The path checked is GameManager's formatting of ID, the same one GetMyPath returns.
            if (SaveSystem.PathExists(GameManager.MyInstance.FormatPathID(ID)))
            {
                    ConfirmToReplace();
            }
            else
            {
                MenuManager.MyInstance.ShowDifficultyPanel();
                GameManager.MyInstance.SetCurrentSavePath(GameManager.MyInstance.FormatPathID(ID));
            }
        });

        UpdateProfile();
    }

    /// <summary>
    /// In the editor every ProfileButton in the scene reacts to X, so one press deletes all slots at once.
    /// </summary>
    private void Update() {
            if(Application.isEditor && Input.GetKeyDown(KeyCode.X))
            {
                DeleteMyPath();
            }
    }

    private void UpdateProfile()
    {
        // Re-run after each delete, so the slot switches to its empty look right away.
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

    /// <summary>
    /// Deletes the file at this slot's path and refreshes the display. The editor X shortcut and
    /// both confirm flows go through here.
    /// </summary>
    public void DeleteMyPath()
    {
        SaveSystem.DeletePath(GetMyPath());
        UpdateProfile();
    }

    public void ConfirmToDelete(){
        MenuManager.MyInstance.DisableProfileButtons();
        // The panel is configured before the closing Fade call shows it. The no callback only
        // re-enables the buttons and hides the panel.
        ConfirmProfilePanel.MyInstance.SetComponents("¿Estas seguro que quieres borrar la partida " + ID + "?",delegate{
            DeleteMyPath();
            ConfirmProfilePanel.MyInstance.Fade();
            MenuManager.MyInstance.EnableProfileButtons();
        }, delegate{
            MenuManager.MyInstance.EnableProfileButtons();
            ConfirmProfilePanel.MyInstance.Fade();
        });
        ConfirmProfilePanel.MyInstance.Fade();
    }

    public void ConfirmToReplace(){
        MenuManager.MyInstance.DisableProfileButtons();
        ConfirmProfilePanel.MyInstance.SetComponents("¿Estas seguro que quieres reemplazar la partida " + ID + "?",delegate{
            // Replacing deletes the old save first, then follows the same steps as an empty-slot
            // click.
            DeleteMyPath();
            MenuManager.MyInstance.ShowDifficultyPanel();
            GameManager.MyInstance.SetCurrentSavePath(GameManager.MyInstance.FormatPathID(ID));
            ConfirmProfilePanel.MyInstance.Fade();
            MenuManager.MyInstance.EnableProfileButtons();
        }, delegate{
            MenuManager.MyInstance.EnableProfileButtons();
            ConfirmProfilePanel.MyInstance.Fade();
        });
        ConfirmProfilePanel.MyInstance.Fade();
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
        content.alpha = 0;
        content.interactable = false;
        content.blocksRaycasts = false;
    }

    public void Disable(){
        // A disabled slot stays half visible and ignores input and raycasts until Enable restores
        // it.
        gameObject.GetComponent<CanvasGroup>().alpha = .5f;
        gameObject.GetComponent<CanvasGroup>().interactable = false;
        gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void Enable(){
        gameObject.GetComponent<CanvasGroup>().alpha = 1;
        gameObject.GetComponent<CanvasGroup>().interactable = true;
        gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    
}
