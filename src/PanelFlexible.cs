/*
 * Hosts one pooled content object whose kind depends on the window type it is opened with, such as
 * market, goods, goods editor, user view, authority, summon list or user edit. PanelMoveIn returns
 * the previous content to the pool, takes a fresh one, sizes it to the screen and attaches the
 * drag callback, then decides how its data is reloaded. Reloads for market and goods views are
 * deferred through SoftGlobal.updataList flags, which Update clears and acts on once per raised
 * flag. Running turns true on move-in and turns false half a second after move-out.
 */
using UnityEngine;
using System.Collections;

public class PanelFlexible : PanelBase
{
	/// <summary>
	/// Set by PanelMoveIn and cleared by the ResetRunning coroutine 0.5 s after PanelMoveOut
	/// starts.
	/// </summary>
	public bool Running=false;
	public WindowType panelType=WindowType.Null;
	public int panelIndex=0;
	public InfoBasePanel info;
	
	public override void Init ()
	{
		base.Init ();
		centerHorizontal.onCenter = this.OnCenterChild;
	}
	
	/// <summary>
	/// Gives every hosted UIPanel a clip region of the full screen size, centred at the panel
	/// origin.
	/// </summary>
	private void InitFlexiblePanel()
	{
		foreach(var p in childPanel){
			UIPanel panel=p.GetComponentInChildren<UIPanel>();
			if(panel!=null){
				panel.baseClipRegion=new Vector4(0,0,SoftGlobal.SoftWidth,SoftGlobal.SoftHeight);
			}
		}
	}
	
	public override void Update ()
	{
		if (!IsEnable())
			return;
		// The first Escape closes an open tip, and only a later one leaves the panel. Because this
		// is an else-if chain, update flags are left for the next frame when Escape is pressed.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(manager.GetWindowTips().IsShowing()){
				manager.GetWindowTips().HideTips();
			}else{
				manager.ReturnPanel();
			}
		}else if(panelType==WindowType.GoodsInfo){
			// The flag is cleared before reloading, so each raise causes exactly one UpdateInfo.
			if(SoftGlobal.updataList[EInfoType.GoodsInfo]){
				SoftGlobal.updataList[EInfoType.GoodsInfo]=false;
				info.UpdateInfo();
			}
		}else if(panelType==WindowType.MarketWhite){
			if(SoftGlobal.updataList[EInfoType.MarketWhite]){
				SoftGlobal.updataList[EInfoType.MarketWhite]=false;
				info.UpdateInfo();
			}
		}else if(panelType==WindowType.MarketBlack){
			if(SoftGlobal.updataList[EInfoType.MarketBlack]){
				SoftGlobal.updataList[EInfoType.MarketBlack]=false;
				info.UpdateInfo();
			}
		}
		base.Update ();
	}
	
	public override void OnCenterChild(GameObject centeredObject)
	{
		base.OnCenterChild (centeredObject);
		if(panelType==WindowType.GoodsInfo){
			// For GoodsInfo, info is cast to InfoGoods so the goods view can be recentred along
			// with the page.
			var pgi=info as InfoGoods;
			pgi.Recenter();
		}
	}
	
	private EGameProps GetPoolType(WindowType windowType)
	{
		if(windowType==WindowType.MarketBlack||windowType==WindowType.MarketWhite){
			return EGameProps.Market;
		}else if(windowType==WindowType.GoodsInfo){
			return EGameProps.Goods;
		}else if(windowType==WindowType.GoodsPost||windowType==WindowType.GoodsEditor){
			return EGameProps.GoodsEditor;
		}
		return EGameProps.Invalid;
	}
	
	public override void PanelMoveIn (int index = 0)
	{
		Running=true;
		// Forwards to the two-argument overload using the stored page index and the manager's
		// current window type.
		PanelMoveIn(curPanelIndex,manager.curWindowType);
	}
	
	public void RefreshPanel()
	{
		// Reloads only when the list is pulled below -250 on release and the app is not paused.
		// Only the market views reload this way.
		if(DragVertical.transform.localPosition.y<-250&&!manager.GetPause().IsPause()){
			if(manager.curWindowType==WindowType.MarketWhite||manager.curWindowType==WindowType.MarketBlack){
				info.UpdateInfo();
			}
		}
	}
	
	public void PanelMoveIn(int index=0,WindowType windowType=WindowType.Null)
	{
		// The old pooled child must be returned before childPanel and dragPanelY are replaced, or
		// it would no longer be reachable for ReduceObject.
		PanelClear();
		panelType=windowType;
		panelIndex=index;
		EGameProps poolType=EGameProps.Invalid;
		// -2 stays the target for types that set no ID, such as GoodsPost and GoodsEditor.
		// LoadPanelData compares it against info.curID.
		int targetID=-2;
		if(panelType==WindowType.MarketBlack){
			targetID=0;
			poolType=EGameProps.Market;
		}else if(panelType==WindowType.MarketWhite){
			targetID=SoftGlobal.curClub.ID;
			poolType=EGameProps.Market;
		}else if(panelType==WindowType.GoodsInfo){
			targetID=SoftGlobal.curGoodsID;
			poolType=EGameProps.Goods;
		}else if(panelType==WindowType.GoodsPost||panelType==WindowType.GoodsEditor){
			poolType=EGameProps.GoodsEditor;
		}else if(panelType==WindowType.UserView){
			targetID=SoftGlobal.otherUser.ID;
			poolType=EGameProps.UserView;
		}else if(panelType==WindowType.Authority){
			targetID=SoftGlobal.curClub.ID;
			poolType=EGameProps.Authority;
		}else if(panelType==WindowType.Summon){
			targetID=0;
			poolType=EGameProps.SummonList;
		}
		else if (panelType == WindowType.UserInfoEdit) {
			targetID = 0;
			poolType = EGameProps.UserEdit;
		}
		if(poolType!=EGameProps.Invalid){
			childPanel=new GameObject[1];
			dragPanelY=new UIScrollView[1];
			GameObject obj=GamePoolManager.GetInstance().AddObject(poolType,Vector3.one,Vector3.zero);
			obj.transform.parent=centerHorizontal.transform;
			obj.transform.localScale=Vector3.one;
			// The content sits 91 units below the panel centre.
			obj.transform.localPosition=new Vector3(0,-91f,0);
			obj.transform.localRotation=Quaternion.identity;
			// The name is built from the page index and the pool type, for example "0_Market".
			obj.name="0_"+poolType;
			childPanel[0]=obj;
			dragPanelY[0]=obj.GetComponentInChildren<UIScrollView>();
			dragPanelY[0].onDragFinished=this.RefreshPanel;
		}
		InitFlexiblePanel();
		info=childPanel[panelIndex].GetComponent<InfoBasePanel>();
		// A propType still at Invalid marks a pooled object that has never been set up, so Init
		// runs only on its first use.
		if(info.propType==EGameProps.Invalid){
			info.propType=poolType;
			info.Init();
		}
		LoadPanelData(windowType,targetID);
		DragVertical=dragPanelY[panelIndex];

		// The base class receives curPanelIndex, not the index passed in here.
		base.PanelMoveIn (curPanelIndex);
	}
	
	public override void PanelMoveOut ()
	{
		info.MoveOut();
		StartCoroutine(ResetRunning());
		base.PanelMoveOut ();
	}
	
	IEnumerator ResetRunning()
	{
		yield return new WaitForSeconds(0.5f);
		Running=false;
	}
	
	public override void OnPanelMoveOver ()
	{
		if(MoveState==1){
			info.MoveInLate();
		}
		base.OnPanelMoveOver ();
	}
	
	void PanelClear()
	{
		foreach(var p in childPanel){
			// Each child goes back to the pool under the propType stored on its own InfoBasePanel.
			GamePoolManager.GetInstance().ReduceObject(p.GetComponent<InfoBasePanel>().propType,p);
		}
		childPanel=new GameObject[0];
		dragPanelY=new UIScrollView[0];
	}
	
	void LoadPanelData(WindowType windowType,int targetID)
	{
		// When the target changes, market and goods views raise their flag so Update reloads them
		// on the next frame, while other views reload at once. In both cases the view is blanked
		// with ResetNull. For example, opening the white market for club 5 after club 3 raises
		// MarketWhite, and the next Update clears it and calls UpdateInfo. With the same target,
		// the view is blanked only if a reload is already pending.
		if(info.curID!=targetID){
			if(windowType==WindowType.MarketWhite){
				SoftGlobal.updataList[EInfoType.MarketWhite]=true;
			}else if(windowType==WindowType.MarketBlack){
				SoftGlobal.updataList[EInfoType.MarketBlack]=true;
			}else if(windowType==WindowType.GoodsInfo){
				SoftGlobal.updataList[EInfoType.GoodsInfo]=true;
			}else{
				info.UpdateInfo();
			}
			info.ResetNull();
		}else if(windowType==WindowType.MarketWhite){
			if(SoftGlobal.updataList[EInfoType.MarketWhite]){
				info.ResetNull();
			}
		}else if(windowType==WindowType.MarketBlack){
			if(SoftGlobal.updataList[EInfoType.MarketBlack]){
				info.ResetNull();
			}
		}else if(windowType==WindowType.GoodsInfo){
			if(SoftGlobal.updataList[EInfoType.GoodsInfo]){
				info.ResetNull();
			}
		}
	}
}
