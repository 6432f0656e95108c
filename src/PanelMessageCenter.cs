/*
 * Shows the message billboard. It reloads when the MessageCenter flag is raised or when the list
 * is pulled below -250 and released while not paused.
 */
using UnityEngine;

public class PanelMessageCenter : PanelBase
{
	public MessageBillboard info;
	
	public override void Init ()
	{
		base.Init ();
		info.Init();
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
				// Escape leaves the panel straight away, without first closing an open tip.
				manager.ReturnPanel();
		}
        // This is not chained to the Escape check, so a pending refresh still runs on the frame
        // Escape is pressed.
        if (SoftGlobal.updataList[EInfoType.MessageCenter]) {
			SoftGlobal.updataList[EInfoType.MessageCenter]=false;
			info.UpdateBillboard();
		}
		base.Update ();
	}
	
	public override void OnCenterChild (GameObject centeredObject)
	{
		base.OnCenterChild(centeredObject);
	}

	public void RefreshPanel()
	{
		if(DragVertical.transform.localPosition.y<-250&&!manager.GetPause().IsPause()){
            info.UpdateBillboard();
		}
	}

	public override void PanelMoveIn (int index=0)
	{
		// The requested index is ignored and the stored page is reopened.
		base.PanelMoveIn(curPanelIndex);
	}
}
