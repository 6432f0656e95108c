/*
 * Displays one reply line. Only the sender sees the delete control and gets a narrower label.
 * Deleting keeps the app paused until the callback, which triggers a reload of the chat's post bar
 * or of the message info view. Replying is routed to the post bar or to the message info view,
 * depending on the message type.
 */
using UnityEngine;

public class ReplyContent : MonoBehaviour {
	
	public UILabel label_content;
	public GameObject delObj;
	MessageData data;
	SoftManager manager;
	
	public void Init(GameObject target,MessageData info,bool isSender) {
		
		// The manager singleton is looked up once and kept across later Init calls.
		if(manager==null){
			manager=SoftManager.Singleton();
		}
        data = info;
		label_content.text=data.content;
		if(isSender){
			// The sender's label is 45 units narrower, 725 against 770.
			label_content.width=725;
		}else{
			label_content.width=770;
		}
		delObj.SetActive(isSender);
	}
	
	public void OnDelReply()
	{
		manager.GetPause().SetPause(PauseType.DownLoad);
		LoadingManager.DelMessage(DelOver,data.ID,SoftGlobal.userInfo.name);
	}
	
	private void DelOver(int code)
	{
		manager.GetPause().CancelPause(PauseType.DownLoad);
		// Ad and goods chats reload through their flags, and every other type resets the message
		// info view directly.
		if(data.type==EMessageType.ChatAD){
			SoftGlobal.updataList[EInfoType.ADBar]=true;
		}else if(data.type==EMessageType.ChatGoods){
			SoftGlobal.updataList[EInfoType.GoodsBar]=true;
		}else{
			manager.panelMessageInfo.info.ReSetInfo();
		}
	}

	public void OnReplyReply()
	{
		// Post bar message types reply through the writing panel's post bar; all others reply
		// through the message info view.
		if(MessageTool.IsPostBarType(data.type)){
				manager.panelWriting.postbar.OnBlockReply(data.sender,data.replyID);
		}else{
			manager.panelMessageInfo.info.OnBlockReply(data.sender,data.replyID);
		}
	}
}
