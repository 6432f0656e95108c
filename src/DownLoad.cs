using UnityEngine;

// Loading overlay shown by SoftPause; Show and Hide are BaseTips', Init does nothing.
public class DownLoad : BaseTips {

	public void Init()
	{
	}
}
