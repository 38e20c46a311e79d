/// <summary>
/// Ids of the props that the code names. The constants compare with int ids; an int id cast to
/// PropId passes as an int again.
/// </summary>
public struct PropId
{
    public const int GOLD = 1000;
    public const int DIAMOND = 1001;
    public const int SCORE = 1010;//知名度

    private int id;

    public static explicit operator PropId(int id)
    {
        return new PropId { id = id };
    }

    public static implicit operator int(PropId prop)
    {
        return prop.id;
    }
}
