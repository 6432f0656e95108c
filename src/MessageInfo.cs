/*
 * Shows the detail view of SoftGlobal.curMessage: a title area, a scrolling list of pooled
 * MessageBlock objects and, for chats and notices, a reply box. PreMove enters the view: for a new
 * message it sizes the panels in PreSetTitle, releases the old blocks and loads content. ReSetInfo
 * rebuilds dataList from the SoftGlobal dictionary that matches the message type, then UpdateInfo
 * groups it into topics and adds, reuses or places blocks. RunInfo adds Time.deltaTime, so it is
 * meant to be called once per frame; it polls chat entries every timeTick seconds and cancels a
 * targeted reply when the input loses focus. Replies run OnDoReply, then OnReply, then PostReply,
 * and ReplyOver reloads.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageInfo : MonoBehaviour
{
    public GameObject root_title, root_content, root_reply;
    public UIPanel panel_content;
    public UISprite Sprite_title, Sprite_content;
    public UILabel	Label_title;

    public GameObject root_tips;
    public UILabel	Label_type, Label_date, Label_hot;

    public UIInput input_reply;
    public UILabel Label_reply_tips;

    public MessageData data;

    /// <summary>
    /// The entries for the current message. ReSetInfo refills it and UpdateInfo sorts it. Blocks
    /// whose IDs drop out of it are returned to the pool.
    /// </summary>
    public List<MessageData> dataList = new List<MessageData>();
    /// <summary>
    /// A single reply object reused for every post. Its receiver and replyID survive between posts
    /// only while bolckReply is set.
    /// </summary>
    private MessageData replyData = new MessageData();

    SoftManager manager;
    /// <summary>
    /// The blocks currently shown, in creation order. GetFloor walks this list by index.
    /// </summary>
    public List<MessageBlock> blockList = new List<MessageBlock>();
    
    Object prefab, prefabSys, prefabChat, prefabChat2;

    public UITable table_title, table_content;

    /// <summary>
    /// PreMove compares the message ID against this value to decide whether to rebuild.
    /// </summary>
    public int curID = -1;
    /// <summary>
    /// Seconds between chat polls in RunInfo.
    /// </summary>
    float timeTick = 5.0f;
    float timeCounter;

    void Start()
    {
    }

    public void RunInfo()
    {
        if (timeCounter < timeTick)
        {
            timeCounter += Time.deltaTime;
        }
        else
        {
            timeCounter = 0;
            ReplyListen();
        }

        // A targeted reply lasts only while the input keeps focus. Once focus moves elsewhere, the
        // typed text and the reply tip are cleared.
        if (bolckReply && UICamera.selectedObject != input_reply.gameObject)
        {
            bolckReply = false;
            input_reply.value = string.Empty;
            Label_reply_tips.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads each prefab at most once and caches the manager. It must run before any handler that
    /// uses manager.
    /// </summary>
    public void Init()
    {
        if (prefab == null)
        {
            prefab = Resources.Load("Prefab/MessageBlock");
        }
        if (prefabSys == null)
        {
            prefabSys = Resources.Load("Prefab/MessageSys");
        }
        if (prefabChat == null)
        {
            prefabChat = Resources.Load("Prefab/MessageChat");
        }
        if (prefabChat2 == null)
        {
            prefabChat2 = Resources.Load("Prefab/MessageChat2");
        }

        manager = SoftManager.Singleton();
    }

    /// <summary>
    /// Chat rows use different pool types for the current user's own messages and for other
    /// senders' messages.
    /// </summary>
    GameObject CreateChatPrefab(MessageData msgData)
    {
        if (msgData.sender.Equals(SoftGlobal.userInfo.name))
        {
            return GamePoolManager.GetInstance().AddObject(EGameProps.MessageChatSelf, Vector3.one, Vector3.zero);
        }
        else
        {
            return GamePoolManager.GetInstance().AddObject(EGameProps.MessageChat, Vector3.one, Vector3.zero);
        }
    }

    /// <summary>
    /// For chats, scrolls so the last block's bottom edge is in view. That edge is -localY plus the
    /// block height. For example, a block at y -900 with height 100 ends at 1000; with a clip
    /// height of 600 and a panel y of 300, the view moves up 100. blockList must be non-empty here.
    /// Moves that are zero or negative are skipped.
    /// </summary>
    void AutoChatMove()
    {
        if (MessageTool.IsChatType(data.type))
        {
            MessageBlock mb = blockList[blockList.Count - 1];

            float height = -mb.transform.localPosition.y + mb.sprite_block.height;
            Vector3 movePos = new Vector3(0, height - panel_content.baseClipRegion.w - panel_content.transform.localPosition.y, 0);

            if (movePos.y > 0)
            {
                panel_content.GetComponent<UIScrollView>().MoveRelative(movePos);
            }
        }
    }

    /// <summary>
    /// Sets the title text by message type, then sizes the title area, the optional reply box and
    /// the clipped content panel.
    /// </summary>
    void PreSetTitle()
    {
        root_tips.SetActive(false);

        if (data.type == EMessageType.Chat)
        {
            if (SoftGlobal.userInfo.name.Equals(data.sender))
            {
                Label_title.text = string.Format(SoftString.DefaultMessage.ChatTopic, data.receiver);
            }
            else
            {
                Label_title.text = string.Format(SoftString.DefaultMessage.ChatTopic, data.sender);
            }
        }
        else if (data.type == EMessageType.ChatClub || data.type == EMessageType.ChatComic)
        {
            Label_title.text = string.Format(SoftString.DefaultMessage.Meeting, data.infoFrom);
        }
        else if (data.type == EMessageType.NoticeComic || data.type == EMessageType.NoticeClub || data.type == EMessageType.Sys)
        {
            root_tips.SetActive(true);
            Label_title.text = data.title;            
            // Keeps the part of the time string before the first space.
            Label_date.text = data.time.Split(' ')[0];
            Label_hot.text = data.hotNum.ToString();
            Label_type.text = SoftString.MessageKind[(int)data.type];
        }
        else if (data.type == EMessageType.Join)
        {
            // For Join messages, an ID equal to replyID selects the JoinReply wording; any other
            // value selects the Join wording with the sender's name.
            if (data.ID == data.replyID)
            {
                Label_title.text = string.Format(SoftString.DefaultMessage.JoinReply, data.infoFrom);
            }
            else
            {
                Label_title.text = string.Format(SoftString.DefaultMessage.Join, data.sender, data.infoFrom);
            }
        }

        float titleHeight = 0;
        float replyHeight = 0;

        // The content panel gets whatever height is left after the header, the title and the reply
        // box. For example, a body of 1000 with a title of 120 and a reply box of 80 leaves 800.
        int bodyHeight = SoftGlobal.SoftHeight - SoftGlobal.SoftHeader;

        table_title.Reposition();
        titleHeight = SoftGlobal.ResetBlock(Sprite_title.transform, root_title.transform, 0, 20, 0);

        root_content.transform.localPosition = new Vector3(0, -titleHeight, 0);

        if (MessageTool.IsChatType(data.type)
                                || data.type == EMessageType.NoticeClub
                                || data.type == EMessageType.NoticeComic)
        {
            // 话题，发送回复窗口。
            input_reply.label.text = string.Empty;
            root_reply.SetActive(true);
            replyHeight = SoftGlobal.WidgetSize(root_reply.transform).y;
        }
        else
        {
            root_reply.SetActive(false);
        }

        Vector2 newSize = new Vector2(SoftGlobal.SoftWidth, bodyHeight - titleHeight - replyHeight);

        panel_content.transform.localPosition = Vector3.zero;
        panel_content.clipOffset = Vector2.zero;
        // The clip region is centered at half the width and minus half the height, so its top-left
        // corner sits at the panel origin.
        panel_content.baseClipRegion = new Vector4(newSize.x * 0.5f, -newSize.y * 0.5f, newSize.x, newSize.y);

        //新窗口。
        Sprite_content.width = 10;
        Sprite_content.height = (int)newSize.y;
    }

    /// <summary>
    /// Returns to the pool every block whose message ID is no longer in dataList. IDs are gathered
    /// first and removed afterwards, so blockList is not changed while the first loop scans it.
    /// With dataList empty, as in PreMove, every block is released.
    /// </summary>
    void FliterPrefabList()
    {
        bool isExist = false;
        EGameProps epType = EGameProps.Invalid;
        MessageData tempData;
        List<int> releaseIDList = new List<int>();
        // 前一次相比，新的信息没有的话，删除。
        for (int i = 0; i < blockList.Count; i++)
        {
            isExist = false;
            tempData = blockList[i].data;
            foreach (MessageData md in dataList)
            {
                if (tempData.ID == md.ID)
                {
                    isExist = true;
                    break;
                }
            }
            if (!isExist)
            {
                releaseIDList.Add(tempData.ID);
            }
        }

        for (int i = 0; i < releaseIDList.Count; i++)
        {
            for (int j = 0; j < blockList.Count; j++)
            {
                if (blockList[j].data.ID == releaseIDList[i])
                {
                    epType = GetGamePropType(blockList[j].data);
                    Debuger.Log("        blockList.RemoveAt:           " + epType);
                    GamePoolManager.GetInstance().ReduceObject(epType, blockList[j].gameObject);
                    blockList.RemoveAt(j);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns md when a shown block has the same ID, and null otherwise. It serves as an "already
    /// shown" check.
    /// </summary>
    MessageData CheckPrefabList(MessageData md)
    {
        foreach (MessageBlock mb in blockList)
        {
            if (mb.data.ID == md.ID)
            {
                return md;
            }
        }
        return null;
    }

    /// <summary>
    /// The pool type must match the one used when the block was taken, because ReduceObject returns
    /// the block by this type. For chats it depends on whether the current user is the sender.
    /// Types not listed give Invalid.
    /// </summary>
    EGameProps GetGamePropType(MessageData info)
    {
        if (MessageTool.IsChatType(info.type))
        {
            if (info.sender.Equals(SoftGlobal.userInfo.name))
            {
                return EGameProps.MessageChatSelf;
            }
            return EGameProps.MessageChat;
        }
        if (info.type == EMessageType.Join)
        {
            return EGameProps.MessageSys;
        }
        if (info.type == EMessageType.NoticeClub)
        {
            return EGameProps.MessageBlock;
        }
        if (info.type == EMessageType.NoticeComic)
        {
            return EGameProps.MessageBlock;
        }
        if (info.type == EMessageType.Sys)
        {
            return EGameProps.MessageBrief;
        }
        return EGameProps.Invalid;
    }

    /// <summary>
    /// Sorts dataList (chats and notices with flag false, other kinds with true), releases blocks
    /// that are gone, groups entries into topics, then adds, reuses or places one block per topic
    /// and renumbers the floors.
    /// </summary>
    public void UpdateInfo()
    {
        Debuger.Log("Reset Message Info. by data.  " + dataList.Count);
        if (MessageTool.IsChatType(data.type)
                                || data.type == EMessageType.NoticeClub
                                || data.type == EMessageType.NoticeComic)
        {
            // 话题，升序序排列
            MessageComparer cp = new MessageComparer(MessageComparer.MessageSortType.Data, false);
            dataList.Sort(cp);
        }
        else
        {
            MessageComparer cp = new MessageComparer(MessageComparer.MessageSortType.Data, true);
            dataList.Sort(cp);
        }

        FliterPrefabList();

        MessageData tempData;
        Dictionary<int, Dictionary<int, MessageData>> topics = new Dictionary<int, Dictionary<int, MessageData>>();

        for (int i = 0; i < dataList.Count; i++)
        {
            tempData = dataList[i];
            // Sys entries are skipped.
            if (tempData.type == EMessageType.Sys)
            {
                // 排除系统信息。
                continue;
            }

            // Topic keys are entries with replyID 0, plus any entry that MessageTool.IsSysType
            // accepts whatever its replyID.
            if (tempData.replyID != 0 && !MessageTool.IsSysType(tempData.type))
            {
                // 只加入话题信息。
                continue;
            }
            // When an ID appears twice, the first occurrence in sorted order keeps the key.
            if (!topics.ContainsKey(tempData.ID))
            {
                topics.Add(tempData.ID, new Dictionary<int, MessageData>());
                topics[tempData.ID].Add(tempData.ID, tempData);
            }
        }

        // Attaches each reply to the topic named by its replyID. Join entries and replies whose
        // topic is absent are dropped, and a repeated ID is added only once.
        for (int i = 0; i < dataList.Count; i++)
        {
            tempData = dataList[i];
            if (tempData.replyID != 0 && tempData.type != EMessageType.Join)
            {
                if (topics.ContainsKey(tempData.replyID))
                {
                    if (!topics[tempData.replyID].ContainsKey(tempData.ID))
                    {
                        topics[tempData.replyID].Add(tempData.ID, tempData);
                    }
                }
            }
        }

        GameObject newBlock;
        // offsetY is the next block's downward offset. The first new block sits at y -2; if it is
        // 100 high, the next sits at -(2+100+2) = -104.
        int moveStep = 2, offsetY = moveStep, floor = 0;
        // New blocks are stacked below the previous one with a 2-unit gap. A block already shown
        // gets its replies again (outside chats) and gives the running offset from its position.
        foreach (int key in topics.Keys)
        {
            tempData = topics[key][key];

            MessageBlock block = null;

            if (CheckPrefabList(tempData) == null)
            {
                EGameProps epType = GetGamePropType(tempData);
                newBlock = GamePoolManager.GetInstance().AddObject(epType, Vector3.one, Vector3.zero);
                newBlock.transform.parent = table_content.transform;
                newBlock.transform.localPosition = new Vector3(0, -offsetY, 0);
                newBlock.transform.localScale = Vector3.one;
                // Zero-padded floor prefixes such as "000_" and "001_" make the object names sort
                // in display order.
                newBlock.name = floor.ToString("d3") + "_" + newBlock.name;

                block = newBlock.GetComponent<MessageBlock>();
                block.Init(tempData);
                blockList.Add(block);

                AddReplies(block, topics[key], key);

                floor++;
                offsetY += block.sprite_block.height;
                offsetY += moveStep;
            }
            else
            {
                // GetBlockInfo finds the block here because CheckPrefabList just matched its ID.
                // Its data is re-applied except in chats, and the offset continues just below it.
                block = GetBlockInfo(tempData.ID);
                if (!MessageTool.IsChatType(data.type))
                {
                    block.Init(tempData);
                }
                AddReplies(block, topics[key], key);
                floor++;
                offsetY = (int)(-block.transform.localPosition.y + block.sprite_block.height) + moveStep;
            }
        }

        // Floors are recomputed for every block, because removals and insertions shift the indexes
        // that GetFloor walks.
        for (int i = 0; i < blockList.Count; i++)
        {
            ReSetTips(i);
        }

        AutoChatMove();
    }

    // Adds to the block the replies of its topic (key) that it does not show yet.
    void AddReplies(MessageBlock block, Dictionary<int, MessageData> replies, int key)
    {
        foreach (MessageData md in replies.Values)
        {
            // The topic head is the block's own data, not a reply.
            if (md.ID == key)
            {
                continue;
            }
            if (!block.IsReplyExist(md.ID))
            {
                block.AddReply(md);
            }
        }
    }

    // 返回楼层数。
    int GetFloor(int index)
    {
        // Walks back from index to the nearest block whose extraStr carries a floor flag, then
        // adds the distance walked. For example, if block 3 has no flag and block 2 holds 7,
        // GetFloor(3) is 8. With no flag found it returns index+1, so GetFloor(-1) returns 0.
        // int.Parse throws on a non-numeric flag value.
        string floor = string.Empty;
        int curIndex = index;
        int move = 0;

        while (string.IsNullOrEmpty(floor) && curIndex >= 0)
        {
            floor = TextPrase.GetInfoByFlag(SoftString.DefaultEx.FlagFloor, blockList[curIndex].data.extraStr);

            if (string.IsNullOrEmpty(floor))
            {
                curIndex--;
                move++;
            }
            else
            {
                floor = (int.Parse(floor) + move).ToString();
            }
        }

        if (string.IsNullOrEmpty(floor))
        {
            floor = (index + 1).ToString();
        }

        return int.Parse(floor);
    }

    void ReSetTips(int index)
    {
        int floor = GetFloor(index);

        blockList[index].ResetFloor(floor);
    }

    MessageBlock GetBlockInfo(int id)
    {
        for (int i = 0; i < blockList.Count; i++)
        {
            if (blockList[i].data.ID == id)
            {
                return blockList[i];
            }
        }

        // Returns null when no shown block has this ID.
        return null;

    }

    /// <summary>
    /// Club and comic messages can be replied to only by members. For those, the data lookup by
    /// infoFrom must succeed, because cd.ID and ad.ID are read. The method then fills replyData,
    /// picks the receiver, stamps the next floor and posts.
    /// </summary>
    void OnReply(string text)
    {
        if (data.type == EMessageType.NoticeComic || data.type == EMessageType.ChatComic)
        {
            // 如果没有关注，不能回复。
            ComicData cd = SoftGlobal.GetComicData(data.infoFrom);
            if (!SoftGlobal.IsComicMember(cd.ID))
            {
                manager.GetWindowTips().ShowToast(SoftString.LocalTips[2]);
                return;
            }
        }
        else if (data.type == EMessageType.NoticeClub || data.type == EMessageType.ChatClub)
        {
            // 如果没有关注，不能回复。
            AssociationData ad = SoftGlobal.GetClubData(data.infoFrom);
            if (!SoftGlobal.IsClubMember(ad.ID))
            {
                manager.GetWindowTips().ShowToast(SoftString.LocalTips[3]);
                return;
            }
        }

        // Without a targeted reply, any receiver and replyID left over from an earlier targeted
        // reply are cleared.
        if (!bolckReply)
        {
            replyData.receiver = string.Empty;
            replyData.replyID = 0;
        }

        replyData.title = string.Empty;
        replyData.image = string.Empty;
        replyData.infoFrom = data.infoFrom;
        // A reply belongs to the message's own ID when the message is a topic head, and otherwise
        // to that message's topic.
        if (data.topicID == 0 || data.ID == data.topicID)
        {
            // 话题。
            replyData.topicID = data.ID;
        }
        else
        {
            replyData.topicID = data.topicID;
        }
        
        replyData.hotNum = 0;
        replyData.type = data.type;

        replyData.sender = SoftGlobal.userInfo.name;
        replyData.content = text;
        replyData.extraStr = string.Empty;
        replyData.extraNum = string.Empty;
        // The "d" format gives the short date pattern of the current culture.
        replyData.time = System.DateTime.Now.ToString("d");

        // In one-to-one chat the receiver is always the other party, whichever side sent the shown
        // message.
        if (!bolckReply && data.type == EMessageType.Chat)
        {
            // 聊天型。若是自己发送的，回复发送目标。如果是别人，改发送人为自己。
            replyData.receiver = data.sender.Equals(SoftGlobal.userInfo.name) ? data.receiver : data.sender;
        }
        else if (!bolckReply)
        {
            replyData.receiver = data.sender;
        }

        // The next floor is the last block's floor plus one. With no blocks, GetFloor(-1) returns
        // 0, so the reply is stamped floor 1.
        string floor = (GetFloor(blockList.Count - 1) + 1).ToString();
        replyData.extraStr = "[" + SoftString.DefaultEx.FlagFloor + "]" + floor+ "[-]";
        PostReply();
    }

    /// <summary>
    /// A targeted reply prepends the reply-tip text to what the user typed.
    /// </summary>
    public void OnDoReply()
    {
        if (bolckReply)
        {
            OnReply(Label_reply_tips.text + input_reply.label.text);
        }
        else
        {
            OnReply(input_reply.label.text);
        }
    }

    /// <summary>
    /// Empty content shows a toast and sends nothing. Otherwise the input is cleared before the
    /// request goes out.
    /// </summary>
    void PostReply()
    {
        if (string.IsNullOrEmpty(replyData.content))
        {
            manager.GetWindowTips().ShowToast(SoftString.LocalTips[1]);
            return;

        }
        input_reply.defaultText = string.Empty;
        input_reply.value = string.Empty;
        LoadingManager.PostMessage(ReplyOver, replyData);
    }

    /// <summary>
    /// Reloads whatever code the request returns.
    /// </summary>
    void ReplyOver(int code)
    {
        ReSetInfo();
    }

    void OnQuickReply()
    {
        input_reply.value = string.Empty;
        UICamera.selectedObject = input_reply.gameObject;
    }

    bool bolckReply;
    /// <summary>
    /// Sets the receiver and replyID for one targeted reply. They stay in effect until RunInfo sees
    /// the input lose focus.
    /// </summary>
    public void OnBlockReply(string target, int replyID)
    {
        bolckReply = true;
        replyData.receiver = target;
        replyData.replyID = replyID;
        Label_reply_tips.transform.parent.gameObject.SetActive(true);
        input_reply.value = string.Empty;
        Label_reply_tips.text = string.Format(SoftString.DefaultMessage.ReplyChatReply, SoftGlobal.userInfo.name, target);
        UICamera.selectedObject = input_reply.gameObject;
    }

    /// <summary>
    /// Returns every shown block to the pool under its own pool type, then empties the list.
    /// </summary>
    public void ResetNull()
    {
        for (int i = 0; i < blockList.Count; i++)
        {
            GamePoolManager.GetInstance().ReduceObject(GetGamePropType(blockList[i].data), blockList[i].gameObject);
        }
        blockList.Clear();
    }

    /// <summary>
    /// Picks the source dictionary by type and filters it. Chats take every entry, Sys takes only
    /// Join entries, and other kinds take the message plus entries whose topicID is its ID. An
    /// empty result refreshes the owning billboard and leaves the panel.
    /// </summary>
    public void ReSetInfo()
    {
        // 清空已存数据。
        Dictionary<int, MessageData> cur = new Dictionary<int, MessageData>();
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
        dataList.Clear();

        if (MessageTool.IsChatType(data.type))
        {
            foreach (MessageData inMd in cur.Values)
            {
                dataList.Add(inMd);
            }
        }
        else if (data.type == EMessageType.Sys)
        {
            foreach (MessageData inMd in cur.Values)
            {
                if (inMd.type == EMessageType.Join)
                {
                    dataList.Add(inMd);
                }
            }
        }
        else
        {
            foreach (MessageData inMd in cur.Values)
            {
                if (inMd.ID == data.ID)
                {
                    dataList.Add(inMd);
                }
                else if (inMd.topicID == data.ID)
                {
                    dataList.Add(inMd);
                }
            }
        }

        // 刷新首页留言小黑板与留言板
        if (dataList.Count <= 0)
        {
            if (data.type == EMessageType.NoticeComic)
            {
                manager.panelComicInfo.msgCenter.ResetBillboard();
            }
            else if (data.type == EMessageType.NoticeClub)
            {
                manager.panelAssociationInfo.msgCenter.ResetBillboard();
            }
            manager.ReturnPanel();
        }
        else
        {
            UpdateInfo();
        }
    }

    /// <summary>
    /// Rebuilds only for a different message or ID 0; otherwise it just scrolls the chat to its
    /// end. The reply tip is hidden in both cases.
    /// </summary>
    public void PreMove()
    {
        data = SoftGlobal.curMessage;

        if (data.ID == 0 || data.ID != curID)
        {
            SpringPanel sp = panel_content.GetComponent<SpringPanel>();

            if (sp != null)
            {
                sp.enabled = false;
            }

            PreSetTitle();
            dataList.Clear();
            // Clearing the shared chat store resets the count comparison in LoadChatListOver for
            // the new conversation.
            SoftGlobal.messageChat.Clear();
            
            FliterPrefabList();
            LoadMessageInfo();
        }
        else
        {
            AutoChatMove();
        }

        Label_reply_tips.transform.parent.gameObject.SetActive(false);
    }

    public void LoadMessageInfo()
    {
        if (MessageTool.IsChatType(data.type))
        {
            // 聊天。
            EInfoType eType = EInfoType.Null;
            if (data.type == EMessageType.Chat)
            {
                eType = EInfoType.Chat;
            }
            else if (data.type == EMessageType.ChatClub)
            {
                eType = EInfoType.ChatClub;
            }
            else if (data.type == EMessageType.ChatComic)
            {
                eType = EInfoType.ChatComic;
            }
            // Passes a constant time string. ReplyListen instead passes the time of the newest
            // loaded entry, with sender and receiver in swapped order.
            LoadingManager.LoadChatList(LoadChatListOver, data.sender, data.receiver, "2000-00-00", data.infoFrom, eType);
        }
        else
        {
            ReSetInfo();
        }
    }

    /// <summary>
    /// Polls only for chat types. When entries exist, it asks for those after the time of the last
    /// entry in sorted order.
    /// </summary>
    private void ReplyListen()
    {
        if (MessageTool.IsChatType(data.type))
        {
            // 聊天。
            EInfoType eType = EInfoType.Null;
            if (data.type == EMessageType.Chat)
            {
                eType = EInfoType.Chat;
            }
            else if (data.type == EMessageType.ChatClub)
            {
                eType = EInfoType.ChatClub;
            }
            else if (data.type == EMessageType.ChatComic)
            {
                eType = EInfoType.ChatComic;
            }
            if (dataList.Count > 0)
            {
                LoadingManager.LoadChatList(LoadChatListOver, data.receiver, data.sender, dataList[dataList.Count - 1].time, data.infoFrom, eType);
            }
            else
            {
                LoadingManager.LoadChatList(LoadChatListOver, data.receiver, data.sender, "2000-00-00", data.infoFrom, eType);
            }
        }
    }

    void LoadChatListOver(int code)
    {
        // Rebuilds only when the shared chat store holds more entries than dataList, so a poll
        // with no new entries changes nothing.
        if (dataList.Count < SoftGlobal.messageChat.Count)
        {
            ReSetInfo();
        }
    }
}
