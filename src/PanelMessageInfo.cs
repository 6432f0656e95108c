/*
 * Shows one message. info.RunInfo is called on every enabled frame. Move-in prepares the view and
 * reports the message ID to the network layer, and move-out clears it.
 */
using UnityEngine;

public class PanelMessageInfo : PanelBase
{
	public MessageInfo info;
	
	public override void Init ()
	{
		base.Init ();
		info.Init();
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
			}else{
				manager.ReturnPanel();
			}
		}
		info.RunInfo();
		base.Update ();
	}
	public override void OnPanelMoveOver ()
	{
		if(MoveState==1){
			// Once the move-in finishes, the content scroll view is reset vertically.
			manager.GetScrollAdaptor().ResetScrollViewY(info.panel_content.GetComponent<UIScrollView>());
		}
		base.OnPanelMoveOver ();
	}
	
	public override void PanelMoveIn (int index=0)
	{
		info.PreMove();
		// The ID is read from info.data after PreMove has run.
		manager.net.UpdateMessageHot(info.data.ID,null);
		base.PanelMoveIn(curPanelIndex);
	}
	public override void PanelMoveOut ()
	{
		info.ResetNull();
		base.PanelMoveOut ();
	}
}
