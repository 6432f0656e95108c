/*
 * Hosts three horizontally paged comic views: page 0 shows members, page 1 the comic info and page
 * 2 the billboard. LoadPanelData runs on move-in and on page changes, resetting views whose curID
 * differs from SoftGlobal.curComicID and raising updataList flags. Update then handles at most one
 * flag per frame, and only for the visible page. A pull past -250 reloads the members or the
 * billboard directly.
 */
using UnityEngine;

public class PanelComicInfo : PanelBase {

	public UserMember members;
	public ComicInfo info;
	public MessageBillboard msgCenter;
	
	public override void Init()
	{
		base.Init();
		
		curPanelIndex=1;
		for(int i=0;i<childPanel.Length;i++)
		{
			childPanel[i].transform.localPosition=new Vector3(i*SoftGlobal.SoftWidth,0,0);
		}		
		
		members.Init();
		info.Init();
		msgCenter.Init();

		centerHorizontal.onCenter=OnCenterChild;
		
		foreach(UIScrollView item in dragPanelY)
		{
			if(item!=null)
			{
				item.onDragFinished=RefreshPanel;
			}
		}
	}
	
	void Start()
	{
	}
	
	public override void Update()
	{
		if(!IsEnable())
		{
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape first closes the tip window. From page 1 it leaves the panel. From another
			// page it returns to page 1, unless the previous window was the message center, in
			// which case it leaves.
			if(manager.GetWindowTips().IsShowing())
			{
				manager.GetWindowTips().HideTips();
			}
			else if(lastPanelIndex==1)
			{
				manager.ReturnPanel();
			}
			else
			{
				if(manager.GetPanelNode().pre!=WindowType.MessageCenter)
				{
					curPanelIndex=1;
				}
				else
				{
					manager.ReturnPanel();
				}
			}
		}
		else if(SoftGlobal.updataList[EInfoType.ComicMember]&&curPanelIndex==0)
		{
			SoftGlobal.updataList[EInfoType.ComicMember]=false;
			members.UpdateMember();
			
			info.updateMember=true;
		}
		else if(SoftGlobal.updataList[EInfoType.Comic]&&curPanelIndex==1)
		{
			SoftGlobal.updataList[EInfoType.Comic]=false;
			info.UpdateComicInfo();
			
			// Clearing the momentum and moving by the negated position returns the info page's
			// scroll view to its origin.
			dragPanelY[1].currentMomentum=Vector3.zero;
			dragPanelY[1].DisableSpring();
			dragPanelY[1].MoveRelative(-dragPanelY[1].transform.localPosition);
		}
		else if(SoftGlobal.updataList[EInfoType.ComicBillboard]&&curPanelIndex==2)
		{
			SoftGlobal.updataList[EInfoType.ComicBillboard]=false;
			msgCenter.UpdateBillboard(null);
			
			info.updatePostBar=true;
		}
		base.Update();
	}
	
	public override void OnCenterChild(GameObject centeredObject)
	{
		int last=curPanelIndex;
		base.OnCenterChild(centeredObject);
		
		if(last!=curPanelIndex)
		{
			LoadPanelData();
		}
	}
	
	public void RefreshPanel()
	{	
		// Skipped while any pause is active, so a pull during a download doesn't start another
		// load.
		if(DragVertical.transform.localPosition.y<-250&&!manager.GetPause().IsPause())
		{
			if(curPanelIndex==0)
			{
				members.UpdateMember();
			}
			else if(curPanelIndex==2)
			{
				msgCenter.UpdateBillboard(null);
			}
		}
	}
	
	public override void PanelMoveOut()
	{
		base.PanelMoveOut();
	}
	
	public override void PanelMoveIn(int index=1)
	{
		// The index argument is ignored, so the panel reopens on the last shown page.
		base.PanelMoveIn(curPanelIndex);
		
		LoadPanelData();
	}
	
	void LoadPanelData()
	{	
		if(curPanelIndex==0)
		{
			if(members.curID!=SoftGlobal.curComicID)
			{
				members.ResetNull();
				SoftGlobal.updataList[EInfoType.ComicMember]=true;
			}
			else
			{
				if(SoftGlobal.updataList[EInfoType.ComicMember])
				{
					members.ResetNull();
				}
				else
				{
					members.ShowPawLater();
				}
			}
		}
		else if(curPanelIndex==1)
		{
			// A different comic resets all three views but raises only the Comic flag.
			if(info.curID!=SoftGlobal.curComicID)
			{
				members.ResetNull();
				info.ResetNull();
				msgCenter.ResetNull();
				
				SoftGlobal.updataList[EInfoType.Comic]=true;
			}
			else
			{
				if(SoftGlobal.updataList[EInfoType.Comic])
				{
					info.ResetNull();
				}
			}
		}
		else if(curPanelIndex==2)
		{
			if(msgCenter.curID!=SoftGlobal.curComicID)
			{
				msgCenter.ResetNull();
				SoftGlobal.updataList[EInfoType.ComicBillboard]=true;
			}
			else
			{
				if(SoftGlobal.updataList[EInfoType.ComicBillboard])
				{
					msgCenter.ResetNull();
				}
			}
		}
	}
}
