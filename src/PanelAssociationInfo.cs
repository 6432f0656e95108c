/*
 * Hosts three horizontally paged club views, laid out one screen width apart: page 0 shows
 * members, page 1 the club info and page 2 the billboard. LoadPanelData runs on move-in and on
 * each page change. It resets views whose curID no longer matches SoftGlobal.curClubID and raises
 * updataList flags. Update then handles at most one flag per frame, and only for the page on
 * screen, calling the matching reload. A downward pull past -250 reloads the members or the
 * billboard directly.
 */
using UnityEngine;

public class PanelAssociationInfo : PanelBase
{	
	public UserMember members;
	public AssociationInfo info;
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
			// page it jumps back to page 1, unless the previous window was the message center, in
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
		else if(SoftGlobal.updataList[EInfoType.ClubMember]&&curPanelIndex==0)
		{
			SoftGlobal.updataList[EInfoType.ClubMember]=false;
			members.UpdateMember();

			info.updateMember=true;
		}
		else if(SoftGlobal.updataList[EInfoType.Club]&&curPanelIndex==1)
		{
			SoftGlobal.updataList[EInfoType.Club]=false;
			info.UpdateClubInfo();

			// Zeroing the momentum and moving by the negated position returns the info page's
			// scroll view to its origin.
			dragPanelY[1].currentMomentum=Vector3.zero;
			dragPanelY[1].DisableSpring();
			dragPanelY[1].MoveRelative(-dragPanelY[1].transform.localPosition);
		}
		else if(SoftGlobal.updataList[EInfoType.ClubBillboard]&&curPanelIndex==2)
		{
			SoftGlobal.updataList[EInfoType.ClubBillboard]=false;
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
		// Runs only while no pause is active, so a pull during a download doesn't start a second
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
		// The index argument is ignored, and the panel reopens on whichever page was last shown.
		base.PanelMoveIn(curPanelIndex);

		LoadPanelData();
	}

	void LoadPanelData()
	{	
		if(curPanelIndex==0)
		{
			if(members.curID!=SoftGlobal.curClubID)
			{
				members.ResetNull();
				SoftGlobal.updataList[EInfoType.ClubMember]=true;
			}
			else
			{
				if(SoftGlobal.updataList[EInfoType.ClubMember])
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
			// A different club invalidates all three views, so every page's flag is raised for
			// reload.
			if(info.curID!=SoftGlobal.curClubID)
			{
				members.ResetNull();
				info.ResetNull();
				msgCenter.ResetNull();
				
				SoftGlobal.updataList[EInfoType.ClubMember]=true;
				SoftGlobal.updataList[EInfoType.Club]=true;
				SoftGlobal.updataList[EInfoType.ClubBillboard]=true;
			}
			else
			{
				if(SoftGlobal.updataList[EInfoType.Club])
				{
					info.ResetNull();
				}
			}
		}
		else if(curPanelIndex==2)
		{
			if(msgCenter.curID!=SoftGlobal.curClubID)
			{
				msgCenter.ResetNull();
				SoftGlobal.updataList[EInfoType.ClubBillboard]=true;
			}
			else
			{
				if(SoftGlobal.updataList[EInfoType.ClubBillboard])
				{
					msgCenter.ResetNull();
				}
			}
		}
	}
}
