/// <summary>
/// Power-up pickups of the run, by power-up id.
/// </summary>
public enum Item
{
    Potion = 100,//体力
}
