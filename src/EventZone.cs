/*
 * Marks a place by an ID and whether its event was already shown.
 */
using UnityEngine;

public class EventZone : MonoBehaviour
{
    public string ID;
    public bool alreadyShown;
}
