/// <summary>
/// Pool key of GamePoolManager; the name is the prefab's name under Resources/Prefab. Invalid is 0,
/// the value a fresh pooled page holds.
/// </summary>
public enum EGameProps
{
    Invalid,
    PicLoader,
    PicLoaderWT,
    MessageBrief,
    MessageBriefChat,
    MessageBriefBillboard,
    MessageBlock,
    MessageChat,
    MessageChatSelf,
    MessageSys,
    MarkGoods,
    Market,
    Goods,
    GoodsEditor,
    UserView,
    SummonList,
    Authority,
    UserEdit,
    FliterComic,
    FliterClub,
    FliterPostMessage,
    FliterPostAdvise,
    FliterPostYue,
    FliterProvince,
    FliterCity,
    FliterChina,
    FliterGender,
    FliterRole,
    FliterSummon
}
