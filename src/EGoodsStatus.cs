/// <summary>
/// The server's traStatus. A posted or edited listing is sent with 3, which is CHECK.
/// </summary>
public enum EGoodsStatus
{
    NULL,
    PASS,
    REJECT,
    CHECK,
    Obsolete
}
