/*
 * Holds a draft message for posting. Reset sets the title label from data's type, and makes the
 * title clickable only for a new club or comic notice topic (topicID 0). IsUseable checks the
 * labels and shows a toast for the first problem it finds. SaveMessage then copies the labels into
 * data and stamps the time. Init must run before IsUseable, because the toasts go through manager.
 */
using UnityEngine;

public class MessagePost : MonoBehaviour
{
    public UILabel	Label_title, Label_info;

    SoftManager manager;

    public string receiver=string.Empty;

    public MessageData data=new MessageData();

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init()
    {
        manager = SoftManager.Singleton();
    }

    string replyString;
    string sendString;
    public void Reset()
    {
        // The title collider starts disabled and is enabled again only in the new-notice-topic
        // branch.
        Label_title.GetComponent<Collider>().enabled = false;
        Label_info.text = SoftString.DefaultMessage.PostContent;
        if (data.type == EMessageType.Chat)
        {
            if (data.topicID == 0)
            {
                Label_title.text = string.Format(SoftString.DefaultMessage.ChatTopic, data.receiver);
            }
            else
            {
                Label_title.text = string.Format(SoftString.DefaultMessage.Chat, data.receiver);
            }
        }
        else if (data.type == EMessageType.ChatAD)
        {
            Label_title.text = string.Format(SoftString.DefaultMessage.ChatPostBar, SoftGlobal.curADName);
        }        
        else if (data.type == EMessageType.ChatClub || data.type == EMessageType.ChatComic)
        {
            Label_title.text = string.Format(SoftString.DefaultMessage.Meeting, data.infoFrom);
        }
        else if (data.type == EMessageType.NoticeComic || data.type == EMessageType.NoticeClub)
        {
            if (data.topicID == 0)
            {
                Label_title.GetComponent<Collider>().enabled = true;
                Label_title.text = SoftString.DefaultMessage.PostTitle;
            }
            else
            {
                Label_title.GetComponent<Collider>().enabled = false;
                Label_title.text = string.Format(SoftString.DefaultMessage.Chat, data.receiver);
            }            
        }
        else if (data.type == EMessageType.Join)
        {
            Label_title.text = string.Format(SoftString.DefaultMessage.Join, data.sender);
        }
        // Every Reset stamps the current user's face into data.image, whatever the message type.
        data.image = SoftGlobal.userInfo.face;
    }

    public bool IsUseable()
    {
        // The checks run in order and stop at the first failure. For example, a four-character
        // title fails here, before the content is checked.
        if (Label_title.text.Length < 5)
        {
            manager.GetWindowTips().ShowToast(SoftString.DefaultMessage.TitleTooShort);
            return false;
        }

        if (Label_title.text.Equals(SoftString.DefaultMessage.PostTitle))
        {
            manager.GetWindowTips().ShowToast(SoftString.DefaultMessage.PostTitleError);
            return false;
        }

        if (Label_info.text.Length < 1)
        {
            manager.GetWindowTips().ShowToast(SoftString.DefaultMessage.ContentTooShort);
            return false;
        }

        if (Label_info.text.Equals(SoftString.DefaultMessage.PostContent))
        {
            manager.GetWindowTips().ShowToast(SoftString.DefaultMessage.PostContentError);
            return false;
        }

        return true;
    }

    public void SaveMessage()
    {
        data.title = Label_title.text;
        data.content = Label_info.text;

        // Uses the short date pattern of the current culture, the same format OnReply uses in
        // MessageInfo.
        data.time = System.DateTime.Now.ToString("d");
    }
}
