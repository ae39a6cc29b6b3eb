/*
 * Top-level save record. The constructor stores the current save path as the continue path and
 * creates an empty event list, leaving profile and player data null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SaveData
{
    public string MyContinuePath { get; set; }
    public ProfileData MyProfileData { get; set; }
    public PlayerData MyPlayerData { get; set; }
    public List<EventData> MyEvents { get; set; }

    public SaveData()
    {
        MyContinuePath = GameManager.MyInstance.GetCurrentSavePath();
        MyEvents = new List<EventData>();
    }
}
