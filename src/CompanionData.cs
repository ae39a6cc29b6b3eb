/*
 * Stores one companion's name, health, overdrive and abilities as values that only the constructor
 * sets.
 */
using System.Collections.Generic;

/// <summary>
/// Saved state of one companion.
/// </summary>
[System.Serializable]
public class CompanionData
{
    public string MyName { get; }
    public float MyHealth { get; }
    public float MyOverdrive { get; }
    public List<HabilityInfo> MyHabilities { get; }

    public CompanionData(string name, float health, float overdrive, List<HabilityInfo> habilities)
    {
        MyName = name;
        MyHealth = health;
        MyOverdrive = overdrive;
        // The list itself is copied, so later changes to the caller's list leave this one as it
        // was; the HabilityInfo items are shared.
        MyHabilities = new List<HabilityInfo>(habilities);
    }
}
