/// <summary>
/// The server's traType (1 goods, 2 service, 3 shop offer, 4 other); it indexes
/// SoftString.DefaultGoods.Kind_selector.
/// </summary>
public enum EGoodsType
{
    Null,
    Goods,
    Server
}
