/*
 * Shows one message as a summary row. The message is either passed in directly or picked from a
 * list. Init(list, type) chooses the entry and then calls Init(info), which fills the labels
 * through SetContent and lays out the row. Update shows root only while the row is inside the clip
 * area, and every timeTick seconds it starts a sender-image load, guarded by the loading flag.
 * Taps on the row select the matching club, comic, message or user in SoftGlobal and switch
 * manager.curWindowType. OnDel starts a delete request, and DelOver releases the download pause
 * before returning to the previous panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBrief : MonoBehaviour
{
    public UISprite Sprite_bak;
    public UITexture Texture_Image;
    public UILabel  Label_sender, Label_receiver, Label_title, Label_content, Label_address, Label_hot, Label_time, Label_view;
    public GameObject obj_del;

    /// <summary>
    /// The message on display. Both Init overloads set it, and every handler below reads it.
    /// </summary>
    public MessageData data;
    /// <summary>
    /// The list given to Init(list, type), sorted in place. Outside the message center, its count
    /// fills Label_hot.
    /// </summary>
    public List<MessageData> dataList;
    SoftManager manager;
    public GameObject root;
    /// <summary>
    /// Set only by Init(list, type). SetContent uses it to choose the message-center layout or the
    /// list layout.
    /// </summary>
    private EInfoType infoType;
    /// <summary>
    /// Seconds between image-load attempts. timeCounter adds up frame time toward it, and loading
    /// stays true from the request until LoadImageOver.
    /// </summary>
    float timeTick = 0.5f;
    float timeCounter;
    bool loading = false;
    void Start()
    {
    }

    /// <summary>
    /// root is switched on while the labels and layout are set, then switched off at the end.
    /// Update turns it back on only while the row is in the clip area.
    /// </summary>
    void Init(MessageData info)
    {
        if (manager == null)
        {
            manager = SoftManager.Singleton();
        }

        // Starting the counter at timeTick means the first visible Update tries the image load at
        // once. The counter is not below timeTick, so the else branch runs immediately instead of
        // after a wait.
        timeCounter = timeTick;

        root.SetActive(true);
        data = info;

        SetContent();

        // Resets the texture so that LoadImage's name check lets a new load begin for this sender.
        Texture_Image.mainTexture = SoftDefault.GetWhite();


        // The delete button appears only in the message center, and only when the current user
        // name equals SoftString.MasterName.
        if (manager.curWindowType == WindowType.MessageCenter)
        {
            // 管理界面
            obj_del.SetActive(SoftGlobal.userInfo.name.Equals(SoftString.MasterName));
        }
        else
        {
            obj_del.SetActive(false);
        }

        // 布局位置。      
        SoftGlobal.ResetBlock(Sprite_bak.transform, root.transform, 0, 36, 0);
        root.SetActive(false);
    }

    /// <summary>
    /// Visibility is updated every frame before the timer runs. This means a load starts only for
    /// rows that are on screen, and at most once per timeTick while no load is pending.
    /// </summary>
    void Update()
    {     
        root.SetActive(SoftGlobal.InClip(gameObject));
        if (timeCounter < timeTick)
        {
            timeCounter += Time.deltaTime;
        }
        else
        {
            timeCounter = 0;
            if (root.activeSelf && !loading)
            {
                LoadImage();
            }
        }
    }

    public void LoadImage()
    {
        // A load goes ahead only while the current texture is named "white". A texture with any
        // other name makes later ticks return here.
        if (!Texture_Image.mainTexture.name.Equals("white"))
        {
            return;
        }

        if (Texture_Image != null)
        {
            loading = true;
            // Takes a loader from the pool and asks it to fill Texture_Image by sender name.
            // LoadImageOver clears the loading flag whatever code it receives.
            GameObject obj = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            obj.GetComponent<ImageLoaderWT>().LoadImageByName(data.sender, Texture_Image, LoadImageOver);
        }
    }

    void LoadImageOver(int code)
    {
        loading = false;
    }

    /// <summary>
    /// The list is expected to be non-empty, because list[0] is read. For chat types the row shows
    /// the last entry after sorting; otherwise it takes the first topic head (topicID 0 or equal to
    /// its own ID). Only club and comic notices keep that head. Every other type falls back to the
    /// last sorted entry.
    /// </summary>
    public void Init(List<MessageData> list, EInfoType type)
    {
        infoType = type;
        dataList = list;
        MessageComparer cp = new MessageComparer(MessageComparer.MessageSortType.Data, false);
        dataList.Sort(cp);
        if (list.Count > 0 && list[0].type == EMessageType.ChatClub || list[0].type == EMessageType.ChatComic || list[0].type == EMessageType.Chat)
        {
            data = dataList[dataList.Count - 1];
        }
        else
        {
            // If no entry is a topic head, data keeps whatever value it held before this call.
            foreach (MessageData md in dataList)
            {
                if (md.topicID == 0 || md.topicID == md.ID)
                {
                    data = md;
                    break;
                }
            }
        }
        if (data.type == EMessageType.NoticeClub || data.type == EMessageType.NoticeComic)
        {
            Init(data);
        }
        else
        {
            Init(dataList[dataList.Count - 1]);
        }
    }

    void SetContent()
    {
        Label_view.text = "" + data.hotNum;


        Label_sender.text = data.sender;
        Label_receiver.text = data.receiver;
        
        Label_title.text = data.title;       

        // Shows the first 10 characters of the time string. A shorter string throws
        // ArgumentOutOfRangeException.
        Label_time.text = data.time.Substring(0, 10);
        if (infoType == EInfoType.MessageCenter)
        {
            // MessageKind is indexed by the enum's integer value, so it needs an entry for every
            // message type.
            Label_content.text = SoftString.MessageKind[(int)data.type]+":";
            Label_address.text = data.infoFrom;  
        }
        else
        {
            Label_content.text = string.Empty;
            // The count is capped for display. For example, 1200 entries shows 999.
            Label_hot.text = (dataList.Count > 999 ? 999 : dataList.Count).ToString();
        }
        // The content label is appended to, after the prefix set above. Chat types add the message
        // content; notices and every other type add the title.
        switch (data.type)
        {
            case EMessageType.Chat:
            case EMessageType.ChatComic:
            case EMessageType.ChatClub:
            case EMessageType.ChatAD:
                Label_content.text += data.content;
                break;
            case EMessageType.NoticeComic:
            case EMessageType.NoticeClub:
                Label_content.text += data.title;
                break;
            default:
                Label_content.text += data.title;
                break;
        }
    }

    public void OnDel()
    {
        // The pause is set before the request and lifted in DelOver, so it spans the whole round
        // trip.
        manager.GetPause().SetPause(PauseType.DownLoad);
        LoadingManager.DelMessage(DelOver, data.ID, SoftGlobal.userInfo.name);
    }

    void DelOver(int code)
    {
        manager.GetPause().CancelPause(PauseType.DownLoad);
        // The toast appears when the delete succeeds (code 1). Either way the message center is
        // flagged for refresh and the panel closes.
        if (code == 1)
        {
            manager.GetWindowTips().ShowToast(SoftString.PostOK);
        }
        SoftGlobal.updataList[EInfoType.MessageCenter] = true;
        manager.ReturnPanel();
    }

    public void OnMessageOpen()
    {
        // Entries with a negative ID open nothing.
        if (data.ID < 0)
        {
            return;
        }

        // Matches a club by name against infoFrom. The loop does not break, so with duplicate
        // names the last match wins. With no match, the window type stays unchanged.
        if (data.type == EMessageType.NoticeClub && manager.curWindowType == WindowType.MessageCenter)
        {
            // 社团显示窗口。
            foreach (AssociationData ad in SoftGlobal.clubData.Values)
            {
                if (ad.name.Equals(data.infoFrom))
                {
                    manager.panelAssociationInfo.curPanelIndex = 2;
                    manager.curWindowType = WindowType.ClubInfo;

                    SoftGlobal.curClub = ad;
                    SoftGlobal.curClubID = ad.ID;
                }
            }
        }
        else if (data.type == EMessageType.NoticeComic && manager.curWindowType == WindowType.MessageCenter)
        {
            // 漫画显示窗口。
            foreach (ComicData cd in SoftGlobal.comicData.Values)
            {
                if (cd.name.Equals(data.infoFrom))
                {
                    manager.panelComicInfo.curPanelIndex = 2;
                    manager.curWindowType = WindowType.ComicInfo;

                    SoftGlobal.curComic = cd;
                    SoftGlobal.curComicID = cd.ID;
                }
            }
        }
        else if (MessageTool.IsChatType(data.type))
        {
            SoftGlobal.curMessage = data;
            manager.curWindowType = WindowType.MessageInfo;
        }
        else
        {            
            // Resolves the topic: topicID first, then the message's own ID. For example, topicID 0
            // and ID 42 gives 42. If both are non-positive, nothing opens.
            int topicID = 0;
            if (!MessageTool.IsSysType(data.type))
            {
                topicID = data.topicID;
                if (topicID <= 0)
                {
                    topicID = data.ID;
                }
                if (topicID <= 0)
                {
                    return;
                }

                Dictionary<int, MessageData> cur=new Dictionary<int, MessageData>();
                if (data.type == EMessageType.NoticeComic)
                {
                    cur = SoftGlobal.messageComic;
                }
                else if (data.type == EMessageType.NoticeClub)
                {
                    cur = SoftGlobal.messageClub;
                }
                else if (MessageTool.IsChatType(data.type))
                {
                    cur = SoftGlobal.messageChat;
                }
                else
                {
                    cur = SoftGlobal.messageList;
                }
                

                // The Dictionary indexer throws KeyNotFoundException if the topic is not in the
                // chosen dictionary.
                SoftGlobal.curMessage = cur[topicID];
            }
            else
            {
                // 系统信息。
                SoftGlobal.curMessage = SoftDefault.sysMessage;
            }
            manager.curWindowType = WindowType.MessageInfo;
        }
    }

    public void OnUserInfoOpen()
    {
        // ID 0 with only a name leaves the user view to look the user up by sender name.
        SoftGlobal.otherUser.ID = 0;
        SoftGlobal.otherUser.name = data.sender;
        manager.curWindowType = WindowType.UserView;
    }
}
