using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads and writes the slots' saves.
/// </summary>
public class SaveManager : MonoBehaviour
{
    private static SaveManager instance;

    public static SaveManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SaveManager>();
            }
            return instance;
        }
    }

    public SaveData Load(string path)
    {
        return SaveSystem.Load(path);
    }

    /// <summary>
    /// Keeps the slot's name and difficulty; the date, player and events are taken now.
    /// </summary>
    public void Save(string path, EventZone[] events)
    {
        ProfileData slotProfile = Load(path).MyProfileData;
        SaveData data = new SaveData();
        data.MyProfileData = new ProfileData();
        data.MyProfileData.MyName = slotProfile.MyName;
        data.MyProfileData.SetDifficulty(slotProfile.MyDifficulty);
        data.MyPlayerData = new PlayerData();
        foreach (var item in events)
        {
            data.MyEvents.Add(new EventData(item.ID, item.alreadyShown));
        }
        SaveSystem.Save(path, data);
    }

    /// <summary>
    /// Called by the difficulty buttons: writes the current slot's first save, a profile with the
    /// chosen difficulty and no player data.
    /// </summary>
    public void NewSave(string difficulty)
    {
        SaveData data = new SaveData();
        data.MyProfileData = new ProfileData();
        data.MyProfileData.SetDifficulty(difficulty);
        SaveSystem.Save(GameManager.MyInstance.GetCurrentSavePath(), data);
    }

    public bool IsAnyGameSaved()
    {
        return GetSavePaths().Length > 0;
    }

    /// <summary>
    /// The continue path of the save written last.
    /// </summary>
    public string GetContinuePath()
    {
        return Load(GetSavePaths().OrderBy(File.GetLastWriteTimeUtc).Last()).MyContinuePath;
    }

    private string[] GetSavePaths()
    {
        string pattern = GameManager.MyInstance.FormatPathID("*");
        return Directory.GetFiles(Path.GetDirectoryName(pattern), Path.GetFileName(pattern));
    }
}
