/// <summary>
/// Names a character; serializable so it can be stored with its owner.
/// </summary>
[System.Serializable]
public class CharacterProfile
{
    public string myName;
}
