/*
 * Keeps a party member's profile and ability list: AddHability copies the info from an ability
 * object's UIHability, HasHability matches by name, and SetEnabled toggles its GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class Companion : MonoBehaviour
{
    public CharacterProfile profile;
    public List<HabilityInfo> habilities = new List<HabilityInfo>();

    public bool HasHability(string name)
    {
        return habilities.Exists(x => x.MyName == name);
    }

    public void AddHability(GameObject hability)
    {
        habilities.Add(hability.GetComponent<UIHability>().info);
    }

    public void SetEnabled(bool isEnabled)
    {
        gameObject.SetActive(isEnabled);
    }
}
