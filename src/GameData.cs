using UnityEngine;

/// <summary>
/// Templates the World spawns from: every companion and every ability, matched by name.
/// </summary>
public class GameData : MonoBehaviour
{
    private static GameData instance;

    public static GameData MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameData>();
            }
            return instance;
        }
    }

    public GameObject[] totalCompanions, totalHabilities;
}
