/*
 * Restores a saved game into the scene when enabled. It loads the SaveData at GameManager's
 * current save path, then applies the player's position, facing and companions, the camera, and
 * the shown state of each EventZone. Save writes back to the same path using the EventZone array
 * found in OnEnable, so OnEnable must run before Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadScript : MonoBehaviour
{
    EventZone[] events;
    void OnEnable()
    {
        events = FindObjectsOfType<EventZone>();
        SaveData data = SaveManager.MyInstance.Load(GameManager.MyInstance.GetCurrentSavePath());
        // SaveData's constructor leaves player data null, so a save without it skips the player
        // and camera restore.
        if (data.MyPlayerData != null)
        {
            LoadPlayer(data.MyPlayerData);
            SetCameraPosition(data.MyPlayerData);
        }
        if (data.MyEvents != null)
        {
            LoadEvents(data.MyEvents);
        }
    }
    public void Save()
    {
        SaveManager.MyInstance.Save(GameManager.MyInstance.GetCurrentSavePath(), events);
    }

    void LoadPlayer(PlayerData pData)
    {
        Vector3 newPos = new Vector3(pData.MyPos_x, pData.MyPos_y, pData.MyPos_z);
        Vector2 lastDir = new Vector2(pData.MyDir_x, pData.MyDir_y);
        PlayerController.MyInstance.transform.localPosition = newPos;
        PlayerController.MyInstance.MyLastMovement = lastDir;
        foreach (var item in pData.MyCompanions)
        {
            // The companion prefab is looked up by profile name among all known companions. Names
            // already in the party are updated in place, so they are never duplicated.
            GameObject comp = System.Array.Find(GameData.MyInstance.totalCompanions, x => x.GetComponent<Companion>().profile.myName == item.MyName);
            if (!Player.MyInstance.HasCompanion(item.MyName))
            {
                Player.MyInstance.AddCompanion(comp, item);
            }
            else{
                GameObject worldCompanion = Player.MyInstance.GetCompanion(item.MyName).gameObject;
                HealthManager healthManager = worldCompanion.GetComponent<HealthManager>();
                OverdriveManager overdriveManager = worldCompanion.GetComponent<OverdriveManager>();
                healthManager.MyCurrentHealth = item.MyHealth;
                overdriveManager.MyCurrentOverdrive = item.MyOverdrive;
                Player.MyInstance.LoadHabilities(Player.MyInstance.GetCompanion(item.MyName).gameObject, item);
            }
        }
    }

    void SetCameraPosition(PlayerData pData)
    {
        // The camera follows the saved x and y but keeps a fixed depth of -10 instead of the
        // player's z.
        Vector3 newCamPos = new Vector3(pData.MyPos_x, pData.MyPos_y, -10f);
        Camera.main.transform.localPosition = newCamPos;
    }

    void LoadEvents(List<EventData> eventsData)
    {
        foreach (var item in eventsData)
        {
            // Events are matched by ID; a saved ID with no EventZone in the scene is skipped.
            EventZone eventZone = Array.Find(events, x => x.ID == item.MyID);
            if (eventZone != null)
            {
                eventZone.alreadyShown = item.IsAlreadyShown;
            }
        }
    }
}
