/// <summary>
/// Kind of a message. The values 0 to 9 index SoftString.MessageKind and MessageColor; the server
/// codes are mapped by NetConvert, not cast. AD and Goods are the post bars' names for ChatAD and ChatGoods.
/// </summary>
public enum EMessageType
{
    Null,
    Chat,
    ChatComic,
    ChatClub,
    ChatAD,
    ChatGoods,
    NoticeComic,
    NoticeClub,
    Join,
    Sys,
    AD = ChatAD,
    Goods = ChatGoods
}
