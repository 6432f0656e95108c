using UnityEngine;

// Loading overlay shown by SoftPause; only forwards Show and Hide to BaseTips, like UpLoad.
public class DownLoad : BaseTips {
	
	public DownLoad()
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
