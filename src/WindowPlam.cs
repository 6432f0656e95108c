/*
 * Drives a four-button paw menu, one palm and three claws, whose labels follow the window and
 * panel that SoftManager reports. Update stays idle until Init sets the manager, then waits
 * through a startup delay, then polls the window type and panel index each frame. It calls
 * SwitchPlamPlane when either one changes. SwitchPlamPlane picks a four-string label set from
 * SoftString.plamButton, based on the window, the panel and the master or member checks in
 * SoftGlobal, and queues the show and label animations. Clicks enter at OnPawButton, which matches
 * the clicked button's label text to an OnButton handler.
 */
using UnityEngine;

public class WindowPlam : MonoBehaviour
{
    /// <summary>
    /// Set only in Init, so it stays null until then and Update returns at once each frame.
    /// </summary>
    private SoftManager manager;
    /// <summary>
    /// The five GameObjects are searched in Init for an Animation on themselves or a child; Init
    /// fails if one is missing.
    /// </summary>
    public GameObject plamRoot;
    public GameObject plam;
    public GameObject claw1;
    public GameObject claw2;
    public GameObject claw3;
    /// <summary>
    /// Plays rootIn and rootOut to slide the whole menu in or out, separately from the per-button
    /// label clips.
    /// </summary>
    private Animation animation_root;
    private Animation animation_plam;
    private Animation animation_claw1;
    private Animation animation_claw2;
    private Animation animation_claw3;
    /// <summary>
    /// Taken from the same objects as the palm and claw animations; their Text is both the shown
    /// label and the key OnPawButton dispatches on.
    /// </summary>
    private PlamSwitch plamSwitch;
    private PlamSwitch clawSwitch1;
    private PlamSwitch clawSwitch2;
    private PlamSwitch clawSwitch3;
    /// <summary>
    /// Seconds counted during the startup delay in Update.
    /// </summary>
    private float timer;
    /// <summary>
    /// The current and last-seen window and panel let Update detect a change by comparing the two
    /// pairs each frame.
    /// </summary>
    private WindowType curWin;
    private WindowType lastWin;
    private int curPanel;
    private int lastPanel;
    /// <summary>
    /// Starts true, so ShowPlam queues no rootIn until the menu has first been flagged hidden.
    /// </summary>
    private bool isPlamOn = true;
    private bool isFirst = true;

    // Use this for initialization
    void Start()
    {
        timer = 0f;
        isFirst = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Init has not run yet.
        if (manager == null)
        {
            return;
        }
        // Startup delay: deltaTime is summed until it reaches 1 second, about 60 frames at 60 fps.
        // After that the method keeps returning here, without resetting the timer, for as long as
        // SoftGlobal.initFirst is true.
        if(true == isFirst)
        {
            if(timer < 1f)
            {
                timer += Time.deltaTime;
            }
            else
            {
                if (true == SoftGlobal.initFirst) { return; }
                timer = 0f;
                isFirst = false;
            }
            return;
        }
        // Polls the manager every frame instead of being notified of window changes.
        curWin = manager.curWindowType;
        curPanel = manager.GetPanel(curWin, false).curPanelIndex;
        // A window change takes priority. A panel change inside the same window passes
        // WindowType.Null, so SwitchPlamPlane re-reads the window and uses the panel-level
        // switchers.
        if(curWin != lastWin)
        {
            lastWin = curWin;
            SwitchPlamPlane(curWin, curPanel);
            // Records the new window's panel, so the next frame does not also see it as a panel
            // change and relabel a second time.
            lastPanel = manager.GetPanel(curWin, false).curPanelIndex;
        }
        else
        {
            if(lastPanel != curPanel)
            {
                lastPanel = curPanel;
                SwitchPlamPlane(WindowType.Null, curPanel);
            }
        }
    }

    /// <summary>
    /// Must be called once before the menu responds. It assumes the palm and each claw carry a
    /// PlamSwitch next to their Animation.
    /// </summary>
    public void Init()
    {
        manager = SoftManager.Singleton();
        this.animation_root = plamRoot.GetComponentInChildren<Animation>();
        this.animation_plam = plam.GetComponentInChildren<Animation>();
        this.animation_claw1 = claw1.GetComponentInChildren<Animation>();
        this.animation_claw2 = claw2.GetComponentInChildren<Animation>();
        this.animation_claw3 = claw3.GetComponentInChildren<Animation>();
        this.plamSwitch = animation_plam.GetComponent<PlamSwitch>();
        this.clawSwitch1 = animation_claw1.GetComponent<PlamSwitch>();
        this.clawSwitch2 = animation_claw2.GetComponent<PlamSwitch>();
        this.clawSwitch3 = animation_claw3.GetComponent<PlamSwitch>();
        // Seeds the tracked state as Main, panel 1, to match the plamComic1 labels set below. If
        // the manager is already on Main, the first Update then sees no window change.
        curWin = WindowType.Main;
        lastWin = curWin;
        curPanel = 1;
        lastPanel = curPanel;
        this.SetWindowPlam(SoftString.plamButton.plamComic1);
    }

    /// <summary>
    /// A user ID of 0 counts as a guest: a toast is shown and false is returned, which blocks every
    /// paw button.
    /// </summary>
    private bool CheckUser()
    {
        if(0 == SoftGlobal.userInfo.ID)
        {
            manager.GetWindowTips().ShowToast(SoftString.GuestLogin);
            return false;
        }
        return true;
    }
    public void SetWindowPlam(string[] str)
    {
        this.SetPlamText(str);
        this.PlayPlam();
    }

    /// <summary>
    /// The array needs at least four entries: index 0 labels the palm and 1 to 3 label the claws. A
    /// shorter array throws IndexOutOfRangeException.
    /// </summary>
    private void SetPlamText(string[] str)
    {
        this.plamSwitch.Text = str[0];
        this.clawSwitch1.Text = str[1];
        this.clawSwitch2.Text = str[2];
        this.clawSwitch3.Text = str[3];
    }

    /// <summary>
    /// PlayQueued starts each clip after whatever that button's own Animation is already playing,
    /// so a quick second relabel does not cut off the first.
    /// </summary>
    private void PlayPlam()
    {
        this.animation_plam.PlayQueued("plam0");
        this.animation_claw1.PlayQueued("claw1");
        this.animation_claw2.PlayQueued("claw2");
        this.animation_claw3.PlayQueued("claw3");
    }

    /// <summary>
    /// The isPlamOn guard keeps rootIn from being queued again while the menu is already flagged as
    /// shown.
    /// </summary>
    private void ShowPlam()
    {
        if(false == this.isPlamOn)
        {
            this.isPlamOn = true;
            this.animation_root.PlayQueued("rootIn");
        }
    }

    private void HidePlam()
    {
        if(true == this.isPlamOn)
        {
            this.isPlamOn = false;
            this.animation_root.PlayQueued("rootOut");
        }
    }

    private void SwitchToNull()
    {
        SetPlamText(SoftString.plamButton.plamNull);
    }

    /// <summary>
    /// The post, editor, master-editor and check-editor label sets ignore panelIndex.
    /// </summary>
    private void SwitchToPost(int panelIndex)
    {
        SetPlamText(SoftString.plamButton.plamPost);
    }

    private void SwitchToEditor(int panelIndex)
    {
        SetPlamText(SoftString.plamButton.plamEditor);
    }

    private void SwitchToMasterEditor(int panelIndex)
    {
        SetPlamText(SoftString.plamButton.plamMasterEditor);
    }

    private void SwitchToCheckEditor(int panelIndex)
    {
        SetPlamText(SoftString.plamButton.plamCheckEditor);
    }

    /// <summary>
    /// Panel 0 gets the empty set. Panel 1 picks the comic sets and panel 2 the club sets, using
    /// the "1" variant when that list's listIndex is 1. Any other index leaves the current labels
    /// unchanged, whereas SwitchMainPanel clears them.
    /// </summary>
    private void SwitchToMain(int panelIndex)
    {
        if (0 == panelIndex)
        {
            SetPlamText(SoftString.plamButton.plamNull);
        }
        else if(1 == panelIndex)
        {
            if(1 == manager.panelMain.m_comicList.listIndex)
            {
                SetPlamText(SoftString.plamButton.plamComic1);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamComic);
            }
        }
        else if(2 == panelIndex)
        {
            if(1 == manager.panelMain.m_associationList.listIndex)
            {
                SetPlamText(SoftString.plamButton.plamClub1);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamClub);
            }
        }
    }

    /// <summary>
    /// An ID of 0 or below means no comic is selected, so the empty set is used. On panel 1 the
    /// master check runs first, so a master who is also a member gets the master set. Panel 2 shows
    /// billboard buttons only to members, and other indexes keep the current labels.
    /// </summary>
    private void SwitchToComic(int panelIndex)
    {
        if(0 >= SoftGlobal.curComic.ID)
        {
            SetPlamText(SoftString.plamButton.plamNull);
            return;
        }
        if (0 == panelIndex)
        {
            SetPlamText(SoftString.plamButton.plamNull);
        }
        else if(1 == panelIndex)
        {
            if (true == SoftGlobal.IsComicMaster())
            {
                SetPlamText(SoftString.plamButton.plamComicMaster);
            }
            else if (true == SoftGlobal.IsComicMember(SoftGlobal.curComic.ID))
            {
                SetPlamText(SoftString.plamButton.plamComicUser1);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamComicUser);
            }
        }
        else if (2 == panelIndex)
        {
            if (true == SoftGlobal.IsComicMember(SoftGlobal.curComic.ID))
            {
                SetPlamText(SoftString.plamButton.plamBillboard);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamNull);
            }
        }
    }
    /// <summary>
    /// Mirrors SwitchToComic for the current club, using the club master and member checks on
    /// SoftGlobal.curClub.
    /// </summary>
    private void SwitchToAssociation(int panelIndex)
    {
        if (0 >= SoftGlobal.curClub.ID)
        {
            SetPlamText(SoftString.plamButton.plamNull);
            return;
        }
        if (0 == panelIndex)
        {
            SetPlamText(SoftString.plamButton.plamNull);
        }
        else if(1 == panelIndex)
        {
            if (true == SoftGlobal.IsClubMaster())
            {
                SetPlamText(SoftString.plamButton.plamClubMaster);
            }
            else if (true == SoftGlobal.IsClubMember(SoftGlobal.curClub.ID))
            {
                SetPlamText(SoftString.plamButton.plamClubUser1);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamClubUser);
            }
        }
        else if (2 == panelIndex)
        {
            if (true == SoftGlobal.IsClubMember(SoftGlobal.curClub.ID))
            {
                SetPlamText(SoftString.plamButton.plamBillboard);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamNull);
            }
        }
    }
    /// <summary>
    /// The labels follow the album type instead of the panel. Comic and club albums show the
    /// image-view buttons only to their master, goods editor and post albums show them to everyone,
    /// and goods info gets none. Any other album type keeps the current labels.
    /// </summary>
    private void SwitchToImageView(int panelIndex)
    {
        if(EInfoType.Comic == SoftGlobal.curAlbumType)
        {
            if (true == SoftGlobal.IsComicMaster())
            {
                SetPlamText(SoftString.plamButton.plamImageView);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamNull);
            }
        }
        else if(EInfoType.Club == SoftGlobal.curAlbumType)
        {
            if (true == SoftGlobal.IsClubMaster())
            {
                SetPlamText(SoftString.plamButton.plamImageView);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamNull);
            }
        }
        else if(EInfoType.GoodsEditor == SoftGlobal.curAlbumType || EInfoType.GoodsPost == SoftGlobal.curAlbumType)
        {
            SetPlamText(SoftString.plamButton.plamImageView);
        }
        else if(EInfoType.GoodsInfo == SoftGlobal.curAlbumType)
        {
            SetPlamText(SoftString.plamButton.plamNull);
        }
    }
    /// <summary>
    /// The white-market buttons appear only for members of the current club, judged by
    /// SoftGlobal.curClub.ID.
    /// </summary>
    private void SwitchToMarketW(int panelIndex)
    {
        if (true == SoftGlobal.IsClubMember(SoftGlobal.curClub.ID))
        {
            SetPlamText(SoftString.plamButton.plamMarketWhite);
        }
        else
        {
            SetPlamText(SoftString.plamButton.plamNull);
        }
    }
    private void SwitchToMarketB(int panelIndex)
    {
        SetPlamText(SoftString.plamButton.plamMarketBlack);
    }
    private void SwitchToGoodsInfo(int panelIndex)
    {
        SetPlamText(SoftString.plamButton.plamGoodsInfo);
    }

    /// <summary>
    /// Same choices as SwitchToMain, but any index other than 1 or 2, including 0 and out-of-range
    /// values, clears the labels.
    /// </summary>
    private void SwitchMainPanel(int panelIndex)
    {
        if(1 == panelIndex)
        {
            if(1 == manager.panelMain.m_comicList.listIndex)
            {
                SetPlamText(SoftString.plamButton.plamComic1);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamComic);
            }
        }
        else if(2 == panelIndex)
        {
            if(1 == manager.panelMain.m_associationList.listIndex)
            {
                SetPlamText(SoftString.plamButton.plamClub1);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamClub);
            }
        }
        else
        {
            SetPlamText(SoftString.plamButton.plamNull);
        }
    }
    /// <summary>
    /// Same as SwitchToComic, except that an index outside 0 to 2 clears the labels instead of
    /// leaving them.
    /// </summary>
    private void SwitchComicPanel(int panelIndex)
    {
        if(0 >= SoftGlobal.curComic.ID)
        {
            SetPlamText(SoftString.plamButton.plamNull);
            return;
        }
        if(0 == panelIndex)
        {
            SetPlamText(SoftString.plamButton.plamNull);
        }
        else if(1 == panelIndex)
        {
            if(true == SoftGlobal.IsComicMaster())
            {
                SetPlamText(SoftString.plamButton.plamComicMaster);
            }
            else if(true == SoftGlobal.IsComicMember(SoftGlobal.curComic.ID))
            {
                SetPlamText(SoftString.plamButton.plamComicUser1);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamComicUser);
            }
        }
        else if(2 == panelIndex)
        {
            if(true == SoftGlobal.IsComicMember(SoftGlobal.curComic.ID))
            {
                SetPlamText(SoftString.plamButton.plamBillboard);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamNull);
            }
        }
        else
        {
            SetPlamText(SoftString.plamButton.plamNull);
        }
    }
    /// <summary>
    /// Same as SwitchToAssociation, except that an index outside 0 to 2 clears the labels.
    /// </summary>
    private void SwitchClubPanel(int panelIndex)
    {
        if(0 >= SoftGlobal.curClub.ID)
        {
            SetPlamText(SoftString.plamButton.plamNull);
            return;
        }
        if(0 == panelIndex)
        {
            SetPlamText(SoftString.plamButton.plamNull);
        }
        else if(1 == panelIndex)
        {
            if(true == SoftGlobal.IsClubMaster())
            {
                SetPlamText(SoftString.plamButton.plamClubMaster);
            }
            else if(true == SoftGlobal.IsClubMember(SoftGlobal.curClub.ID))
            {
                SetPlamText(SoftString.plamButton.plamClubUser1);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamClubUser);
            }
        }
        else if(2 == panelIndex)
        {
            if(true == SoftGlobal.IsClubMember(SoftGlobal.curClub.ID))
            {
                SetPlamText(SoftString.plamButton.plamBillboard);
            }
            else
            {
                SetPlamText(SoftString.plamButton.plamNull);
            }
        }
        else
        {
            SetPlamText(SoftString.plamButton.plamNull);
        }
    }

    /// <summary>
    /// Runs in two modes. WindowType.Null means the panel changed inside the current window, so the
    /// window is re-read from the manager and only Main, ComicInfo and ClubInfo are relabelled. Any
    /// other type means a window change, which is handled by the type switch below. Both paths end
    /// by showing the menu and queuing the label clips.
    /// </summary>
    public void SwitchPlamPlane(WindowType type, int panelIndex)
    {
        switch(type)
        {
            case WindowType.Null:
                {
                    WindowType curWin = manager.curWindowType;
                    // Windows other than these three keep their labels on a panel change, but the
                    // menu is still shown and replayed.
                    switch(curWin)
                    {
                        case WindowType.Main:
                            SwitchMainPanel(panelIndex);
                            break;
                        case WindowType.ComicInfo:
                            SwitchComicPanel(panelIndex);
                            break;
                        case WindowType.ClubInfo:
                            SwitchClubPanel(panelIndex);
                            break;
                    }
                    this.ShowPlam();
                    if(true == isPlamOn)
                    {
                        this.PlayPlam();
                    }
                    return;
                }
            case WindowType.ComicPost:
            case WindowType.ClubPost:
            case WindowType.GoodsPost:
            case WindowType.MessagePost:
                {
                    this.SwitchToPost(panelIndex);
                    break;
                }
            case WindowType.ComicEditor:
            case WindowType.ClubEditor:
                {
                    this.SwitchToMasterEditor(panelIndex);
                    break;
                }
            case WindowType.GoodsEditor:
                {
                    // A master of the current club, matched by user and club name, gets the check
                    // editor while the goods item is not yet in PASS status. Everyone else, and a
                    // master once the item has passed, gets the normal editor.
                    if (SoftGlobal.IsClubMaster(SoftGlobal.userInfo.name, SoftGlobal.curClub.name) &&
                        SoftGlobal.curGoods.status != EGoodsStatus.PASS)
                    {
                        this.SwitchToCheckEditor(panelIndex);
                    }
                    else
                    {
                        this.SwitchToEditor(panelIndex);
                    }
                        break;
                }
            case WindowType.Main:
                {
                    this.SwitchToMain(panelIndex);
                    break;
                }
            case WindowType.ComicInfo:
                {
                    this.SwitchToComic(panelIndex);
                    break;
                }
            case WindowType.ClubInfo:
                {
                    this.SwitchToAssociation(panelIndex);
                    break;
                }
            case WindowType.ViewImage:
                {
                    this.SwitchToImageView(panelIndex);
                    break;
                }
            case WindowType.MarketWhite:
                {
                    this.SwitchToMarketW(panelIndex);
                    break;
                }
            case WindowType.MarketBlack:
                {
                    this.SwitchToMarketB(panelIndex);
                    break;
                }
            case WindowType.GoodsInfo:
                {
                    this.SwitchToGoodsInfo(panelIndex);
                    break;
                }
            // Any window type not listed above gets the empty label set.
            default:
                this.SwitchToNull();
                break;
        }
        this.ShowPlam();
        if (true == isPlamOn)
        {
            this.PlayPlam();
        }
    }


    /// <summary>
    /// On Main it opens the comic filter for panel 1 or the club filter for panel 2. In any other
    /// window it does nothing.
    /// </summary>
    private void OnButtonHome()
    {
        if (manager.curWindowType == WindowType.Main)
        {
            if (manager.curPanel.curPanelIndex == 1)
            {
                manager.GetWindowTips().ShowFliter(EGameProps.FliterComic);
            }
            else if (manager.curPanel.curPanelIndex == 2)
            {
                manager.GetWindowTips().ShowFliter(EGameProps.FliterClub);
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// It only sets the manager's window type. Update notices the change on the next frame and
    /// relabels the menu. Panel 1 opens Publish and panel 2 opens ClubPost.
    /// </summary>
    private void OnButtonCreate()
    {
        if (manager.curWindowType == WindowType.Main)
        {
            if (manager.curPanel.curPanelIndex == 1)
            {
                manager.curWindowType = WindowType.Publish;
            }
            else if (manager.curPanel.curPanelIndex == 2)
            {
                manager.curWindowType = WindowType.ClubPost;
            }
            else
            {
                return;
            }
        }
        else
        { 
            return; 
        }
    }

    /// <summary>
    /// It submits the open editor. For GoodsEditor the current panel must be a PanelFlexible,
    /// because the as cast yields null otherwise.
    /// </summary>
    private void OnButtonModify()
    {
        if(manager.curWindowType == WindowType.ComicEditor)
        {
            manager.panelComicPost.PostComic();
        }
        else if(manager.curWindowType == WindowType.ClubEditor)
        {
            manager.panelAssociationPost.PostAssociation();
        }
        else if(manager.curWindowType == WindowType.GoodsEditor)
        {
            (manager.GetCurPanel() as PanelFlexible).info.PostData();
        }
    }

    /// <summary>
    /// It toggles the list through ChangeList and then relabels directly. Neither the window nor
    /// the panel changes here, so Update would not relabel. The plain plamComic and plamClub sets
    /// match what SwitchToMain shows when listIndex is not 1.
    /// </summary>
    private void OnButtonUserList()
    {
        if (manager.curWindowType == WindowType.Main)
        {
            if (manager.curPanel.curPanelIndex == 1)
            {
                manager.panelMain.m_comicList.ChangeList();
                this.SetPlamText(SoftString.plamButton.plamComic);
            }
            else if (manager.curPanel.curPanelIndex == 2)
            {
                manager.panelMain.m_associationList.ChangeList();
                this.SetPlamText(SoftString.plamButton.plamClub);
            }
            else
            { 
                return; 
            }
            this.ShowPlam();
            this.PlayPlam();
        }
        else
        { 
            return; 
        }
    }

    /// <summary>
    /// It uses the same toggle as OnButtonUserList but sets the "1" variants, which SwitchToMain
    /// pairs with listIndex 1.
    /// </summary>
    private void OnButtonAllList()
    {
        if (manager.curWindowType == WindowType.Main)
        {
            if (manager.curPanel.curPanelIndex == 1)
            {
                manager.panelMain.m_comicList.ChangeList();
                this.SetPlamText(SoftString.plamButton.plamComic1);
            }
            else if (manager.curPanel.curPanelIndex == 2)
            {
                manager.panelMain.m_associationList.ChangeList();
                this.SetPlamText(SoftString.plamButton.plamClub1);
            }
            else
            {
                return;
            }
            this.ShowPlam();
            this.PlayPlam();
        }
        else
        { 
            return; 
        }
    }

    /// <summary>
    /// It forwards to the info section of the comic or club panel, whichever window is open.
    /// </summary>
    private void OnButtonTalk()
    {
        if(manager.curWindowType == WindowType.ComicInfo)
        {
            manager.panelComicInfo.info.OnMeeting();
        }
        else if(manager.curWindowType == WindowType.ClubInfo)
        {
            manager.panelAssociationInfo.info.OnMeeting();
        }
        else
        {
            return;
        }
    }

    private void OnButtonJoin()
    {
        if (manager.curWindowType == WindowType.ClubInfo)
        {
            manager.panelAssociationInfo.info.OnJoinClub();
        }
        else
        {
            return;
        }
    }

    private void OnButtonQuit()
    {
        if (manager.curWindowType == WindowType.ClubInfo)
        {
            manager.panelAssociationInfo.info.OnQuitClub();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Changing the window type is enough here. Update relabels the menu for the market window on
    /// the next frame.
    /// </summary>
    private void OnButtonWhite()
    {
        manager.curWindowType = WindowType.MarketWhite;
    }

    private void OnButtonBlack()
    {
        manager.curWindowType = WindowType.MarketBlack;
    }

    /// <summary>
    /// Expects the current panel to be a PanelFlexible whose info is an InfoGoodsEditor.
    /// </summary>
    private void OnButtonCheck()
    {
        if(manager.curWindowType == WindowType.GoodsEditor)
        {
            ((manager.GetCurPanel() as PanelFlexible).info as InfoGoodsEditor).OnCheck();
        }
    }

    /// <summary>
    /// It forwards to the members section rather than the info section of the open comic or club
    /// panel.
    /// </summary>
    private void OnButtonDate()
    {
        if (manager.curWindowType == WindowType.ComicInfo)
        {
            manager.panelComicInfo.members.OnDate();
        }
        else if (manager.curWindowType == WindowType.ClubInfo)
        {
            manager.panelAssociationInfo.members.OnDate();
        }
        else
        {
            return;
        }
    }

    private void OnButtonUnDate()
    {
        if (manager.curWindowType == WindowType.ComicInfo)
        {
            manager.panelComicInfo.members.OnUnDate();
        }
        else if (manager.curWindowType == WindowType.ClubInfo)
        {
            manager.panelAssociationInfo.members.OnUnDate();
        }
        else
        {
            return;
        }
    }

    private void OnButtonAuthority()
    {
        manager.GetWindowTips().ShowToast(SoftString.DevelopIng);
    }

    /// <summary>
    /// It sets the global flag before switching windows.
    /// </summary>
    private void OnButtonSummon()
    {
        SoftGlobal.needInitSummon = true;
        manager.curWindowType = WindowType.Summon;
    }

    private void OnButtonLike()
    {
        if(manager.curWindowType == WindowType.ComicInfo)
        {
            manager.panelComicInfo.info.OnComicFocus();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Unlike OnButtonLike, it calls the comic info panel without checking the current window.
    /// </summary>
    private void OnButtonUnLike()
    {
        manager.panelComicInfo.info.OnComicFocusCancel();
    }

    private void OnButtonShare()
    {
    }

    /// <summary>
    /// The same Post label does different things by window. It submits a new comic or club, does
    /// nothing for MessagePost, and posts a billboard on info windows. From the white market it
    /// opens GoodsPost. In both goods windows it submits through the panel fetched for GoodsEditor.
    /// </summary>
    private void OnButtonPost()
    {
        if (manager.curWindowType == WindowType.ComicPost)
        {
            manager.panelComicPost.PostComic();
        }
        else if (manager.curWindowType == WindowType.ClubPost)
        {
            manager.panelAssociationPost.PostAssociation();
        }
        else if (manager.curWindowType == WindowType.MessagePost)
        { 
            return; 
        }
        else if (manager.curWindowType == WindowType.ComicInfo)
        {
            manager.panelComicInfo.info.OnPostBillboard();
        }
        else if (manager.curWindowType == WindowType.ClubInfo)
        {
            manager.panelAssociationInfo.info.OnPostBillboard();
        }
        else if (manager.curWindowType == WindowType.MarketWhite)
        {
            manager.curWindowType = WindowType.GoodsPost;
        }
        else if (manager.curWindowType == WindowType.GoodsEditor
            || manager.curWindowType == WindowType.GoodsPost)
        {
            (manager.GetPanel(WindowType.GoodsEditor, true) as PanelFlexible).info.PostData();
        }
    }

    private void OnButtonMember()
    {
        if (manager.curWindowType == WindowType.ClubInfo)
        {
            manager.panelAssociationInfo.info.OnGetMember();
        }
        else if (manager.curWindowType == WindowType.ComicInfo)
        {
            manager.panelComicInfo.info.OnGetMember();
        }
        else
        {
            return;
        }
    }

    private void OnButtonAdd()
    {
        if (manager.curWindowType == WindowType.ViewImage)
        {
            manager.panelViewList.OnGetImage();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Del removes an image in the viewer, the club or comic in its post and editor windows, or the
    /// goods entry through the current PanelFlexible.
    /// </summary>
    private void OnButtonDel()
    {
        if( manager.curWindowType == WindowType.ViewImage)
        {
            manager.panelViewList.OnDelImage();
        }
        else if(manager.curWindowType == WindowType.ClubPost
            || manager.curWindowType == WindowType.ClubEditor)
        {
            manager.panelAssociationPost.OnDelClub();
        }
        else if(manager.curWindowType == WindowType.ComicPost
                || manager.curWindowType == WindowType.ComicEditor)
        {
            manager.panelComicPost.OnDelComic();
        }
        else if(manager.curWindowType == WindowType.GoodsEditor
            || manager.curWindowType == WindowType.GoodsPost)
        {
            (manager.GetCurPanel() as PanelFlexible).info.OnDelInfo();
        }
    }

    private void OnButtonBillboard()
    {
        if (manager.curWindowType == WindowType.ComicInfo)
        {
            manager.panelComicInfo.info.OnPostBillboard();
        }
        else if (manager.curWindowType == WindowType.ClubInfo)
        {
            manager.panelAssociationInfo.info.OnPostBillboard();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// go is the clicked object, and its parent carries the PlamSwitch whose Text is the current
    /// label. The text is compared by exact string equality to the SoftString.plamButton constants,
    /// so a label that matches none of them does nothing. The guest check runs before any matching.
    /// </summary>
    public void OnPawButton(GameObject go)
    {
        if (false == this.CheckUser())
        {
            return;
        }
        string text = go.transform.parent.GetComponent<PlamSwitch>().Text;
        if (text.Equals(SoftString.plamButton.Home))
        {
            this.OnButtonHome();
        }
        else if (text.Equals(SoftString.plamButton.Create))
        {
            this.OnButtonCreate();
        }
        else if (text.Equals(SoftString.plamButton.UserList))
        {
            this.OnButtonUserList();
        }
        else if (text.Equals(SoftString.plamButton.AllList))
        {
            this.OnButtonAllList();
        }
        else if (text.Equals(SoftString.plamButton.Talk))
        {
            this.OnButtonTalk();
        }
        else if (text.Equals(SoftString.plamButton.Join))
        {
            this.OnButtonJoin();
        }
        else if (text.Equals(SoftString.plamButton.Quit))
        {
            this.OnButtonQuit();
        }
        else if (text.Equals(SoftString.plamButton.Like))
        {
            this.OnButtonLike();
        }
        else if (text.Equals(SoftString.plamButton.UnLike))
        {
            this.OnButtonUnLike();
        }
        else if (text.Equals(SoftString.plamButton.Share))
        {
            this.OnButtonShare();
        }
        else if (text.Equals(SoftString.plamButton.Modify))
        {
            this.OnButtonModify();
        }
        else if (text.Equals(SoftString.plamButton.Post))
        {
            this.OnButtonPost();
        }
        else if (text.Equals(SoftString.plamButton.Member))
        {
            this.OnButtonMember();
        }
        else if (text.Equals(SoftString.plamButton.Add))
        {
            this.OnButtonAdd();
        }
        else if (text.Equals(SoftString.plamButton.Del))
        {
            this.OnButtonDel();
        }
        else if (text.Equals(SoftString.plamButton.Billboard))
        {
            this.OnButtonBillboard();
        }
        else if (text.Equals(SoftString.plamButton.Black))
        {
            this.OnButtonBlack();
        }
        else if (text.Equals(SoftString.plamButton.White))
        {
            this.OnButtonWhite();
        }
        else if (text.Equals(SoftString.plamButton.Check))
        {
            this.OnButtonCheck();
        }
        else if (text.Equals(SoftString.plamButton.Date))
        {
            this.OnButtonDate();
        }
        else if (text.Equals(SoftString.plamButton.UnDate))
        {
            this.OnButtonUnDate();
        }
        else if (text.Equals(SoftString.plamButton.Authority))
        {
            this.OnButtonAuthority();
        }
        else if (text.Equals(SoftString.plamButton.Summon))
        {
            this.OnButtonSummon();
        }
    }
}
