/*
 * Holds a character's current health as a plain settable value.
 */
using UnityEngine;

public class HealthManager : MonoBehaviour
{
    public float MyCurrentHealth { get; set; }
}
