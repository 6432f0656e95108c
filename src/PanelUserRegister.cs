/*
 * Registration screen; Escape goes to page 0 of the main window.
 */
using UnityEngine;

public class PanelUserRegister : PanelBase
{
	public UserRegister userRegister;
	public override void Init ()
	{
		base.Init ();
		userRegister.Init();
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		if (!IsEnable())
			return;
		// Escape leaves through Main on page 0 instead of through ReturnPanel.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			manager.curWindowType=WindowType.Main;
			manager.panelMain.curPanelIndex=0;
		}
		base.Update ();
	}
	
	void OnMoveOver()
	{
	}
	
	public override void PanelMoveIn (int index=0)
	{
        // The requested index is ignored and page 0 is always shown.
        base.PanelMoveIn(0);
	}
}
