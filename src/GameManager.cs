using System.IO;
using UnityEngine;

/// <summary>
/// Holds the chosen save slot and carries it to the World scene; one instance survives scene loads.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager instance;

    public static GameManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }

    public bool menuStarted;
    private string currentSavePath;

    /// <summary>
    /// Keeps the first manager across scenes and destroys any later copy, with the managers beside
    /// it.
    /// </summary>
    private void Awake()
    {
        if (MyInstance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    public void SetCurrentSavePath(string path)
    {
        currentSavePath = path;
    }

    public string GetCurrentSavePath()
    {
        return currentSavePath;
    }

    public string FormatPathID(string id)
    {
        return Path.Combine(Application.persistentDataPath, "save" + id + ".dat");
    }
}
