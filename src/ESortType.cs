/// <summary>
/// Sort key of user lists; UserInfoExList.SortInfo takes it but shows the list in the order given.
/// </summary>
public enum ESortType
{
    Lv,
    Distance,
    Liveness
}
