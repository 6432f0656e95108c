/*
 * Picks the comic type for a new post and moves on to the publish-type window.
 */
using UnityEngine;

public class PanelPublish : PanelBase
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
		base.PanelMoveIn(0);
	}
	
	public void OnPublishMain(GameObject go)
	{
		// The button name starts with a number before "_", and the type is that number plus one;
		// for example "2_x" gives ComicType 3. A prefix that is not numeric makes int.Parse throw.
		string str=go.name.Split('_')[0];
		int i=int.Parse(str);
		SoftGlobal.postComicType=(ComicType)(i+1);
		manager.curWindowType=WindowType.PublishType;
	}
}
