/*
 * Drives the main scene. Awake initialises the SDKs, screen size, defaults, pause and link bar,
 * then starts a callback chain: local data, notice, ad info, role types, then the roles of each
 * type. When the chain ends, InitAfter initialises every assigned panel, shows Main and lifts the
 * download pause. From then on, a window changes when curWindowType is set: Update sees it differ
 * from lastWindowType, swaps the panels and records the move in windowNodes, which ReturnPanel
 * walks back. Update also polls location and falls back to a guest user on network errors.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class SoftManager : MonoBehaviour
{
    public NetWorkInterface net;
    public GameObject windowBack;
    public GameObject windowFront;
    public GameObject BlackGround;
    public GameObject widowPlam;
    public WindowType curWindowType;
    public WindowType lastWindowType;
    public WindowPlam m_windowPlam;

    public PanelBase curPanel;
    public PanelMain panelMain;//涓绘寤虹隔tab
    public PanelComicInfo panelComicInfo;//婕敾涓汉椤?
    public PanelPublish panelPublish;//鍙戣〃褰㈠紡閫夋嫨
    public PanelPublishType panelPublishType;//鍙戣〃
    public PanelComicPost panelComicPost;//鍙戣〃绉佷俊
    public PanelUserLogin panelUserLogin;//鐧诲綍
    public PanelUserRegister panelUserRegister;//娉ㄥ唽
    public PanelAssociationInfo panelAssociationInfo;//鍥㈢粏鑺?
    public PanelAssociationPost panelAssociationPost;//鍥㈢粏鑺傚彂甯?
    public PanelMessageInfo panelMessageInfo;//绉佷俊璇︽儏
    public PanelMessageCenter panelMessageCenter;
    public PanelWriting panelWriting;
    public PanelWritingEditor panelWritingEditor;
    public PanelViewImage panelViewImage;//鏌ョ湅澶у浘
    public PanelViewList panelViewList;//灞樺彜鍒楄〃       
    public PanelFlexible CustomPanel1;
    public PanelFlexible CustomPanel2;


    public PhotoReceiver m_photoReceiver;
    public DateReceiver m_dateReceiver;
    public DragScrollAdaptor scrollAdaptor;
    public SoftPause m_pause;
    public WindowTips m_windowTips;
    public LinkManager m_linkTitle;
    public ScreenAdapter m_screenAdapter;
    public ShareSDKApi m_shareSDK;
    /// <summary>
    /// Window history. Each node holds the previous, current and next window. Init seeds it with a
    /// Main node that ReturnPanel never removes.
    /// </summary>
    private List<PanelNode> windowNodes = new List<PanelNode>();


    public WindowPlam GetWindowPlam()
    {
        return m_windowPlam;
    }

    public GameObject GetWindowBack()
    {
        return windowBack;
    }

    public GameObject GetWindowFront()
    {
        return windowFront;
    }

    public PhotoReceiver GetPhoto()
    {
        return m_photoReceiver;
    }

    public DateReceiver GetDate()
    {
        return m_dateReceiver;
    }

    public DragScrollAdaptor GetScrollAdaptor()
    {
        return scrollAdaptor;
    }

    public SoftPause GetPause()
    {
        return m_pause;
    }

    public WindowTips GetWindowTips()
    {
        return m_windowTips;
    }

    public LinkManager GetLink()
    {
        return m_linkTitle;
    }
    #region 鍗曚緥

    private static SoftManager m_instance;
    public static SoftManager Singleton()
    {
        return m_instance;
    }
    /// <summary>
    /// Seconds since the last location request, advanced in Update.
    /// </summary>
    private float timer = 0;

    void Awake()
    {
        timer = 0;
        if (m_instance == null)
        {
            m_instance = this;
        }
        if (SDKSoftTool.isOpenPlatform == false)
        {
            SDKSoftTool.InitSDK();

        }
        Debuger.EnableLog = true;
        GeoCodeReceiver.RequestLocation();
        RandomManager.Init();
        m_screenAdapter.InitScreen();
        // Stretches the scroll adaptor and background widgets to the configured app width and
        // height.
        UIWidget w = scrollAdaptor.GetComponent<UIWidget>();
        w.width = SoftGlobal.SoftWidth;
        w.height = SoftGlobal.SoftHeight;

        w = BlackGround.GetComponent<UIWidget>();
        w.width = SoftGlobal.SoftWidth;
        w.height = SoftGlobal.SoftHeight;

        //shareSDK缁戝畾
        if (ShareSDKApi.inited == false)
        {
            m_shareSDK.InitShare();
        }
        ////榛樿鍥剧墖
        if (SoftDefault.inited == false)
        {
            SoftDefault.Init();
        }
        if (GetPause() != null)
        {
            GetPause().Init();
        }
        if (GetLink() != null)
        {
            GetLink().Init();
        }
        // Init starts the loading chain, and ResetUpdateList then sets the initial update flags.
        Init();
        ResetUpdateList();
    }
    #endregion


    public void Init()
    {
        // A negative ID is replaced by the default user, while otherUser is reset every time.
        if (SoftGlobal.userInfo.ID < 0)
        {
            SoftGlobal.SetUserInfo(ref SoftGlobal.userInfo, SoftDefault.defaultUser);
        }
        SoftGlobal.SetUserInfo(ref SoftGlobal.otherUser, SoftDefault.defaultUser);

        // The root history node has Main in all three slots.
        PanelNode node = new PanelNode();
        node.pre = WindowType.Main;
        node.cur = WindowType.Main;
        node.next = WindowType.Main;
        windowNodes.Add(node);

        if (net == null)
        {
            net = GetComponent<NetWorkInterface>();
        }
        LoadingManager.SetNetInterface(net);

        // The download pause blocks dragging until InitAfter cancels it at the end of the chain.
        GetPause().SetPause(PauseType.DownLoad);

        LoadData();
    }

    void LoadData()
    {
        // On first run, local data is loaded before the notice; otherwise the chain goes straight
        // to the notice.
        if (SoftGlobal.initFirst)
        {
            SoftGlobal.LoadLocalPre(LoadDataOver);
        }
        else
        {
            LoadNotice(0);
        }
    }

    /// <summary>
    /// This object overload is the callback for the local load. It is separate from
    /// LoadDataOver(int), which ends the whole chain.
    /// </summary>
    void LoadDataOver(object obj)
    {
        LoadNotice(0);
    }

    void LoadNotice(int code)
    {
        LoadingManager.LoadSoftNotice(NoticeOver);
    }

    void NoticeOver(int code)
    {
        if (SoftGlobal.noticeInfo != null)
        {
            GetWindowTips().ShowTips(SoftGlobal.noticeInfo.type, SoftGlobal.noticeInfo.text, null, null);
        }
        LoadADInfo(0);
    }

    void LoadADInfo(int code)
    {
        LoadingManager.LoadADInfo(LoadRoleType);
    }

    void LoadRoleType(int code)
    {
        LoadingManager.LoadRoleType(LoadRoleByType);
    }

    /// <summary>
    /// Position in SoftGlobal.roleTypeList for the per-type role requests.
    /// </summary>
    int loadIndex;

    void LoadRoleByType(int code)
    {
        loadIndex = 0;

        LoadRoleTypeByIndex(0);
    }
    /// <summary>
    /// Serves as its own callback. Each call requests roles for the entry at loadIndex and then
    /// advances the index. With two types, the calls request entries 0 and 1, and the call after
    /// that finds loadIndex equal to Count and finishes loading.
    /// </summary>
    void LoadRoleTypeByIndex(int code)
    {
        if (loadIndex < SoftGlobal.roleTypeList.Count)
        {
            LoadingManager.LoadRoleByType(LoadRoleTypeByIndex, SoftGlobal.roleTypeList[loadIndex].index);
        }
        else
        {
            // The int literal selects LoadDataOver(int), not the object overload.
            LoadDataOver(0);
        }
        loadIndex++;
    }

    void LoadDataOver(int code)
    {
        StartCoroutine(HideTips());

        InitAfter();
    }

    /// <summary>
    /// Two seconds after loading ends, only a notice of type Tips is hidden; other notice types
    /// stay up.
    /// </summary>
    IEnumerator HideTips()
    {
        yield return new WaitForSeconds(2);
        if (SoftGlobal.noticeInfo != null)
        {
            if (SoftGlobal.noticeInfo.type == ENoticeType.Tips)
            {
                GetWindowTips().HideTips();
            }
        }
    }

    #region after
    public void InitAfter()
    {

        //閾炬帴绫诲瀷
        if (panelMain != null)
        {
            panelMain.Init();
        }
        //涓撲笟鐗堟闈㈢被
        if (panelComicInfo != null)
        {
            panelComicInfo.Init();
        }
        //鍒嗚浜虹被
        if (panelPublish != null)
        {
            panelPublish.Init();
        }
        //鍒嗚浜虹被绫诲瀷閫夋嫨
        if (panelPublishType != null)
        {
            panelPublishType.Init();
        }
        //璁哄潧绫伙紝鏂囩珷璇︽儏绫?
        if (panelComicPost != null)
        {
            panelComicPost.Init();
        }
        //鐧昏绫?
        if (panelUserLogin != null)
        {
            panelUserLogin.Init();
        }
        //娉ㄥ唽绫?
        if (panelUserRegister != null)
        {
            panelUserRegister.Init();
        }
        //鍥㈢粏鑺傜被
        if (panelAssociationInfo != null)
        {
            panelAssociationInfo.Init();
        }
        //鍥㈢粏鑺傚彂甯?ableUrl
        if (panelAssociationPost != null)
        {
            panelAssociationPost.Init();
        }
        //绉佷俊鍐呭
        if (panelMessageInfo != null)
        {
            panelMessageInfo.Init();
        }
        //绉佷俊鍒楄〃
        if (panelMessageCenter != null)
        {
            panelMessageCenter.Init();
        }
        //鍔ㄦ€佷腑蹇?
        if (panelWriting != null)
        {
            panelWriting.Init();
        }
        if (panelWritingEditor != null)
        {
            panelWritingEditor.Init();
        }
        //鏌ョ湅鍥剧墖
        if (panelViewImage != null)
        {
            panelViewImage.Init();
        }
        //灞樺彜
        if (panelViewList != null)
        {
            panelViewList.Init();
        }
        //兼槗绫?
        if (CustomPanel1 != null)
        {
            CustomPanel1.Init();
        }
        if (CustomPanel2 != null)
        {
            CustomPanel2.Init();
        }


        //绐楀彛骞曞竷
        if (GetWindowPlam() != null)
        {
            GetWindowPlam().Init();
        }

        // Main starts as both the current and the last window, so Update sees no change until
        // another window is requested.
        curWindowType = WindowType.Main;
        lastWindowType = WindowType.Main;
        curPanel = GetPanel(WindowType.Main);
        // Hands the vertical scroll view of the panel's current page, together with its horizontal
        // drag, to the scroll adaptor.
        UIScrollView drag = curPanel.dragPanelY[curPanel.curPanelIndex];
        GetScrollAdaptor().ResetScrollView(curPanel.DragHorizontal, drag);
        GetPause().CancelPause(PauseType.DownLoad);
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // Location is requested every 120 s, or every 10 s while the first stored coordinate is
        // negative.
        int waitTime = 120;
        if (SoftGlobal.locationCoordinate[0] < 0)
        {
            waitTime = 10;
        }
        if (timer > waitTime)
        {
            timer = 0;
            GeoCodeReceiver.RequestLocation();
        }

        // A nonzero netError clears the pause and tips and shows the message indexed by the error
        // code. It then resets to a guest user and requests the login window. Returning here
        // defers the panel swap to the next frame.
        if (SoftGlobal.netError != 0)
        {
            if (GetPause().IsPause())
            {
                GetPause().CancelPause(PauseType.DownLoad);
            }
            if (GetWindowTips().IsShowing())
            {
                GetWindowTips().HideTips();
            }
            GetWindowTips().ShowToast(SoftString.NetError[SoftGlobal.netError]);
            SoftGlobal.netError = 0;

            SetGuestUser();
            ResetUpdateList();
            curWindowType = WindowType.UserLogin;
            return;
        }

        if (lastWindowType != curWindowType)
        {
            // Only a window different from the top node's current one adds history: the top node's
            // next is updated and a new node is pushed. When ReturnPanel moves back to the window
            // the new top node holds, nothing is pushed.
            if (curWindowType != windowNodes[windowNodes.Count - 1].cur)
            {
                //涓婁竴涓鐨勪笅涓€绐楀彛鍊兼敼鍙?
                PanelNode node = windowNodes[windowNodes.Count - 1];
                node.next = curWindowType;
                windowNodes[windowNodes.Count - 1] = node;
                //娣诲姞鏂扮殑绐楀彛
                node = new PanelNode();
                node.pre = lastWindowType;
                node.cur = curWindowType;
                node.next = WindowType.Null;
                windowNodes.Add(node);
            }
            //绐楀彛鍒囨崲
            curPanel = GetPanel(lastWindowType, true);
            if (curPanel != null)
            {
                curPanel.PanelMoveOut();
            }

            curPanel = GetPanel(curWindowType);
            if (curPanel != null)
            {
                curPanel.PanelMoveIn(curPanel.curPanelIndex);
                UIScrollView scroll = curPanel.dragPanelY[curPanel.curPanelIndex];
                GetScrollAdaptor().ResetScrollView(curPanel.DragHorizontal, scroll);
            }
            lastWindowType = curWindowType;
        }

        //鏇存柊浜虹墿鏁版嵁
        if (SoftGlobal.updataList[EInfoType.UpdateUser])
        {
            // The flag is cleared before acting, so each raised request is handled once.
            SoftGlobal.updataList[EInfoType.UpdateUser] = false;
            Singleton().net.PostUserUpdate(null, SoftGlobal.userInfo);
        }
        //鏇存柊杞ㄨ抗
        if (SoftGlobal.updataList[EInfoType.UpdateLinkIcon])
        {
            SoftGlobal.updataList[EInfoType.UpdateLinkIcon] = false;
            GetLink().ResetloginState();
        }
    }

    public PanelNode GetPanelNode()
    {
        return windowNodes[windowNodes.Count - 1];
    }

    public void ReturnPanel()
    {
        // Goes back to the previous window and drops the top node, keeping the root Main node;
        // the window change itself happens in the next Update.
        curWindowType = windowNodes[windowNodes.Count - 1].pre;
        if (windowNodes.Count > 1)
        {
            windowNodes.RemoveAt(windowNodes.Count - 1);
        }
    }
    public PanelBase GetCurPanel()
    {
        return GetPanel(curWindowType, true);
    }

    /// <summary>
    /// Each fixed window maps to one panel, and ComicEditor and ClubEditor share their post panels.
    /// The listed flexible windows alternate between two panels: Running true returns the one
    /// running, otherwise the idle one, checking CustomPanel1 first. For example, while
    /// CustomPanel1 runs, a new flexible window opens on CustomPanel2.
    /// </summary>
    public PanelBase GetPanel(WindowType type, bool Running = false)
    {
        switch (type)
        {
            case WindowType.Main:
                return panelMain;
            case WindowType.ComicInfo:
                return panelComicInfo;
            case WindowType.ComicPost:
                return panelComicPost;
            case WindowType.ComicEditor:
                return panelComicPost;
            case WindowType.Publish:
                return panelPublish;
            case WindowType.PublishType:
                return panelPublishType;
            case WindowType.ClubInfo:
                return panelAssociationInfo;
            case WindowType.ClubPost:
                return panelAssociationPost;
            case WindowType.ClubEditor:
                return panelAssociationPost;
            case WindowType.UserLogin:
                return panelUserLogin;
            case WindowType.UserRegister:
                return panelUserRegister;
            case WindowType.MessageCenter:
                return panelMessageCenter;
            case WindowType.MessageInfo:
                return panelMessageInfo;
            case WindowType.Writing:
                return panelWriting;
            case WindowType.WritingEditor:
                return panelWritingEditor;
            case WindowType.ViewImage:
                return panelViewImage;
            case WindowType.ViewList:
                return panelViewList;
            case WindowType.MarketBlack:
            case WindowType.MarketWhite:
            case WindowType.GoodsInfo:
            case WindowType.GoodsPost:
            case WindowType.GoodsEditor:
            case WindowType.UserView:
            case WindowType.Authority:
            case WindowType.Summon:
            case WindowType.UserInfoEdit:
                if (Running)
                {
                    if (CustomPanel1.Running)
                    {
                        return CustomPanel1;
                    }
                    else
                    {
                        return CustomPanel2;
                    }
                }
                else
                {
                    if (CustomPanel1.Running == false)
                    {
                        return CustomPanel1;
                    }
                    else
                    {
                        return CustomPanel2;
                    }
                }
            default:
                return null;
        }
    }

    /// <summary>
    /// Reverts the user, connect and auth settings to their defaults, saves the config locally and
    /// resets the list tabs.
    /// </summary>
    public void SetGuestUser()
    {
        SoftGlobal.SetUserInfo(ref SoftGlobal.userInfo, SoftDefault.defaultUser);
        SoftGlobal.SetUserConnect(ref SoftGlobal.config.connect, SoftDefault.defaultConnect);
        SoftGlobal.SetUserAuth(ref SoftGlobal.config.Auth, SoftDefault.defaultAuth);
        SoftGlobal.SaveToLocal<SoftConfig>("SoftConfig", SoftGlobal.config);
        ResetList();
    }

    public void ResetList()
    {
        UserInfo user = SoftGlobal.userInfo;
        // ID 0 puts the association list on index 1 and any other ID on index 0; the comic list
        // always goes to index 1.
        if (user.ID == 0)
        {
            panelMain.m_associationList.listIndex = 1;
        }
        else
        {
            panelMain.m_associationList.listIndex = 0;
        }
        panelMain.m_comicList.listIndex = 1;
    }

    public void ResetUpdateList()
    {
        // Clears the flags for EInfoType values 0 through 26, then raises five of them. Update
        // consumes UpdateLinkIcon; the others are left for the code that reads them.
        for (int i = 0; i < 27; i++)
        {
            SoftGlobal.updataList[(EInfoType)i] = false;
        }
        SoftGlobal.updataList[EInfoType.UserInfo] = true;
        SoftGlobal.updataList[EInfoType.ClubList] = true;
        SoftGlobal.updataList[EInfoType.ComicList] = true;
        SoftGlobal.updataList[EInfoType.MessageCenter] = true;
        SoftGlobal.updataList[EInfoType.UpdateLinkIcon] = true;

    }
}
