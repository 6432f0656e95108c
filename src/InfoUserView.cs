/*
 * Shows another user's card from SoftGlobal.otherUser and offers talk and report actions.
 * UpdateInfo rebuilds the card when needed, and InitCardOver records the shown user's ID in curID.
 * OnTalk opens a mobile chat by user ID. On other platforms it switches to the message window,
 * reusing an existing chat message or creating one in SoftGlobal.curMessage.
 */
using System;
using System.Text;
using UnityEngine;

public class InfoUserView : InfoBasePanel
{
    public UserCard userCard;

    //对象池
    private SoftManager manager;

    public override void Init()
    {
        if (manager == null)
        {
            manager = SoftManager.Singleton();
        }

        base.Init();
        // Every finished card initialisation reports back through InitCardOver.
        userCard.InitOver = this.InitCardOver;
    }

    public override void UpdateInfo()
    {
        // A positive ID always rebuilds the card. Without one, as when MessageBlock opens a user
        // by name with ID 0, the card is rebuilt only if the name differs from userCard's name.
        if (SoftGlobal.otherUser.ID > 0)
        {
            userCard.Init();
        }
        else if (!SoftGlobal.otherUser.name.Equals(userCard.name))
        {
            userCard.Init();
        }
    }

    //初始化完毕
    void InitCardOver(int code)
    {
        if (SoftGlobal.otherUser.ID > 0)
        {
            this.curID = SoftGlobal.otherUser.ID;
        }
        else
        {
            this.curID = -1;
        }
    }

    public void OnTalk()
    {
        // ID 0 is refused with the GuestLogin toast; OnReport does the same.
        if (SoftGlobal.userInfo.ID == 0)
        {
            manager.GetWindowTips().ShowToast(SoftString.GuestLogin);
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android)
        {
            if (this.userCard.data.ID > 0)
            {
                StringBuilder buffer = new StringBuilder();
                // The chat target is the ID with the prefix, e.g. ID 42 gives "taobao42".
                buffer.AppendFormat("taobao{0}", userCard.data.ID);

                //吊起淘宝IM
                TaoBaoOpenIM tbIM = TaoBaoOpenIM.Singleton();
                tbIM.OpenChatting(buffer.ToString());
            }
            else
            {
                manager.GetWindowTips().ShowToast("target data error!!!");
            }
        }
        else
        {
            //挂起信息窗口
            DoTalk();
        }
    }

    //执行Talk
    public void DoTalk()
    {
        MessageData mData = MessageTool.FindChatMessage(SoftGlobal.userInfo.name, userCard.data.name);

        // An existing chat between the two names is reused; otherwise a new chat message with ID 0
        // is set up.
        if (mData == null)
        {
            SoftGlobal.curMessage = new MessageData();
            SoftGlobal.curMessage.ID = 0;
            SoftGlobal.curMessage.type = EMessageType.Chat;
            SoftGlobal.curMessage.sender = SoftGlobal.userInfo.name;
            SoftGlobal.curMessage.receiver = userCard.data.name;
        }
        else
        {
            SoftGlobal.curMessage = mData;
        }

        manager.curWindowType = WindowType.MessageInfo;
    }

    public void OnReport()
    {
        if (SoftGlobal.userInfo.ID == 0)
        {
            manager.GetWindowTips().ShowToast(SoftString.GuestLogin);
            return;
        }
        manager.GetWindowTips().ShowToast(SoftString.DevelopIng);
    }
}
