/// <summary>
/// Saved state of one EventZone.
/// </summary>
[System.Serializable]
public class EventData
{
    public string MyID { get; }
    public bool IsAlreadyShown { get; }

    public EventData(string id, bool alreadyShown)
    {
        MyID = id;
        IsAlreadyShown = alreadyShown;
    }
}
