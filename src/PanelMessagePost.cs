/*
 * Composes a message and posts it, keeping the app paused until the server call finishes.
 */
using UnityEngine;

public class PanelMessagePost : PanelBase
{
	public MessagePost poster;

	public override void Init ()
	{
		base.Init ();
		poster.Init();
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

	public override void PanelMoveIn (int index=0)
	{
		// The base move-in runs first, and then the poster form is cleared.
		base.PanelMoveIn(curPanelIndex);
		poster.Reset();
	}

	public void PostMessage()
	{
		// Nothing happens unless the form is usable. The DownLoad pause lasts until PostOver,
		// which lifts it and leaves the panel whatever code comes back.
		if(poster.IsUseable()){
			poster.SaveMessage();
			manager.GetPause().SetPause(PauseType.DownLoad);
			LoadingManager.PostMessage(PostOver,poster.data);
		}
	}

	private void PostOver( int code)
	{
		manager.GetPause().CancelPause(PauseType.DownLoad);
		manager.ReturnPanel();
	}
}
