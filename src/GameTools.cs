/*
 * Spawns an unrotated copy of a prefab at a world position under a parent, through one scene
 * instance found on first use and cached.
 */
using UnityEngine;

public class GameTools : MonoBehaviour
{
    private static GameTools instance;

    public static GameTools MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameTools>();
            }
            return instance;
        }
    }

    public GameObject InstantiateObject(GameObject prefab, Vector3 position, Transform parent)
    {
        return Instantiate(prefab, position, Quaternion.identity, parent);
    }
}
