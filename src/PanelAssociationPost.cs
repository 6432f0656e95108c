/*
 * Drives the club editing form. PostAssociation checks the form, pauses downloads and runs
 * DoPostClub, which saves the form, waits for a geocode lookup to fill the coordinate, then
 * submits. OnPostFinish is shared with the confirmed delete: it lifts the pause, switches to the
 * main window, shows the network result and flags club data for reload.
 */
using UnityEngine;
using System.Collections;

public class PanelAssociationPost : PanelBase
{
	public AssociationPost info;

	public override void Init()
	{
		base.Init();

		info.Init();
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
			if(manager.GetWindowTips().IsShowing())
			{
				manager.GetWindowTips().HideTips();
			}
			else
			{
				manager.ReturnPanel();
			}
		}

		base.Update();
	}

	void OnMoveOver()
	{

	}

	public override void PanelMoveIn(int index=0)
	{
		info.PreMoveIn();

		base.PanelMoveIn();

	}

	public void PostAssociation()
	{
		if(!info.IsUseable())
		{
			return;
		}
		manager.GetPause().SetPause(PauseType.DownLoad);
		StartCoroutine(DoPostClub());
	}

	IEnumerator DoPostClub()
	{
		info.SaveAssociation();

		//get latlng
		info.data.coordinate[0]=-1;		
		string city=info.label_address[0].text;
		string area=info.label_address[1].text+info.label_address[2].text;
		GeoCodeReceiver.SearchLatLng(ECodeType.ClubLatLng,city,area);
		while(info.data.coordinate[0]==-1)
		{
			yield return new WaitForSeconds(0.1f);
		}

		//submit
		LoadingManager.PostClubInfo(OnPostFinish,info.data);
	}

	void OnPostFinish(int code)
	{
		manager.GetPause().CancelPause(PauseType.DownLoad);
		manager.curWindowType=WindowType.Main;
		manager.GetWindowTips().ShowToast(SoftString.NetError[code]);
		
		SoftGlobal.updataList[EInfoType.Club]=true;
		SoftGlobal.updataList[EInfoType.ClubList]=true;
	}

	public void OnDelClub()
	{
		manager.GetWindowTips().ShowTips(ENoticeType.Check,SoftString.AskDel,DelOK,DelCancel);
	}

	void DelOK(object obj)
	{		
		LoadingManager.DelClubInfo(OnPostFinish,info.data.ID);
	}

	void DelCancel(object obj)
	{
		
	}
}
