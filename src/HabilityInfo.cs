/// <summary>
/// Names one ability; serializable so saved companion data can hold it.
/// </summary>
[System.Serializable]
public class HabilityInfo
{
    public string MyName { get; set; }
}
