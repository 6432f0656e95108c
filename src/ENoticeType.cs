/// <summary>
/// The server's notType; it indexes SoftString.NoticeInfo.
/// </summary>
public enum ENoticeType
{
    Null,
    Version,
    Tips,
    Check
}
