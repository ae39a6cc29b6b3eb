/*
 * Snapshot of the party and player for saving. The constructor reads every character's name,
 * health, overdrive and habilities from Player, plus the controller's world position and last
 * movement direction, so Player and PlayerController must both exist when it is built.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    private float pos_x, pos_y, pos_z;

    #region Companions
    /// <summary>
    /// One entry per character, in party order.
    /// </summary>
    public List<CompanionData> MyCompanions;
    #endregion
    #region Directions
    public float MyDir_x { get; set; }
    public float MyDir_y { get; set; }
    #endregion
    public float MyPos_x { get => pos_x; set => pos_x = value; }
    public float MyPos_y { get => pos_y; set => pos_y = value; }
    public float MyPos_z { get => pos_z; set => pos_z = value; }

    public PlayerData()
    {
        MyCompanions = new List<CompanionData>();

        foreach (var item in Player.MyInstance.characters)
        {
            Companion companion = item.GetComponent<Companion>();
            HealthManager healthManager = item.GetComponent<HealthManager>();
            OverdriveManager overdriveManager = item.GetComponent<OverdriveManager>();

            MyCompanions.Add(new CompanionData(companion.profile.myName, healthManager.MyCurrentHealth, overdriveManager.MyCurrentOverdrive, companion.habilities));
        }


        Vector3 pos_v3 = PlayerController.MyInstance.gameObject.transform.position;
        Vector2 lastDir = PlayerController.MyInstance.MyLastMovement;

        // Stored as separate floats, which LoadScript rebuilds into a Vector3 and a Vector2.
        pos_x = pos_v3.x;
        pos_y = pos_v3.y;
        pos_z = pos_v3.z;
        MyDir_x = lastDir.x;
        MyDir_y = lastDir.y;
    }

}
