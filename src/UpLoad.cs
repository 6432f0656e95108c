/*
 * Tip panel with no behaviour of its own: Show and Hide only call BaseTips, and Init and Update
 * are empty.
 */
using UnityEngine;

public class UpLoad : BaseTips {
	
	public UpLoad()
	{
	}
	
	#region Init
	public void Init()
	{
	}
	
	void Update()
	{
	}
	#endregion
	
	#region Show
	public override void Show()
	{
		base.Show();
	}
	#endregion
	
	#region Hide
	public override void Hide()
	{
		base.Hide();
	}
	#endregion

}
