/*
 * Drives the comic editing form. PostComic checks the form, pauses downloads and starts
 * DoPostComic, which saves the data, waits for a geocode lookup to fill the coordinate, then
 * submits. OnPostFinish also ends a confirmed delete: it lifts the pause, switches to the main
 * window, shows the network result and flags comic data for reload.
 */
using UnityEngine;
using System.Collections;

public class PanelComicPost : PanelBase
{
	public ComicPost info;
	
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
	
	public void PostComic()
	{
		if(!info.IsUseable())
		{
			return;
		}
		manager.GetPause().SetPause(PauseType.DownLoad);
		StartCoroutine(DoPostComic());
	}
	
	IEnumerator DoPostComic()
	{
		info.SaveData();
		
		//get latlng
		info.data.coordinate[0]=-1;		
		string city=info.label_address[0].text;
		string area=info.label_address[1].text+info.label_address[2].text;
		GeoCodeReceiver.SearchLatLng(ECodeType.ComicLatLng,city,area);
		while(info.data.coordinate[0]==-1)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		//submit
		LoadingManager.PostComicInfo(OnPostFinish,info.data);
	}
	
	void OnPostFinish(int code)
	{
		manager.GetPause().CancelPause(PauseType.DownLoad);
		manager.curWindowType=WindowType.Main;
		manager.GetWindowTips().ShowToast(SoftString.NetError[code]);
		
		SoftGlobal.updataList[EInfoType.Comic]=true;
		SoftGlobal.updataList[EInfoType.ComicList]=true;
	}
	
	public void OnDelComic()
	{
		manager.GetWindowTips().ShowTips(ENoticeType.Check,SoftString.AskDel,DelOK,DelCancel);
	}
	
	void DelOK(object obj)
	{		
		LoadingManager.DelComicInfo(OnPostFinish,info.data.ID);
	}
	
	void DelCancel(object obj)
	{		
	}
}
