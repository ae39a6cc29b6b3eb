using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a party: the characters spawned under the container.
/// </summary>
public abstract class Character : MonoBehaviour
{
    public List<GameObject> characters = new List<GameObject>();
    [SerializeField]
    protected GameObject container;
    [SerializeField]
    protected GameObject[] InitialCharactersPf;

    public abstract void AddCharacters();

    /// <summary>
    /// The party is made on waking, so it exists before LoadScript.OnEnable updates it.
    /// </summary>
    private void Awake()
    {
        AddCharacters();
    }
}
