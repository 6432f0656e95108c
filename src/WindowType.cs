/*
 * Lists every window the app opens, grouped by feature area, between Null for a window not yet
 * created and Count.
 */
using UnityEngine;

public enum WindowType
{
    Null,   //　窗口还未创建.

    #region 1、基础菜单窗口
    Home,
    Main,
    #endregion

    #region 2、【ComicInfo】刊物
    ComicInfo,
    ComicPost,
    ComicEditor,
    Publish,
    PublishType,
    #endregion

    #region 3、【User】用户
    UserLogin,
    UserRegister,
    #endregion

    #region 4、【Club】订阅
    ClubInfo,
    ClubPost,
    ClubEditor,
    #endregion

    #region 5、【Message】消息
    MessageCenter,
    MessageInfo,
    MessagePost,
    #endregion

    #region 6、【Plamsg】展示
    Plam,
    #endregion

    #region 7、【writing】视频区
    Writing,
    WritingEditor,
    #endregion

    #region 8、【Image】图片区
    Selector,
    ViewImage,
    ViewList,
    #endregion

    MarketBlack,
    MarketWhite,

    #region 9、【Goods】评论区
    GoodsInfo,
    GoodsPost,
    GoodsEditor,
    #endregion

    UserView,
    Authority,
    Summon,
    UserInfoEdit,
    Front,
    Back,

    /// <summary>
    /// Values are implicit, so Count equals the number of members above it, Null included. Adding
    /// or reordering members shifts every later value.
    /// </summary>
    Count,  //　窗口的个数.
}
