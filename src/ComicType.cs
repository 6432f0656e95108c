/// <summary>
/// Type of a posted activity, 1 to 8 as in SoftString.OrderComicType; only Null is named.
/// </summary>
public enum ComicType
{
    Null
}
