/*
 * Shows the message thread for the current ad or goods item and posts replies to it. UpdatePostBar
 * picks InfoName by infoType, LoadData pauses downloads and requests the messages, and LoadOver
 * lifts the pause and calls ResetBillboard. ResetBillboard groups SoftGlobal.messagePostBar into
 * infoDic, lays out one pooled MessageBlock per top-level message, attaches the replies and
 * numbers the floors. OnQuickReply and OnBlockReply prepare the shared replyData, OnReply fills in
 * the rest, and PostReply sends it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessagePostBar : MonoBehaviour
{
	public GameObject root_content;
	public UIPanel panel_content;
	public UISprite Sprite_content;
	public UISprite Sprite_type;
	public UILabel Label_type;
	public UILabel Label_title;
	public UITable table_content;
	SoftManager manager;
	public EInfoType infoType;
	/// <summary>
	/// When true, OnReply keeps the receiver and replyID set by OnBlockReply; PostReply and
	/// OnQuickReply set it back to false.
	/// </summary>
	bool bolckReply;
	List<MessageBlock> blockList=new List<MessageBlock>();
	public UIInput input_reply;
	MessageData replyData=new MessageData();
	/// <summary>
	/// Holds MessageTool's grouping of the loaded messages by an int key; ResetBillboard treats the
	/// first entry of each list as that group's head.
	/// </summary>
	Dictionary<int,List<MessageData>> infoDic=new Dictionary<int, List<MessageData>>();
	Object prefab;

	public string InfoName=string.Empty;

	void Start()
	{
		manager=SoftManager.Singleton();

		if(prefab==null)
		{
			prefab=Resources.Load("Prefab/MessageBlock");
		}
	}

	void Update()
	{

	}

	public void ResetNull()
	{
		InfoName=string.Empty;
		Label_title.text="Loading...";
		Label_type.text=string.Empty;
		input_reply.value=string.Empty;

		float topH=0;
		float botH=0;

		int panelH=SoftGlobal.SoftHeight-SoftGlobal.SoftHeader;

		topH=SoftGlobal.WidgetSize(Label_title.transform.parent.parent).y;
		botH=SoftGlobal.WidgetSize(input_reply.transform.parent.parent).y;
		
		root_content.transform.localPosition=new Vector3(0,-topH,0);

		// The clip height is the space left between the title bar and the reply bar, e.g. 1280 -
		// 100 - 120 - 80 = 980 for those screen, header, top and bottom heights; the region is
		// centred at (w/2, -h/2), so it hangs down from the panel origin.
		Vector2 clip=new Vector2(SoftGlobal.SoftWidth,panelH-topH-botH);
		panel_content.transform.localPosition=Vector3.zero;
		panel_content.clipOffset=Vector2.zero;
		panel_content.baseClipRegion=new Vector4(clip.x*0.5f,-clip.y*0.5f,clip.x,clip.y);

		Sprite_content.width=10;
		Sprite_content.height=(int)clip.y;

		Clear();
	}

	public void UpdatePostBar()
	{
		switch(infoType)
		{
		case EInfoType.ADBar:
			InfoName=SoftGlobal.curADName;
			break;
		case EInfoType.GoodsBar:
			InfoName=SoftGlobal.curGoods.title;
			break;
		}
		LoadData();
	}

	void LoadData()
	{
		manager.GetPause().SetPause(PauseType.DownLoad);
		LoadingManager.LoadMessageData(LoadOver,InfoName,infoType);
	}

	void LoadOver(int code)
	{
		manager.GetPause().CancelPause(PauseType.DownLoad);
		ResetBillboard();
	}

	void SetInfoDic()
	{
		infoDic.Clear();
		
		Dictionary<int,MessageData> data=SoftGlobal.messagePostBar;

		//sort
		MessageTool.SortDictionary(data,false);

		//set
		foreach(MessageData item in data.Values)
		{
			MessageTool.SetDicTop(item,infoDic);
		}
		foreach(MessageData item in data.Values)
		{
			MessageTool.SetDicReply(item,infoDic);
		}
		MessageTool.CheckDic(infoDic);
	}

	public void Clear()
	{
		foreach(MessageBlock item in blockList)
		{
			GamePoolManager.GetInstance().ReduceObject(EGameProps.MessageBlock,item.gameObject);
		}
		blockList.Clear();
	}

	void ResetBillboard()
	{
		SetInfoDic();
		Debuger.Log("Reset Message Info. by data.  "+infoDic.Count);

		Label_type.text=SoftString.MessageKind[(int)EMessageType.ChatAD];
		Sprite_type.color=SoftString.MessageColor[(int)EMessageType.ChatAD];
		Label_title.text=string.Format(SoftString.DefaultMessage.ChatPostBar,InfoName);

		// Only the first message of each group is kept and sorted with MessageComparer's Data
		// mode; blocks are built only for those with replyID 0.
		List<MessageData> dataList=new List<MessageData>();
		foreach(List<MessageData> item in infoDic.Values)
		{
			dataList.Add(item[0]);
		}
		MessageComparer comparer=new MessageComparer(MessageComparer.MessageSortType.Data,false);
		dataList.Sort(comparer);

		Clear();
		GameObject temp;
		// Blocks stack downward with a 2-unit gap: with block heights 100 and 60, the first sits
		// at y=-2 and the second at y=-104, and height ends at 166.
		int border=2;
		int height=border;

		//create blocks
		for(int i=0;i<dataList.Count;i++)
		{
			if(dataList[i].replyID!=0)
			{
				continue;
			}
			temp=GamePoolManager.GetInstance().AddObject(EGameProps.MessageBlock,Vector3.one,Vector3.zero);
			temp.transform.parent=table_content.transform;
			temp.transform.localPosition=new Vector3(0,-height,0);
			temp.transform.localScale=Vector3.one;
			temp.name=i.ToString("d3")+"_"+temp.name;
			
			MessageBlock block=temp.GetComponent<MessageBlock>();
			block.Init(dataList[i]);
			blockList.Add(block);
			
			height+=block.sprite_block.height;
			height+=border;
		}
		
		//add replys
		foreach(List<MessageData> datas in infoDic.Values)
		{
			foreach(MessageData item in datas)
			{
				if(item.replyID!=0)
				{
					MessageBlock block=GetBlockInfo(item.replyID);
					// A reply is attached only when its target block exists, and IsReplyExist
					// keeps the same reply from being added twice.
					if(block!=null&&!block.IsReplyExist(item.ID))
					{
						block.AddReply(item);
					}
				}
			}
		}
		
		//message floor
		for(int i=0;i<blockList.Count;i++)
		{
			ReSetTips(i);
		}
	}
	
	MessageBlock GetBlockInfo(int id)
	{
		for(int i=0;i<blockList.Count;i++)
		{
			if(blockList[i].data.ID==id)
			{
				return blockList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Walks back from index to the nearest block whose extraStr carries a floor tag, then adds the
	/// number of steps taken. If only block 1 of blocks 0 to 3 is tagged 5, GetFloor(3) returns 7.
	/// With no tag found it falls back to index+1, so GetFloor(-1) on an empty list returns 0.
	/// </summary>
	int GetFloor(int index)
	{
		MessageData data;
		string floor=string.Empty;
		int curIndex=index;
		int move=0;
		while(string.IsNullOrEmpty(floor)&&curIndex>=0)
		{
			data=blockList[curIndex].data;
			floor=TextPrase.GetInfoByFlag(SoftString.DefaultEx.FlagFloor,data.extraStr);
			if(string.IsNullOrEmpty(floor))
			{
				curIndex--;
				move++;
			}
			else
			{
				floor=(int.Parse(floor)+move).ToString();
			}
		}
		if(string.IsNullOrEmpty(floor))
		{
			floor=(index+1).ToString();
		}
		return int.Parse(floor);
	}

	void ReSetTips(int index)
	{		
		int floor=GetFloor(index);
		blockList[index].ResetFloor(floor);
	}

	public void OnReply(string text)
	{
		// A user ID of 0 stops the reply with a toast before replyData is touched.
		if(SoftGlobal.userInfo.ID==0)
		{
			manager.GetWindowTips().ShowToast(SoftString.LocalTips[2]);
			return;
		}
		
		if(!bolckReply)
		{
			replyData.receiver=string.Empty;
			replyData.replyID=0;
		}
		
		replyData.title=string.Empty;
		replyData.image=string.Empty;
		replyData.infoFrom=InfoName;
		replyData.topicID=0;
		replyData.hotNum=0;
		replyData.type=infoType==EInfoType.ADBar?EMessageType.AD:EMessageType.Goods;
		replyData.sender=SoftGlobal.userInfo.name;
		replyData.content=text;
		replyData.extraNum=string.Empty;
		replyData.time=System.DateTime.Now.ToString("d");
		
		// The new floor is one past the last block's floor, so the first reply on an empty board
		// gets floor 1.
		int floor=(GetFloor(blockList.Count-1)+1);
		// Tagged with the same flag that GetFloor looks up, so later loads can number this
		// message.
		replyData.extraStr="["+SoftString.DefaultEx.FlagFloor+"]"+floor+"[-]";
		PostReply();
	}
	
	/// <summary>
	///提交回复
	/// </summary>
	void PostReply()
	{
		// Empty text ends here with a toast, and bolckReply keeps its value.
		if(string.IsNullOrEmpty(replyData.content))
		{
			manager.GetWindowTips().ShowToast(SoftString.LocalTips[1]);
			return;
		}
		input_reply.defaultText=string.Empty;
		input_reply.value=string.Empty;
		LoadingManager.PostMessage(ReplyOver,replyData);
		bolckReply=false;
	}
	
	/// <summary>
	///回复结果
	/// </summary>
	void ReplyOver(int code)
	{
		// The result code is ignored; only the refresh flag for this bar's type is raised.
		SoftGlobal.updataList[infoType]=true;
	}
	
	/// <summary>
	///快速回复
	/// </summary>
	public void OnQuickReply()
	{
		bolckReply=false;
		input_reply.value=string.Empty;
		UICamera.selectedObject=input_reply.gameObject;
	}
	
	/// <summary>
	///区块回复
	/// </summary>
	public void OnBlockReply(string target,int replyID)
	{
		bolckReply=true;
		replyData.receiver=target;
		replyData.replyID=replyID;
		// Prefills the input with the reply template; the target and replyID stay in replyData
		// until the next OnReply.
		input_reply.value=string.Format(SoftString.DefaultMessage.ReplyChatReply,SoftGlobal.userInfo.name,target);
		UICamera.selectedObject=input_reply.gameObject;
	}
}
