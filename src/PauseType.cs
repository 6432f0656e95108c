/// <summary>
/// Reason for a pause; callers pass DownLoad to SetPause and CancelPause around each load.
/// </summary>
public enum PauseType
{
    Null,
    DownLoad
}
