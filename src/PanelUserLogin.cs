/*
 * Login screen; Escape goes to page 0 of the main window instead of returning to the previous
 * panel.
 */
using UnityEngine;

public class PanelUserLogin : PanelBase
{
	public UserLogin userLogin;
	public override void Init ()
	{
		base.Init ();
		userLogin.Init();
	}

	void Start () {
	}

	// Update is called once per frame
	public override void Update ()
	{
		if (!IsEnable())
			return;
		// Escape switches the window to Main and selects its page 0.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			manager.curWindowType=WindowType.Main;
			manager.panelMain.curPanelIndex=0;
		}
		base.Update ();
	}

	public override void PanelMoveIn (int index=0)
	{
        // The login form is refreshed before the panel animates in, and it always opens on page 0.
        userLogin.RefreshLogin();
        base.PanelMoveIn(0);
	}
}
