using UnityEngine;

// Notice panel that shows and hides its own GameObject; it must sit on an object of its own.
public class BaseTips : MonoBehaviour {
	
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}
	
	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
