/// <summary>
/// Ties a start map id and a letter to an exit map id, read once per stage.
/// </summary>
public class T10mapRelation
{
    public int StartMapID { get; private set; }
    public string Letter { get; private set; }
    public int ExitMapID { get; private set; }

    public T10mapRelation(int startMapID, string letter, int exitMapID)
    {
        StartMapID = startMapID;
        Letter = letter;
        ExitMapID = exitMapID;
    }
}
