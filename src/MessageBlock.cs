/*
 * Displays one message block in a message view: the sender, time and text, the buttons its type
 * allows, and an attached list of replies. Init resets the block for a new MessageData, measures
 * and lays out the content, then hides root. Update shows root only while the block is inside the
 * clip area. Every half second while it is visible, Update starts the sender's face download.
 * AddReply appends reply widgets and lays the block out again. Button handlers send join
 * decisions, deletions or replies and, on success, flag or refresh the panels that show these
 * messages.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageBlock : MonoBehaviour
{
    //消息内容
    public MessageData data;

    public UISprite sprite_block;
    public UITable table_block;
    public UITable table_reply;

    public UITexture texImage;
    public UILabel label_name;
    public UILabel label_tips;
    public UILabel label_address;

    public UISprite bak_content;
    public UILabel label_content;

    //回复列表
    public GameObject replyRoot;
    public Transform replyBak;
    public GameObject replyTalk;
    /// <summary>
    /// Counts replies added since Init. It decides whether a separator comes before the next reply
    /// and numbers the reply object names.
    /// </summary>
    public int replyIndex;

    //回复模块，显示的信息
    public GameObject reply_text;
    public GameObject reply_line;

    //按钮
    public GameObject button_root;
    public GameObject button_agree;
    public GameObject button_refuse;
    public GameObject button_reply;
    public GameObject button_del;

    //对象池
    private SoftManager manager;

    public GameObject root;

    //用于计时加载图片
    private float timeTick = 0.5f;
    private float timeCounter;
    private bool loading = false;

   

    //记录下来当前声纳Replys
    private List<MessageData> replyList = new List<MessageData>();

    void Start()
    {
    }

    /// <summary>
    /// Only post-bar and notice blocks show the floor, formatted with SoftString.DefaultEx.Floor
    /// and followed by the time.
    /// </summary>
    public void ResetFloor(int floor)
    {
        if (MessageTool.IsPostBarType(data.type) || data.type == EMessageType.NoticeClub || data.type == EMessageType.NoticeComic)
        {
            label_tips.text = string.Format(SoftString.DefaultEx.Floor, floor);
            label_tips.text += "   " + data.time;
        }
    }

    public void Init(MessageData info)
    {
        if (manager == null)
        {
            manager = SoftManager.Singleton();
        }

        // Starting at timeTick makes the first Update after Init try the face load at once.
        timeCounter = timeTick;
        this.root.SetActive(true);
        this.data = info;
        replyIndex = 0;

        //通告子节点清理
        replyList.Clear();
        // Reply objects from an earlier message are destroyed by name. AddReply names them
        // "_reply" or "__reply_line", so both contain "reply".
        Transform[] lstChild = replyTalk.GetComponentsInChildren<Transform>();
        foreach (Transform tran in lstChild)
        {
            if (tran.name.Contains("reply"))
            {
                Destroy(tran.gameObject);
            }
        }

        this.replyRoot.SetActive(false);
        this.button_root.SetActive(false);
        this.button_reply.SetActive(false);
        this.button_del.SetActive(false);
        this.label_content.text = string.Empty;

        //Host设置
        label_name.text = this.data.sender;
        label_tips.text = this.data.time;
        // The face starts as the white texture; LoadImage fetches only while the texture is named
        // "white".
        texImage.mainTexture = SoftDefault.GetWhite();
        
        //Instantiate
        label_content.transform.localPosition = Vector3.zero;
        label_content.overflowMethod = UILabel.Overflow.ResizeFreely;
        label_content.text = this.data.content;

        //设置Addon后计算出高度
        if (MessageTool.IsChatType(data.type))
        {
            //对话时做一个最大宽度的处理
            if (label_content.width > 600)
            {
                // Chat text first sizes freely. Wider than 600, it is held at 600 and grows in
                // height instead, so long chat lines wrap.
                label_content.overflowMethod = UILabel.Overflow.ResizeHeight;
                label_content.width = 600;
            }
            else
            {
                label_content.overflowMethod = UILabel.Overflow.ResizeFreely;
            }

            //compute bak sprite
            SoftGlobal.ResetBlock(bak_content.transform, bak_content.transform.parent.parent, 30, 30, 0);
        }
        else
        {
            //其他的界面以850为界处理
            label_content.overflowMethod = UILabel.Overflow.ResizeHeight;
            // Non-chat text always wraps at 850.
            label_content.width = 850;

            //compute bak sprite
            SoftGlobal.ResetBlock(bak_content.transform, bak_content.transform.parent.parent, 30, 10, 50);
        }

        label_content.alignment = NGUIText.Alignment.Left;
        
        //自已给自已发的图文消息
        if(data.sender.Equals(SoftGlobal.userInfo.name) && MessageTool.IsChatType(data.type))
        {
            // Own chat messages use a top-left pivot while the text grows, then switch to
            // top-right below so the bubble keeps to the right edge.
            label_content.pivot = UIWidget.Pivot.TopLeft;
        }

        //修复NGUI 显示bug
        label_content.text += "  ";

        //自已给自已发的图文消息, reset right edge
        if (data.sender.Equals(SoftGlobal.userInfo.name) && MessageTool.IsChatType(data.type))
        {
            label_content.pivot = UIWidget.Pivot.TopRight;
        }

        //根据Type初始化, 设定按钮
        if (data.ID < 0) //非正式消息
        {

        }
        else if (data.type == EMessageType.Join)
        {
            // Buttons depend on the type: negative IDs get none, join requests also show their
            // source, notices and post-bar messages go to SetBillboard, and chats to SetTalk.
            label_address.text = data.infoFrom;
            SetJoin();
        }
        else if (data.type == EMessageType.NoticeClub
            || data.type == EMessageType.NoticeComic
            || MessageTool.IsPostBarType(data.type))
        {
            SetBillboard();
        }
        else if (data.type == EMessageType.Chat
            || data.type == EMessageType.ChatComic
            || data.type == EMessageType.ChatClub)
        {
            SetTalk();
        }

        //重新布局
        table_block.Reposition();

        //compute sprite
        SoftGlobal.ResetBlock(sprite_block.transform, root.transform, 0, 0, 0);
        //隐藏Instantied物体
        root.SetActive(false);
    }

    //计时
    void Update()
    {
        // Visibility is recomputed every frame, so root is hidden whenever the block leaves the
        // clip area, including right after Init or AddReply hid it.
        root.SetActive(SoftGlobal.InClip(gameObject));
        if (timeCounter < timeTick)
        {
            timeCounter += Time.deltaTime;
        }
        else
        {
            timeCounter = 0f;

            // A tick with the block hidden or a load running is skipped and waits for the next
            // 0.5-second tick.
            if (root.activeSelf == true
                && loading == false)
            {
                this.LoadImage();
            }
        }
    }

    //触发，定时执行
    private void LoadImage()
    {
        // Once the texture is no longer named "white", nothing more is loaded.
        if (!texImage.mainTexture.name.Equals("white"))
        {
            return;
        }

        if (texImage != null)
        {
            loading = true;

            GameObject loader = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            // The face is looked up by the sender's name, and loading stays true until
            // LoadImageOver runs.
            loader.GetComponent<ImageLoaderWT>().LoadImageByName(data.sender, texImage, this.LoadImageOver);
        }
    }

    //加载图片完毕
    private void LoadImageOver(int code)
    {
        loading = false;
    }

    //做出决定
    private void SetJoin()
    {
        // Decision buttons show only when the message ID differs from its replyID.
        if (data.ID != data.replyID)
        {
            this.button_root.SetActive(true);
        }
    }

    //等待回复
    private void SetTalk()
    {
    }

    //帖子，公告
    private void SetBillboard()
    {
        // The sender gets a delete button. Others get a reply button for post-bar messages, or for
        // notices with a nonzero topicID.
        if (this.data.sender.Equals(SoftGlobal.userInfo.name))
        {
            this.button_del.SetActive(true);
        }
        else if(MessageTool.IsPostBarType(this.data.type))
        {
            this.button_reply.SetActive(true);
        }
        else if (this.data.topicID != 0)
        {
            this.button_reply.SetActive(true);
        }
    }

    //同意拒绝
    public void OnDecision(GameObject go)
    {
        //暂停线程
        manager.GetPause().SetPause(PauseType.DownLoad);

        if (go.name.Contains("agree"))
        {
            // The clicked object's name picks the answer: a name containing "agree" sends 1 and
            // any other sends 0. CheckOver cancels the pause set above.
            manager.net.JoinCheck(this.CheckOver, this.data, 1);
        }
        else
        {
            manager.net.JoinCheck(this.CheckOver, this.data, 0);
        }
    }

    private void CheckOver(string txt)
    {
        manager.GetPause().CancelPause(PauseType.DownLoad);

        //错误信息
        if (txt.Length < 10)
        {
            // Reached only for replies shorter than 10 characters; longer ones only lift the
            // pause. A reply counts as success only when it parses to 1, and text that isn't a
            // number parses to 0 and is shown as an error.
            int result = 0;
            int.TryParse(txt, out result);
            if (result != 1)
            {
                manager.GetWindowTips().ShowError(txt);
            }
            else
            {
                manager.GetWindowTips().ShowToast(SoftString.ReplyOK);
                manager.ReturnPanel();

                // Only an accepted join request flags the message center for refresh.
                if (data.type == EMessageType.Join)
                {
                    SoftGlobal.updataList[EInfoType.MessageCenter] = true;
                }
            }
        }
    }

    //删除按钮
    public void OnDel()
    {
        //暂停线程
        manager.GetPause().SetPause(PauseType.DownLoad);

        LoadingManager.DelMessage(
            this.DelOver,
            this.data.ID,
            SoftGlobal.userInfo.name);
    }

    private void DelOver(int code)
    {
        manager.GetPause().CancelPause(PauseType.DownLoad);
        // The pause from OnDel is lifted before refreshing.
        UpdateBolck();
    }

    //回复按钮
    public void OnReply()
    {
        // Post-bar replies go to the writing panel and all others to the message info panel, each
        // with the sender and message ID.
        if (MessageTool.IsPostBarType(this.data.type))
        {
            manager.panelWriting.postbar.OnBlockReply(
            this.data.sender,
            this.data.ID);
        }
        else
        {
            manager.panelMessageInfo.info.OnBlockReply(
            this.data.sender,
            this.data.ID);
        }
    }

    //接下来更新Billboard
    private void UpdateBolck()
    {
        // Ad and goods chats flag their bars for refresh; other messages reload the message info
        // panel at once.
        if (this.data.type == EMessageType.ChatAD)
        {
            SoftGlobal.updataList[EInfoType.ADBar] = true;
        }
        else if (this.data.type == EMessageType.ChatGoods)
        {
            SoftGlobal.updataList[EInfoType.GoodsBar] = true;
        }
        else
        {
            manager.panelMessageInfo.info.ReSetInfo();
        }
    }

    //添加回复
    public void AddReply(MessageData replyData)
    {
        //Show
        root.SetActive(true);

        //第一次显示
        if (replyIndex == 0)
        {
            // root is shown for the layout that follows and hidden again at the end; after that,
            // Update decides visibility.
            replyRoot.SetActive(true);
        }

        //添加分隔线
        GameObject go;
        // A separator goes before every reply but the first, so three replies give text, line,
        // text, line, text.
        if (replyIndex != 0)
        {
            go = (GameObject)GameObject.Instantiate(reply_line);
            go.transform.parent = replyTalk.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.name = replyIndex + "__reply_line";
        }

        //添加文本
        go = (GameObject)GameObject.Instantiate(reply_text);
        go.transform.parent = replyTalk.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.name = replyIndex + "_reply";

        //初始化
        ReplyContent content = go.GetComponent<ReplyContent>();
        // The last argument is true when the reply's sender is the signed-in user.
        content.Init(gameObject, replyData, SoftGlobal.userInfo.name.Equals(replyData.sender));

        //添加到阅读列表
        replyList.Add(replyData);

        //变更了reply数量
        replyIndex++;

        //布局
        table_reply.Reposition();
        // Layout runs from the inside out: reply table, reply frame, block table, then the outer
        // block sprite.
        SoftGlobal.ResetFrame(replyBak, replyRoot.transform, 20, 20, 80);
        table_block.Reposition();
        SoftGlobal.ResetBlock(sprite_block.transform, root.transform, 0, 0, 0);
        //隐藏
        root.SetActive(false);
    }

    //是否已经显示
    public bool IsReplyExist(int replyID)
    {
        // Linear search by ID over the replies added since Init.
        foreach (MessageData reply in replyList)
        {
            if (reply.ID == replyID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 查看用户信息
    /// </summary>
    public void OnUserInfoOpen()
    {
        //初始化透传数据
        SoftGlobal.otherUser.ID = 0;
        // ID 0 with the sender's name makes InfoUserView decide whether to rebuild its card by
        // name instead of by ID.
        SoftGlobal.otherUser.name = data.sender;

        //开启个人信息窗口
        manager.curWindowType = WindowType.UserView;
    }
}
