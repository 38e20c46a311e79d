/// <summary>
/// Save keys of DataHelper that are named by an enum value.
/// </summary>
public enum EnumDataKey
{
    lastCheckSignTime,
}
