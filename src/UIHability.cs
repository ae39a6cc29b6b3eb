using UnityEngine;

public class UIHability : MonoBehaviour
{
    public HabilityInfo info;
}
