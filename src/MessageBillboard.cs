/*
 * Loads messages for a comic, a club or the signed-in user, groups them into threads in infoDic,
 * and lays out one pooled brief per matching thread under tableRoot. UpdateBillboard picks the
 * target from infoType and starts the load. LoadOver then calls ResetBillboard, which builds
 * infoDic, returns old briefs to the pool, places new ones and reports through the callback.
 * UpdateEasy runs the same path in mode 1, which skips the download pause and stops after four
 * briefs. filterType chooses between chat threads (1) and notice or system threads (2).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessageBillboard : MonoBehaviour
{
    public UITable tableRoot;

    //对象池
    private SoftManager manager;
    //预制对象
    private Object prefab;
    private Object prefabChat;
    private Object prefabBillboard;  

    //获取信息的参数
    public EInfoType infoType;
    /// <summary>
    /// UpdateBillboard sets curID and InfoName from infoType, and the load request uses InfoName.
    /// </summary>
    public int curID = -1;
    public int filterType = 2;

    //查询是否存在会话类型
    private int mode;
    private string InfoName = string.Empty;
    private System.Action<int> onLoadDataOver;
    private float m_listHeight;

    //一级表会话列表
    private Dictionary<int, List<MessageData>> infoDic = new Dictionary<int, List<MessageData>>();

    //当前已有Instantiate对象
    private ArrayList prefabList = new ArrayList(); 

    public void Init()
    {
        // Mode 0 is the normal load with a pause; only UpdateEasy sets 1, and only Init sets it
        // back to 0.
        mode = 0;

        //DontDestroyLoad 对象池
        manager = SoftManager.Singleton();

        //预制加载
        if (prefab == null)
        {
            prefab = Resources.Load("Prefab/MessageBrief");
        }
        if (prefabChat == null)
        {
            prefabChat = Resources.Load("Prefab/MessageBriefChat");
        }
        if (prefabBillboard == null)
        {
            prefabBillboard = Resources.Load("Prefab/MessageBriefBillboard");
        }
    }

    void Update()
    {
    }

    public void ResetNull()
    {
        curID = -1;
        Clear();
    }

    //加载结果
    public void UpdateBillboard(System.Action<int> act = null)
    {
        // The callback is kept for ResetBillboard, which calls it with 1 when layout ends.
        this.onLoadDataOver = act;
        switch (this.infoType)
        {
            case EInfoType.ComicBillboard:
                curID = SoftGlobal.curComic.ID;
                InfoName = SoftGlobal.curComic.name;
                break;
            case EInfoType.ClubBillboard:
                curID = SoftGlobal.curClub.ID;
                InfoName = SoftGlobal.curClub.name;
                break;
            case EInfoType.MessageCenter:
                curID = SoftGlobal.userInfo.ID;
                InfoName = SoftGlobal.userInfo.name;
                break;
            default:
                // With an unknown type, curID and InfoName keep their earlier values and the load
                // still runs.
                Debuger.LogWarning("Error Info Type.");
                break;
        }

        LoadData();
    }

    /// <summary>
    /// 加载信息列表，这是简易方式（无论成功失败回调Act）
    /// </summary>
    /// <param name="act">加载完成回调</param>
    public void UpdateEasy(System.Action<int> act)
    {
        this.mode = 1;
        this.UpdateBillboard(act);
    }

    //载入数据
    private void LoadData()
    {
        if (mode != 1)
        {
            // The pause set here is cancelled in LoadOver, so the two stay paired; mode 1 skips
            // both.
            manager.GetPause().SetPause(PauseType.DownLoad);
        }

        LoadingManager.LoadMessageData(LoadOver, InfoName, this.infoType);
    }

    //Load数据完成
    private void LoadOver(int code)
    {
        if (mode != 1)
        {
            manager.GetPause().CancelPause(PauseType.DownLoad);
        }

        ResetBillboard();
    }

    //建立索引表
    private void SetInfoDic()
    {
        //清理
        infoDic.Clear();

        //Instantiate
        Dictionary<int, MessageData> messageData = null;
        // The source dictionary follows infoType: comic and club billboards have their own, and
        // every other type uses messageList.
        if (infoType == EInfoType.ComicBillboard)
        {
            messageData = SoftGlobal.messageComic;
        }
        else if (infoType == EInfoType.ClubBillboard)
        {
            messageData = SoftGlobal.messageClub;
        }
        else
        {
            messageData = SoftGlobal.messageList;
        }

        //对按照时间顺序建立信息表
        MessageTool.SortDictionary(messageData, true);

        //设置顶层信息(无ReplyID)
        foreach (MessageData data in messageData.Values)
        {
            // All top-level messages are placed before any reply is processed, so every thread
            // head is in infoDic before the reply pass.
            MessageTool.SetDicTop(data, infoDic);
        }

        //设置二层信息(有ReplyID)
        foreach (MessageData data in messageData.Values)
        {
            MessageTool.SetDicReply(data, infoDic);
        }

        //结果校准
        MessageTool.CheckDic(infoDic);
    }

    private void Clear()
    {
        //清理过往预制
        foreach (GameObject go in prefabList)
        {
            // Each brief goes back to the pool under the same kind ResetBillboard took it as: chat
            // types as MessageBriefChat, others by the current infoType.
            MessageBrief mBrief = go.GetComponent<MessageBrief>();
            if (MessageTool.IsChatType(mBrief.data.type))
            {
                //对象池清理
                GamePoolManager.GetInstance().ReduceObject(EGameProps.MessageBriefChat, go);
            }
            else if (infoType == EInfoType.MessageCenter)
            {
                //对象池清理
                GamePoolManager.GetInstance().ReduceObject(EGameProps.MessageBrief, go);
            }
            else
            {
                //对象池清理
                GamePoolManager.GetInstance().ReduceObject(EGameProps.MessageBriefBillboard, go);
            }
        }
        prefabList.Clear();
    }

    //用户信息, 布局Instantiate待定
    public void ResetBillboard()
    {
        //建立首层索引(没有ReplyID)
        SetInfoDic();

        //一层列表
        Debuger.Log("Update Message Center.  " + infoDic.Values.Count);
        // Old briefs are released after infoDic is rebuilt and before new ones are taken.
        Clear();

        //布局起始
        GameObject go = null;
        int floor = 0;
        int offset = 2;
        int height = 0;

        //加载界面对象
        foreach (List<MessageData> messages in infoDic.Values)
        {
            // The first message of each thread decides its kind. filterType 1 keeps chat threads,
            // 2 keeps NoticeClub, NoticeComic and Sys threads, and any other value skips every
            // thread.
            if (this.filterType == 1)
            {
                if (MessageTool.IsChatType(messages[0].type))
                {
                    go = GamePoolManager.GetInstance().AddObject(EGameProps.MessageBriefChat);
                }
                else
                {
                    continue;
                }
            }
            else if(this.filterType == 2)
            {
                if (messages[0].type == EMessageType.NoticeClub
                    || messages[0].type == EMessageType.NoticeComic
                    || messages[0].type == EMessageType.Sys)
                {
                    if (infoType == EInfoType.MessageCenter)
                    {
                        go = GamePoolManager.GetInstance().AddObject(EGameProps.MessageBrief);
                    }
                    else
                    {
                        go = GamePoolManager.GetInstance().AddObject(EGameProps.MessageBriefBillboard);
                    }
                }
                else
                {
                    continue;
                }
            }
            else
            {
                Debuger.Log("UnFilter Message. ID: " + messages[0].ID + "  type: " + messages[0].type + "   " + messages[0].content);
                continue;
            }

            go.transform.parent = tableRoot.transform;
            go.transform.localScale = Vector3.one;
            // Briefs stack downward: each starts at minus the height summed so far, and each brief
            // adds its background height plus offset 2. With heights 100 and 80 they sit at 0 and
            // -102.
            go.transform.localPosition = new Vector3(0f, -height, 0f);
            // The running floor number prefixes the name, giving "0_", "1_" and so on in layout
            // order.
            go.name = floor++ + "_" + go.name;

            prefabList.Add(go);

            MessageBrief brief = go.GetComponent<MessageBrief>();
            brief.Init(messages, this.infoType);
            height += brief.Sprite_bak.height;
            height += offset;

            //简易方式最多载入4条
            if (this.mode == 1 && floor > 3)
            {
                // floor has already been incremented, so in mode 1 the loop stops after the fourth
                // brief.
                break;
            }
        }

        // The trailing offset is removed, so heights 100 and 80 give 182. With no briefs the
        // result is -2.
        m_listHeight = height - offset;
        if (onLoadDataOver != null)
        {
            this.onLoadDataOver(1);
        }
    }

    public float GetListHeight()
    {
        return m_listHeight;
    }
}
