/// <summary>
/// A map with an id, an integer array and a colour index set later.
/// </summary>
public class T10map
{
    public int MapID { get; private set; }
    public int[] MapData { get; private set; }
    public int MapColor { get; set; }

    public T10map(int mapID, int[] mapData)
    {
        MapID = mapID;
        MapData = mapData;
    }
}
