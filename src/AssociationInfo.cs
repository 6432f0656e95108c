/*
 * Drives the club detail panel. UpdateClubInfo requests the club selected in SoftGlobal, and its
 * callback fills labels, contact rows and the editor button from SoftGlobal.curClub. It then
 * restacks the page frames, fetches the chat conversation ID and raises flags. Update polls those
 * flags every 30 frames while the panel is on index 1 and starts the face and album downloads.
 * Button handlers copy contacts and addresses, open album images, and join or quit the club
 * through LoadingManager. The join and quit handlers hold a download pause until their callback
 * runs and keep SoftGlobal.clubUserID and the chat conversation in step with the result.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 社团 - Panel
/// </summary>
public class AssociationInfo : MonoBehaviour
{
    //Label
    public UITexture pic_image; //image
    public UILabel label_type;
    public UILabel label_state;
    public UILabel label_member;
    public UILabel label_battle;
    public UILabel label_area;
    public UILabel label_address;
    public UILabel label_tag;
    public UILabel label_declare;
    public UILabel label_info;
    /// <summary>
    /// Title and info labels alternate in pairs, so a title is at 2n and its info at 2n+1. Each
    /// pair shares a parent row that is shown or hidden as a whole.
    /// </summary>
    public UILabel[] label_contact;

    
    /// <summary>
    /// Parsed contact entries from the last ResetClubInfo. SaveContactToClipboard reads them, so
    /// that handler relies on ResetClubInfo having run first.
    /// </summary>
    private ContactData[] contact;
    public UITable table_root;  //Button   
    public UITexture[] ImageList; //album

    //Init
    private SoftManager manager;
    public AssociationData data;
    public List<AlbumData> albumList = new List<AlbumData>();
    /// <summary>
    /// Flags polled by Update. Only updateImage starts work there; the other two are just cleared
    /// by Update.
    /// </summary>
    public bool updateImage;
    public bool updateMember;
    public bool updatePostBar;

    //Frame
    public Transform frameBillboard;
    public Transform frameInfo;
    public Transform frameTag;
    public Transform frameContact;
    public Transform frameMarket;
    public Transform frameNetPanel;
    public Transform frameBottom;

    //Var
    public int curID = -99;
    /// <summary>
    /// URL held between the prompt in SaveContactToClipboard and its OnOK or OnCancel answer.
    /// </summary>
    private string saveUrl = string.Empty;
    /// <summary>
    /// 1 when the last join request carried posted text, 0 when it did not; JoinOver reads it to
    /// choose the follow-up screen.
    /// </summary>
    private int selectYue = 0;
    /// <summary>
    /// ID of the club whose conversation was requested most recently, used to drop late replies for
    /// another club.
    /// </summary>
    private long lastConversationClubID;

    //Init
    public void Init()
    {
        this.manager = SoftManager.Singleton();
    }

    //Update
    void Update()
    {
        // Flag work runs only on every 30th frame. It needs Init to have set manager and the
        // current panel to be on index 1.
        if (Time.frameCount % 30 == 0)
        {
            if (manager == null)
            {
                return;
            }
            if (manager.curPanel.curPanelIndex != 1)
            {
                return;
            }

            if (updateImage)
            {
                updateImage = false;
                LoadImage();
            }
            if (updateMember)
            {
                updateMember = false;
            }
            if (updatePostBar)
            {
                updatePostBar = false;
            }
        }
    }


    //Init
    public void ResetNull()
    {
        // Shows placeholder values until UpdateClubInfo's callback fills real data. Contact rows
        // are hidden by deactivating the parent of every title label.
        curID = 0;
        label_type.text = SoftString.DefaultClub.KindDetail[0];
        label_state.text = string.Empty;
        label_member.text = "0";
        label_battle.text = "0";
        label_area.text = "Loading...";
        label_address.text = "Loading...";
        label_tag.text = string.Empty;
        label_declare.text = "Loading...";
        label_info.text = "Loading...";
        for (int i = 0; i < label_contact.Length; i += 2)
        {
            label_contact[i].transform.parent.gameObject.SetActive(false);
        }

        pic_image.mainTexture = SoftDefault.GetClubImage();
        for (int i = 0; i < ImageList.Length; i++)
        {
            ImageList[i].mainTexture = SoftDefault.GetThumb();
        }
        //Album
        albumList.Clear();

        UpdateFrame();
    }

    //Update
    public void UpdateClubInfo()
    {
        // A download pause is set before the request and cleared in UpdateOver.
        curID = SoftGlobal.curClubID;
        manager.GetPause().SetPause(PauseType.DownLoad);
        LoadingManager.LoadClubInfo(UpdateOver, SoftGlobal.curClubID);
    }

    //Load
    private void UpdateOver(int code)
    {
        manager.GetPause().CancelPause(PauseType.DownLoad);
        SoftGlobal.SetClubData(SoftGlobal.curClub);
        ResetClubInfo();

        // Setting the flags defers the image and album downloads to the next polling frame of
        // Update.
        updateImage = true;
        updateMember = true;
        updatePostBar = true;

    }


    //Reset 
    public void ResetClubInfo()
    {
        data = SoftGlobal.curClub;

        // type and authentication are used directly as indexes into the string tables.
        label_type.text = SoftString.DefaultClub.KindDetail[data.type];
        label_state.text = SoftString.AssociationState[data.authentication];
        label_member.text = data.memberNum.ToString();
        label_battle.text = data.ATK.ToString();
        label_area.text = data.area;
        // Province, city and location are joined with no separator.
        label_address.text = data.province + data.city + data.location;
        StringBuilder builder = new StringBuilder();
        // Tags are split on single spaces and rejoined with eight spaces, e.g. "a b" becomes "a
        // b".
        string[] tag = data.tag.Split(' ');
        for (int i = 0; i < tag.Length; i++)
        {
            builder.Append(tag[i]);
            if (i != tag.Length - 1)
            {
                builder.Append("        ");
            }
        }
        label_tag.text = builder.ToString();

        if (data.declare != null)
            label_declare.text = data.declare.Replace(" ", string.Empty);
        else
            label_declare.text = string.Empty;

        if (data.intro != null)
            label_info.text = data.intro.Replace(" ", string.Empty);
        else
            label_info.text = string.Empty;

        // A "JOIN" entry is never displayed. An info containing "TRUE" (in any case) sets
        // checkJoin, and the blanked title makes the later loops skip it.
        contact = TextPrase.PraseContact(data.contact);
        for (int i = 0; i < contact.Length; i++)
        {
            if (contact[i].title.ToUpper().Equals("JOIN"))
            {
                data.checkJoin = contact[i].info.ToUpper().Contains("TRUE") ? true : false;
                contact[i].title = string.Empty;
            }
        }
        // Shown entries fill label pairs in order, skipping blanked titles. Entries beyond the
        // number of label pairs are dropped, and curNum ends as the count of filled pairs.
        int curNum = 0;
        for (int i = 0; i < contact.Length; i++)
        {
            if (contact[i].title.Equals(string.Empty))
                continue;
            if (label_contact.Length > curNum * 2)
            {
                label_contact[curNum * 2].text = contact[i].title;
                label_contact[curNum * 2 + 1].text = contact[i].info;
                curNum++;
            }
        }
        // Rows for the filled pairs are shown and the remaining rows are hidden.
        for (int i = 0; i < label_contact.Length / 2; i++)
        {
            if (i < curNum)
                label_contact[i * 2].transform.parent.gameObject.SetActive(true);
            else
                label_contact[i * 2].transform.parent.gameObject.SetActive(false);
        }
        // When a label's processedText differs from the full info, the text is cut by its last two
        // characters and "..." is added. For example, a processedText of "abcdefgh" becomes
        // "abcdef...".
        int labelIndex = 0;
        for (int i = 0; i < contact.Length; i++)
        {
            if (contact[i].title.Equals(string.Empty))
                continue;
            if (label_contact.Length <= labelIndex * 2 + 1)
                break;
            if (!label_contact[labelIndex * 2 + 1].processedText.Equals(contact[i].info))
            {
                label_contact[labelIndex * 2 + 1].text = label_contact[labelIndex * 2 + 1].processedText.Substring(0, label_contact[labelIndex * 2 + 1].processedText.Length - 2) + "...";
            }
            labelIndex++;
        }
        

        // The editor button is shown only when IsClubMaster matches the current user name with
        // this club.
        if (SoftGlobal.IsClubMaster(SoftGlobal.userInfo.name, data.name))
        {
            manager.GetLink().ShowEditor(true);
        }
        else
        {
            manager.GetLink().ShowEditor(false);
        }
                
        UpdateFrame();
        LoadConversationID();
    }

    //Update Frame
    private void UpdateFrame()
    {
        // Stacks the seven frames top to bottom. Each frame's grandparent is placed at the running
        // offset, which then drops by the frame's UISprite height plus a 30 unit gap. With heights
        // 200 and 150, the second frame sits at -230 and the third at -410. Each frame therefore
        // needs a UISprite and two parent levels.
        float deltaY = 0;
        List<Transform> frames = new List<Transform>();
        frames.Add(this.frameBillboard);
        frames.Add(this.frameInfo);
        frames.Add(this.frameTag);
        frames.Add(this.frameContact);
        frames.Add(this.frameMarket);
        frames.Add(this.frameNetPanel);
        frames.Add(this.frameBottom);
        for (int i = 0; i < frames.Count; i++)
        {
            frames[i].parent.parent.localPosition = new Vector3(0, deltaY, 0);
            SoftGlobal.ResetFrame(frames[i], frames[i].parent.parent);
            deltaY -= frames[i].GetComponent<UISprite>().height; 
            deltaY -= 30;
        }
    }
    

    //Question
    private void LoadImage()
    {
        // The face is fetched only for URLs containing ".png". The album request for curID is sent
        // either way.
        if (data.face.Contains(".png"))
        {
            if (pic_image != null)
            {
                GameObject go = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
                go.GetComponent<ImageLoaderWT>().LoadImage(data.face, pic_image, EImageType.ClubImage, null);
            }
        }
        //广告图
        manager.net.AlbumGetImage(LoadAlbumOver, curID, EInfoType.Club);
    }


    public void OnViewImage(GameObject go)
    {
        // The first character of the button name is read as the album index. Indexes past the end
        // are clamped to the last entry, and an empty album leaves -1, which returns. For example,
        // "3" with two entries opens index 1.
        int index = int.Parse(go.name.Substring(0, 1));
        if (index >= albumList.Count)
        {
            index = albumList.Count - 1;
        }
        if (index < 0)
        {
            return;
        }
        manager.panelViewImage.info.ResetData(EInfoType.Club, index, albumList);
        manager.curWindowType = WindowType.ViewImage;
    }

    //Question
    public void OnViewList()
    {
    }
    
    //Question
    private void LoadAlbumOver(string txt)
    {
        Debuger.Log("  Load  Image  Billboard  Over : " + txt);
        albumList.Clear();

        // Replies shorter than 10 characters are treated as no album. A single entry with an empty
        // path is stored, so SetImage shows the default thumbnail and OnViewImage still has index
        // 0.
        if (txt.Length < 10)
        {
            albumList.Clear();
            AlbumData defaultData = new AlbumData();
            defaultData.ImagePath = string.Empty;
            albumList.Add(defaultData);
            Debuger.Log("Receive data length to short. Set default Null.");
        }
        else
        {
            NetAssociationImage[] list = ConfigLoader<NetAssociationImage>.LoadArray(txt);
            for (int i = 0; i < list.Length; i++)
            {
                albumList.Add(NetConvert.ToAlbumData(list[i]));
            }
        }

        SetImage();
    }

    private void SetImage()
    {
        // Each thumbnail slot gets a pooled download when its album entry has a ".png" path.
        // Otherwise, including slots past the album's end, it gets the default thumbnail.
        for (int i = 0; i < ImageList.Length; i++)
        {
            if (albumList.Count > i)
            {
                if (albumList[i].ImagePath.Contains(".png") && ImageList[i] != null)
                {
                    GameObject go = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
                    go.GetComponent<ImageLoaderWT>().LoadImage(albumList[i].ImagePath, ImageList[i], EImageType.ClubAlbumThumb, null);
                }
                else
                {
                    ImageList[i].mainTexture = SoftDefault.GetThumb();
                }
            }
            else
            {
                ImageList[i].mainTexture = SoftDefault.GetThumb();
            }
        }
    }

    //Question
    public void SaveContactToClipboard(GameObject go)
    {
        // The first digit of the button name is a 1-based index into the shown contacts, so the
        // blanked JOIN entry is skipped as the label loops above skip it.
        int i = int.Parse(go.name.Substring(0, 1));
        // If the index is 0 or larger than the number of shown contacts, info ends empty or as the
        // last shown entry.
        string info = string.Empty;
        for (int k = 0; k < contact.Length && i > 0; k++)
        {
            if (contact[k].title.Equals(string.Empty))
                continue;
            i--;
            info = contact[k].info;
        }
        saveUrl = string.Empty;
        // Links ask first: OnOK opens the URL and OnCancel copies it. Any other text is copied at
        // once with a toast.
        if (info.ToLower().Contains("http://") || info.ToLower().Contains("https://"))
        {
            saveUrl = info;
            manager.GetWindowTips().ShowTips(ENoticeType.Check, SoftString.AskURL + "\n\n" + saveUrl, OnOK, OnCancel);
        }
        else
        {
            TextPrase.Clipboard(info);
            string combo = string.Format(SoftString.FormatClipboard, info);
            manager.GetWindowTips().ShowToast(combo);
        }
    }

    //Question
    private void OnOK(object obj)
    {
        SDKSoftTool.OpenWWW(saveUrl);
    }
    //Question
    private void OnCancel(object obj)
    {
        TextPrase.Clipboard(saveUrl);
        string combo = string.Format(SoftString.FormatClipboard, saveUrl);
        manager.GetWindowTips().ShowToast(combo);
    }


    //Question
    public void SaveAddressToClipboard(GameObject go)
    {
        // Copies the text of the UILabel on the clicked object and confirms it with a toast.
        string text = go.GetComponent<UILabel>().text;
        TextPrase.Clipboard(text);
        string combo = string.Format(SoftString.FormatClipboard, text);
        manager.GetWindowTips().ShowToast(combo);
    }


    //Question
    public void OnGetMember()
    {
        // Marks the member list for refresh and switches the panel to index 0.
        SoftGlobal.updataList[EInfoType.ClubMember] = true;
        manager.curPanel.curPanelIndex = 0;
    }
    //Question
    public void OnGetBillboard()
    {
        // Marks the billboard for refresh and switches the panel to index 2.
        SoftGlobal.updataList[EInfoType.ClubBillboard] = true;
        manager.curPanel.curPanelIndex = 2;
    }
    //Question
    public void OnGetMarket()
    {
        manager.curWindowType = WindowType.MarketWhite;
    }
    //Question
    public void OnJoinClub()
    {
        // When the club's contacts allowed JOIN, a join message form is prepared and shown.
        // Otherwise a posting form opens, and PostYueOver sends the request.
        if (data.checkJoin)
        {
            MessageTool.SetPostMessage( EMessageType.Join, string.Empty, data.name, 0, 0, string.Empty);
            manager.GetWindowTips().ShowFliter(EGameProps.FliterPostMessage, null);
        }
        else
        {
            manager.GetWindowTips().ShowFliter(EGameProps.FliterPostYue, PostYueOver);
        }
    }

    //发帖子成功后的回调
    private void PostYueOver(object obj)
    {
        string text = obj as string;
        if (text == null)
        {
            // With no text returned, the request uses mode 2 with an empty string. With text, it
            // uses mode 1 and sends that text.
            LoadingManager.UpdateUserHobby(JoinOver, EInfoType.ClubMember, 2, string.Empty); //stayClub mode = 2
        }
        else
        {
            LoadingManager.UpdateUserHobby(JoinOver, EInfoType.ClubMember, 1, text); //mode = 1
        }
        selectYue = text == null ? 0 : 1;
        // The pause is set after the request is issued and cleared in JoinOver.
        manager.GetPause().SetPause(PauseType.DownLoad);
    }
    //加入
    private void JoinOver(int code)
    {
        manager.GetPause().CancelPause(PauseType.DownLoad);
        // On success the club ID is added to clubUserID and the member list is flagged. If the
        // panel is still on index 1, a join with text switches to panel 0, and one without text
        // updates the palm button.
        if (code == 1)
        {
            manager.GetWindowTips().ShowToast(SoftString.PostOK);
            updateMember = true;
            SoftGlobal.updataList[EInfoType.ClubMember] = true;
            SoftGlobal.clubUserID.Add(SoftGlobal.curClub.ID);

            if (manager.curPanel.curPanelIndex == 1)
            {
                if (selectYue == 1)
                {
                    manager.curPanel.curPanelIndex = 0;
                }
                else
                {
                    manager.GetWindowPlam().SetWindowPlam(SoftString.plamButton.plamClubUser1);
                }
            }
        }
        else
        {
            manager.GetWindowTips().ShowToast(SoftString.NetError[code]);
        }

        // The conversation is joined only when the join succeeded and the club ID is positive.
        if (code == 1 && data.ID > 0)
        {
            // The conversation ID comes from LoadConversationOver; it stays at its previous value
            // if that reply was unusable.
            TaoBaoOpenIM.Singleton().JoinConversation(data.conversationID);
        }
    }

    //离开
    public void OnQuitClub()
    {
        manager.GetWindowTips().ShowTips(ENoticeType.Check, SoftString.AskClubExit, DoQuitOK);
    }
    private void DoQuitOK(object obj)
    {
        manager.GetPause().SetPause(PauseType.DownLoad);
        // Mode 3 is the leave request; the pause set just above is cleared in QuitOver.
        LoadingManager.UpdateUserHobby(QuitOver, EInfoType.ClubMember, 3, null);   //stayClub  mode = 3
    }
    private void QuitOver(int code)
    {
        manager.GetPause().CancelPause(PauseType.DownLoad);
        // On success the club ID is removed from clubUserID, the member list is flagged and the
        // palm button is reset.
        if (code == 1)
        {
            manager.GetWindowTips().ShowToast(SoftString.PostOK);
            updateMember = true;
            SoftGlobal.updataList[EInfoType.ClubMember] = true;
            SoftGlobal.clubUserID.Remove(SoftGlobal.curClub.ID);
            manager.GetWindowPlam().SetWindowPlam(SoftString.plamButton.plamClubUser);
        }
        else
        {
            manager.GetWindowTips().ShowToast(SoftString.NetError[code]);
        }

        if (code == 1 && data.ID > 0)
        {
            TaoBaoOpenIM.Singleton().ExitConversation(data.conversationID);
        }
    }
    

    //Question
    public void OnMeeting()
    {
        // Only members can open the chat. On iOS and Android it opens the IM conversation when one
        // is known; other platforms fall back to DoMeeting.
        if (!SoftGlobal.IsClubMember(SoftGlobal.curClubID))
        {
            manager.GetWindowTips().ShowToast(SoftString.LocalTips[3]);
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (data.conversationID > 0)
            {
                TaoBaoOpenIM.Singleton().OpenConversation(data.conversationID);
            }
            else
            {
                manager.GetWindowTips().ShowToast(SoftString.DefaultClub.ConversationNull);
            }
        }
        else
        {
            DoMeeting();
        }
    }
    public void DoMeeting()
    {
        // Reuses an existing club chat message found for this club name. Otherwise it builds a new
        // one with ID 0, the current user as sender and no receiver.
        MessageData message = MessageTool.FindMeetingMessage(EMessageType.ChatClub, data.name);
        if (message == null)
        {
            SoftGlobal.curMessage = new MessageData();
            SoftGlobal.curMessage.ID = 0;
            SoftGlobal.curMessage.type = EMessageType.ChatClub;
            SoftGlobal.curMessage.infoFrom = data.name;
            SoftGlobal.curMessage.sender = SoftGlobal.userInfo.name;
            SoftGlobal.curMessage.receiver = string.Empty;
        }
        else
        {
            SoftGlobal.curMessage = message;
        }
        manager.curWindowType = WindowType.MessageInfo;
    }

    //Question
    public void OnPostBillboard()
    {
        // Prepares a club notice message; PostBillboardOver then flags the post bar and reloads
        // the billboard.
        MessageTool.SetPostMessage( EMessageType.NoticeClub, string.Empty, SoftGlobal.curClub.name, 0, 0, string.Empty);
        manager.GetWindowTips().ShowFliter(EGameProps.FliterPostMessage, PostBillboardOver);
    }

    //Frame
    private void PostBillboardOver(object obj)
    {
        updatePostBar = true;
        manager.panelAssociationInfo.msgCenter.ResetBillboard();
    }
    private void LoadConversationID()
    {
        // The club ID is captured in the closure, so the callback can tell which club its reply
        // belongs to.
        lastConversationClubID = data.ID;
        long clubID = data.ID;
        LoadingManager.LoadChatRoom(delegate(string id) { LoadConversationOver(id, clubID); }, data.ID, 2, 1);
    }
    private void LoadConversationOver(string conversationID, long clubID)
    {
        // A reply for a club other than the latest requested is ignored. Only IDs that parse and
        // are positive replace data.conversationID.
        if (clubID != lastConversationClubID)
        {
            return;
        }

        long conID = 0;

        if (long.TryParse(conversationID, out conID))
        {
            if (conID > 0)
            {
                data.conversationID = conID;
            }
        }
    }

}
