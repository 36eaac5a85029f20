/// <summary>
/// Room table row (Resources room CSV): a room prefab's name, the level it is first used at, and
/// its target share of points.
/// </summary>
public class MapRoomCsv
{
    public string name;
    public int level;
    public float prob;
}
