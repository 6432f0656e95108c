/// <summary>
/// What a list shows or which flag of SoftGlobal.updataList asks for a refresh. ResetUpdateList
/// clears the values 0 to 26 by cast, so every type read through updataList stays below 27.
/// </summary>
public enum EInfoType
{
    Null,
    UserInfo,
    UpdateUser,
    UpdateLinkIcon,
    ComicList,
    ClubList,
    MessageCenter,
    Comic,
    ComicMember,
    ComicBillboard,
    Club,
    ClubMember,
    ClubBillboard,
    GoodsInfo,
    MarketWhite,
    MarketBlack,
    AD,
    ADBar,
    GoodsBar,
    GoodsEditor,
    GoodsPost,
    MessageBill,
    Summon,
    SummonLv,
    SummonUser,
    Chat,
    ChatClub,
    ChatComic,
    NONE
}
