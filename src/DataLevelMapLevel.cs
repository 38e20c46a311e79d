/// <summary>
/// The map position whose progress key ViewShowArtist reads: user_id + "-" + curLevel.id +
/// "-TargetLevID", the key of the first city in normal mode, "0-0-TargetLevID".
/// </summary>
public static class DataLevelMapLevel
{
    public class MapLevel
    {
        public int id;
    }

    public static int user_id = 0;
    public static MapLevel curLevel = new MapLevel();
}
