/*
 * Picks the tag for a new comic post and moves on to the comic post window.
 */
using UnityEngine;

public class PanelPublishType : PanelBase
{
	public override void Init ()
	{
		base.Init ();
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
		base.PanelMoveIn(index);
	}
	
	public void OnPublishType(GameObject go)
	{
		// The numeric prefix of the name is used as is, so "4_x" gives tag 4, with no +1 offset as
		// in PanelPublish.
		string str=go.name.Split('_')[0];
		int i=int.Parse(str);
		SoftGlobal.postComicTag=i;
		manager.curWindowType=WindowType.ComicPost;
	}
}
