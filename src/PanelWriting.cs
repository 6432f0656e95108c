/*
 * Article panel with three pages: page 0 does nothing here, page 1 shows the writing and page 2
 * shows the post bar. Init lays the pages out, hooks the drag callback and borrows the ad textures
 * of the main panel's two lists. Those textures are loaded by a coroutine once first-time setup
 * ends. LoadPanelData compares what is loaded with SoftGlobal.curADName and raises the AD or ADBar
 * flag, which Update consumes one per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class PanelWriting : PanelBase
{
	public WritingInfo info;
	public MessagePostBar postbar;
	public WritingHead writingHead;
	
	/// <summary>
	/// These are textures owned by the main panel's lists. Their colliders stay disabled until
	/// loading of that texture begins.
	/// </summary>
	UITexture[] texADList;
	
	public override void Init ()
	{
		base.Init ();
		info.Init();
        
		curPanelIndex=1;
		for(int i=0;i<childPanel.Length;i++){
			childPanel[i].transform.localPosition=new Vector3(i*SoftGlobal.SoftWidth,0,0);
		}
		centerHorizontal.onCenter = this.OnCenterChild;
		foreach (var item in dragPanelY) {
			if(item !=null){
				item.onDragFinished=this.RefreshPanel;
			}
		}
		
		texADList=new UITexture[2];
		texADList[0]=manager.panelMain.m_comicList.textureAD;
		texADList[1]=manager.panelMain.m_associationList.textureAD;
		foreach(var pic in texADList){
			pic.GetComponent<Collider>().enabled=false;
		}
		StartCoroutine(StartLoadImage());
	}
	
	IEnumerator StartLoadImage()
	{
		// Polls every 0.1 s while SoftGlobal.initFirst is true, waits another 0.5 s, then starts
		// each image 0.2 s apart.
		while(SoftGlobal.initFirst){
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.5f);
		string path=string.Empty;
		for(int i=0;i<texADList.Length;i++){
			path=SoftGlobal.writingHead.name[i]+ ".png";
			texADList[i].GetComponent<Collider>().enabled=true;
			
			if(path.Contains(".png")&&texADList[i]!=null){
				GameObject obj=GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
				obj.GetComponent<ImageLoaderWT>().LoadImage(path,texADList[i],
				                                          EImageType.Null,null);
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	// Update is called once per frame
	public override void Update ()
	{
		if (!IsEnable())
			return;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(manager.GetWindowTips().IsShowing()){
				manager.GetWindowTips().HideTips();
			}else{
				manager.ReturnPanel();
			}
		}
		// At most one of the two flags is handled in a frame.
		if(SoftGlobal.updataList[EInfoType.AD]){
			SoftGlobal.updataList[EInfoType.AD]=false;
			info.LoadWriting();
		}else if(SoftGlobal.updataList[EInfoType.ADBar]){
			SoftGlobal.updataList[EInfoType.ADBar]=false;
			postbar.UpdatePostBar();
		}
		base.Update ();
	}
	
	public override void OnCenterChild (GameObject centeredObject)
	{
		base.OnCenterChild (centeredObject);
		LoadPanelData();
		if(curPanelIndex==2){
			manager.GetScrollAdaptor().ResetScrollViewY(postbar.panel_content.GetComponent<UIScrollView>());
		}
	}

	public void RefreshPanel()
	{
		// A reload happens only on page 2 and only when the post bar is pulled below -200.
		if(postbar.panel_content.transform.localPosition.y<-200&&curPanelIndex==2){
			postbar.UpdatePostBar();
		}
	}

	public override void PanelMoveIn (int index=0)
	{
		// An index below 1 forces page 1; any other index is ignored and curPanelIndex is kept.
		if(index<1){
			curPanelIndex=1;
		}
		// When the node's pre is Main and next is not MessagePost, the panel opens on page 1.
		if(manager.GetPanelNode().pre==WindowType.Main){
			if(manager.GetPanelNode().next!=WindowType.MessagePost){
				curPanelIndex=1;
			}
		}
		LoadPanelData();
		base.PanelMoveIn(curPanelIndex);
	}
	void LoadPanelData()
	{
		if(curPanelIndex==0){

		}else if(curPanelIndex==1){
			// If the ad name changed, both views are blanked and AD is raised so Update loads the
			// writing next frame. If the name is the same but a load is pending, only the writing
			// view is blanked.
			if(!info.fileName.Equals(SoftGlobal.curADName)){
				info.ResetNull();
				postbar.ResetNull();
				SoftGlobal.updataList[EInfoType.AD]=true;
			}else if(SoftGlobal.updataList[EInfoType.AD]){
				info.ResetNull();
			}
		}else if(curPanelIndex==2){
			// Page 2 follows the same rule for the post bar using the ADBar flag.
			if(!postbar.InfoName.Equals(SoftGlobal.curADName)){
				
				postbar.ResetNull();
				SoftGlobal.updataList[EInfoType.ADBar]=true;
			}else if(SoftGlobal.updataList[EInfoType.ADBar]){
				postbar.ResetNull();
			}
		}
	}
}
