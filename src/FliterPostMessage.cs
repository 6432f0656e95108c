/*
 * Popup for writing a message, or for showing fixed advice text when type is FliterPostAdvise. In
 * post mode, MoveIn sets up the title field from the kind of SoftGlobal.messagePost. OnPost
 * validates the text, fills messagePost, hides the popup, pauses and sends it through
 * LoadingManager. PostOver then lifts the pause and calls the callback that Run stored.
 */
using UnityEngine;
using System;

public class FliterPostMessage : FliterBase
{
    public UISprite sprite_bak;
    public UIInput input_title;
    public UIInput input_info;
    public GameObject obj_ok;
    public GameObject obj_cancel;

    private Action<object> postOverAct;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Stores the callback for PostOver. The advice view slides to the centre, and any other view
    /// slides to y = 300.
    /// </summary>
    public override void Run(Action<object> act)
    {
        postOverAct = act;
        manager = SoftManager.Singleton();
        if (m_spriteGray != null)
        {
            m_spriteGray.width = SoftGlobal.SoftWidth;
            m_spriteGray.height = SoftGlobal.SoftHeight;
        }
        tweenRoot.transform.localPosition = new Vector3(0, -800, 0);
        if (type == EGameProps.FliterPostAdvise)
            TweenPosition.Begin(tweenRoot, 0.2f, new Vector3(0, 0, 0));
        else
            TweenPosition.Begin(tweenRoot, 0.2f, new Vector3(0, 300, 0));

        MoveIn();
    }

    /// <summary>
    /// Advice mode shows the fixed advice text read-only and hides both buttons. Post mode starts
    /// with a locked title that depends on the message kind. Chat kinds hide it but keep a fixed
    /// title for OnPost. Notices show it, and a new topic (topicID 0) gets an editable placeholder
    /// while a reply gets the receiver's name. Join gets a formatted title.
    /// </summary>
    public void MoveIn()
    {
        if (type == EGameProps.FliterPostAdvise)
        {
            input_title.gameObject.SetActive(false);
            input_info.value = SoftString.Advise;
            input_info.enabled = false;
            obj_ok.SetActive(false);
            obj_cancel.SetActive(false);
        }
        else
        {
            obj_ok.SetActive(true);
            obj_cancel.SetActive(false);
            input_title.enabled = false;
            if (SoftGlobal.messagePost.type == EMessageType.Chat ||
                SoftGlobal.messagePost.type == EMessageType.ChatAD ||
                SoftGlobal.messagePost.type == EMessageType.ChatGoods ||
                SoftGlobal.messagePost.type == EMessageType.ChatComic ||
                SoftGlobal.messagePost.type == EMessageType.ChatClub)
            {
                input_title.gameObject.SetActive(false);
                input_title.value = SoftString.DefaultMessage.ChatTitle;
            }
            else if (SoftGlobal.messagePost.type == EMessageType.NoticeComic ||
                SoftGlobal.messagePost.type == EMessageType.NoticeClub)
            {
                input_title.gameObject.SetActive(true);
                if (SoftGlobal.messagePost.topicID == 0)
                {
                    input_title.enabled = true;
                    input_title.value = SoftString.DefaultMessage.PostNoticeTitle;
                }
                else
                {
                    input_title.value = SoftString.DefaultMessage.Reply + " " + SoftGlobal.messagePost.receiver;
                    input_title.selectAllTextOnFocus = false;
                }
            }
            else if (SoftGlobal.messagePost.type == EMessageType.Join)
            {
                input_title.value = string.Format(SoftString.DefaultMessage.Join, SoftGlobal.messagePost.sender, SoftGlobal.messagePost.infoFrom);
            }
            input_info.value = SoftString.DefaultMessage.PostContent;
        }
        SoftGlobal.ResetFrame(sprite_bak.transform, tweenRoot.transform, 80, 100, 0);
    }

    /// <summary>
    /// The content must be non-empty and differ from the placeholder. Notices and joins also need a
    /// title of at least 5 characters that isn't the notice placeholder, so "abcd" fails.
    /// </summary>
    public bool IsUseable()
    {
        if (string.IsNullOrEmpty(input_info.value))
        {
            manager.GetWindowTips().ShowToast(SoftString.DefaultMessage.ContentTooShort);
            return false;
        }
        else if (input_info.value.Equals(SoftString.DefaultMessage.PostContent))
        {
            manager.GetWindowTips().ShowToast(SoftString.DefaultMessage.PostContentError);
            return false;
        }
        if (SoftGlobal.messagePost.type == EMessageType.NoticeClub || SoftGlobal.messagePost.type == EMessageType.NoticeComic || SoftGlobal.messagePost.type == EMessageType.Join)
        {
            if (input_title.value.Length < 5)
            {
                manager.GetWindowTips().ShowToast(SoftString.DefaultMessage.TitleTooShort);
                return false;
            }
            else if (input_title.value.Equals(SoftString.DefaultMessage.PostNoticeTitle))
            {
                manager.GetWindowTips().ShowToast(SoftString.DefaultMessage.PostTitleError);
                return false;
            }
        }
        return true;
    }

    public void OnCancel()
    {
        manager.GetWindowTips().HideTips();
    }

    public void OnPost()
    {
        // In advice mode posting does nothing.
        if (type == EGameProps.FliterPostAdvise)
        {
        }
        else
        {
            if (IsUseable())
            {
                SoftGlobal.messagePost.title = input_title.value;
                SoftGlobal.messagePost.content = input_info.value;
                // The "d" format gives the short date pattern of the current culture.
                SoftGlobal.messagePost.time = DateTime.Now.ToString("d");
                SoftGlobal.messagePost.image = SoftGlobal.userInfo.face;
                manager.GetWindowTips().HideTips();
                // The DownLoad pause stays until PostOver cancels it.
                manager.GetPause().SetPause(PauseType.DownLoad);
                LoadingManager.PostMessage(PostOver, SoftGlobal.messagePost);
            }
        }
    }

    /// <summary>
    /// The callback receives null whatever result code arrives.
    /// </summary>
    private void PostOver(int code)
    {
        manager.GetPause().CancelPause(PauseType.DownLoad);
        if (postOverAct != null)
        { 
            postOverAct(null);
        }
    }
}
