/*
 * Runs the main screen as three horizontally swiped pages: user info, comic list and association
 * list. It opens on page 1. Update handles a two-press Escape to quit and consumes pending refresh
 * flags for the three views. Pulling a list down and releasing it reloads the list on the current
 * page.
 */
using UnityEngine;

public class PanelMain : PanelBase
{
	public UserInfoView m_userInfo;
	public ComicList m_comicList;
	public AssociationList m_associationList;

	/// <summary>
	/// 0 means no quit is pending, 1 means the quit toast has been shown, and 2 or more makes
	/// Update quit at the end of the frame. Moving in and recentring reset it to 0.
	/// </summary>
	private int exitCounter=0;
	
	public override void Init ()
	{
		base.Init ();
		m_userInfo.Init();
		m_comicList.Init();
		m_associationList.Init();
		curPanelIndex=1;
		lastPanelIndex=1;
		for(int i=0;i<childPanel.Length;i++){
			// Pages are laid out one screen apart; with a width of 1080 they sit at x 0, 1080 and
			// 2160.
			childPanel[i].transform.localPosition=new Vector3(i*SoftGlobal.SoftWidth,0,0);
		}
		transform.localPosition=Vector3.zero;
		isRunning=true;
		centerHorizontal.onCenter = this.OnCenterChild;
		foreach (var item in dragPanelY) {
			if(item !=null){
				item.onDragFinished=this.RefreshPanel;
			}
		}
	}

	void Start () {
	}

	// Update is called once per frame
	public override void Update ()
	{
		if (!IsEnable())
			return;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(manager.GetWindowTips().IsShowing()){
				manager.GetWindowTips().HideTips();
			}else if(curPanelIndex==1){
				// On page 1 the first Escape shows a toast. The second saves the config, logs out
				// and sets the counter to 2, so the quit runs after base.Update. On any other
				// page, Escape jumps back to page 1.
				if(exitCounter==0){
					exitCounter++;
					manager.GetWindowTips().ShowToast(SoftString.QuitRequest);
				}else if(exitCounter==1){
					SoftGlobal.SaveToLocal("SoftConfig",SoftGlobal.config);
					TaoBaoOpenIM.Singleton().LogOut();
                    exitCounter++;
					Resources.UnloadUnusedAssets();
		  		}
			}else{
				curPanelIndex=1;
			}
		}else if(SoftGlobal.updataList[EInfoType.UserInfo]){
				SoftGlobal.updataList[EInfoType.UserInfo]=false;
				m_userInfo.ResetInfo();
		}else if(SoftGlobal.updataList[EInfoType.ComicList]){
				SoftGlobal.updataList[EInfoType.ComicList]=false;
				m_comicList.PreMoveIn();
		}else if(SoftGlobal.updataList[EInfoType.ClubList]){
				SoftGlobal.updataList[EInfoType.ClubList]=false;
				m_associationList.PreMoveIn();
		}
		base.Update ();
		if(exitCounter>=2){
			SDKSoftTool.CloseSDK();
			Debug.Log("You exit Comic Paw~~~~~");
			Application.Quit();
		}
	}
	
	public override void OnCenterChild (GameObject centeredObject)
	{
		// Swiping to another page between presses cancels the pending quit.
		exitCounter=0;
		base.OnCenterChild(centeredObject);
	}
	
	public void RefreshPanel()
	{
		if(DragVertical.transform.localPosition.y<-250&&!manager.GetPause().IsPause()){
			// Page 1 reloads the comic list and page 2 reloads the association list.
			if(curPanelIndex==1){
				m_comicList.PreMoveIn();
			}else if(curPanelIndex==2){
				m_associationList.PreMoveIn();
			}
		}
	}

	public override void PanelMoveOut ()
	{
		base.PanelMoveOut ();
	}
	public override void PanelMoveIn (int index=0)
	{
		curPanelIndex=index;
		exitCounter=0;
		base.PanelMoveIn(curPanelIndex);
	}

	public override void OnPanelMoveOver ()
	{
		base.OnPanelMoveOver ();
	}
}
