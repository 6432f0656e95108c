/*
 * Game-side front for the native IM features. Each public method forwards to the matching
 * SDKSoftTool call, and LoginResult only logs what comes back. The static instance is set in Awake
 * by the first object only, so later copies are not returned by Singleton.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// TaoBao IM 回调类
/// </summary>
public class TaoBaoOpenIM : MonoBehaviour
{
    #region 实列
    static TaoBaoOpenIM m_instance;
    public static TaoBaoOpenIM Singleton()
    {
        return m_instance;
    }
    #endregion

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

	#region 登录结果
	//{"result":{"code":"SUCCESS","message":"login success"}}
	public void LoginResult(string msg)
    {
        // The result JSON is only logged; no login flag is stored, so later calls are not held
        // back until login succeeds.
        Debuger.Log(" OpenIM Login Result: " + msg);
    }
	#endregion

	#region 登录OpenIM
	public void Login()
    {
        string userID = "null";
        string password = "null";
        // A positive ID builds the account: ID 42 gives user "taobao42" and password "42", while
        // an ID of 0 or less sends the literal "null" for both.
        if (SoftGlobal.userInfo.ID > 0)
        {
            userID = new StringBuilder().AppendFormat("taobao{0}",SoftGlobal.userInfo.ID).ToString();
            password = SoftGlobal.userInfo.ID.ToString();
        }
        SDKSoftTool.OpenIMLogin(userID, password);
    }

    public void LogOut()
    {
        // Forwards directly; no local login state is kept or cleared.
        SDKSoftTool.OpenIMLogOut();
    }
    #endregion

    #region 会话对话
    //{"result":{"code":"SUCCESS","message":"Open Chatting Success."}}
    //{"result":{"code":"FAIL"  ,"message":"Invalid Account !"}}
    public void OpenChatting(string target)
    {
        // No login check happens here; a failed call shows up only in the native result message.
        SDKSoftTool.OpenChatting(target);
    }
    #endregion

    #region 打开淘宝部落会话
    //{"result":{"code":"SUCCESS","message":"Open Conversation Success."}}
    //{"result":{"code":"FAIL"  ,"message":"Login First! !"}}
    public void OpenConversation(long tribeID)
    {
        SDKSoftTool.OpenConversation(tribeID);
    }
    #endregion

    #region 部落列表界面
    //{"result":{"code":"SUCCESS","message":"Open ChattingList."}}
    //{"result":{"code":"FAIL"  ,"message":"Login First!"}}
    public void OpenConversationList()
    {
        SDKSoftTool.OpenConversationList();
    }
    #endregion

    #region 加入部落会话
    //{"result":{"code":"SUCCESS","message":"Join Conversation Success."}}
    //{"result":{"code":"FAIL"  ,"message":"Login First ! "}}
    public void JoinConversation(long conversationID)
    {
        SDKSoftTool.JoinConversation(conversationID);
    }
    #endregion

    #region 退出部落
    //{"result":{"code":"SUCCESS","message":"Exit Conversation Success."}}
    //{"result":{"code":"FAIL"  ,"message":"Login First! !"}}
    public void ExitConversation(long conversationID)
    {
        SDKSoftTool.ExitConversation(conversationID);
    }
    #endregion
}
