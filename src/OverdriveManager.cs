/*
 * Holds a character's current overdrive as a plain settable value.
 */
using UnityEngine;

public class OverdriveManager : MonoBehaviour
{
    public float MyCurrentOverdrive { get; set; }
}
