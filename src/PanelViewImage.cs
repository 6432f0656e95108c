/*
 * Full-screen image viewer that shows a black backdrop while open and jumps straight to the image
 * at info.startIndex.
 */
using UnityEngine;

public class PanelViewImage : PanelBase
{
	public ViewImageInfo info;
	public override void Init ()
	{
		base.Init ();
		info.Init();
		centerHorizontal.onCenter = this.OnCenterChild;
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		if (!IsEnable())
			return;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			manager.ReturnPanel();
		}
		base.Update ();
	}
	public override void OnCenterChild (GameObject centeredObject)
	{
		// This replaces the base centring behaviour; only the image view is recentred.
		info.Recenter();
	}
	
	public override void PanelMoveIn (int index=0)
	{
		base.PanelMoveIn(curPanelIndex);
		info.UpdateInfo();
		manager.BlackGround.SetActive(true);
		// The scroll is shifted one screen per image; with startIndex 2 and width 1080, x becomes
		// -2160 and clipOffset 2160, so the third image shows without scrolling.
		int tX=-info.startIndex*SoftGlobal.SoftWidth;
		info.panel_scroll.transform.localPosition=new Vector3(tX,0,0);
		info.panel_scroll.clipOffset=new Vector2(-tX,0);
	}
	public override void PanelMoveOut ()
	{
		manager.BlackGround.SetActive(false);
		info.MoveOut();
		base.PanelMoveOut ();
	}
	public override void OnPanelMoveOver ()
	{
		// After move-in, the late image update runs and the horizontal scroll is reset.
		if(MoveState==1){
			info.UpdateInfoLate();
			manager.GetScrollAdaptor().ResetScrollViewX(info.panel_scroll.GetComponent<UIScrollView>());
		}
		base.OnPanelMoveOver ();
	}
}
