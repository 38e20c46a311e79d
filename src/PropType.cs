/// <summary>
/// Kind of a prop, the "type" column of the Prop table: heroes are ROLE, everything else
/// (currencies, cards, boosts, collectables) is PROP.
/// </summary>
public enum PropType
{
    PROP = 1,
    ROLE = 2,
}
