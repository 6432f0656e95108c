using UnityEngine;

// Short message: Show puts the label on screen at TextTipPos, and after showTime seconds the toast
// goes back to ScreenOut, where WindowTips parks it, with its label turned off.
public class Toast : MonoBehaviour {
	
	public UILabel label;
	private const float showTime = 2f;
	
	private float timer = 0f;
	
	public void Show(string text)
	{
		label.text = text;
		label.gameObject.SetActive(true);
		transform.localPosition = SoftGlobal.TextTipPos;
		// A newer toast replaces the shown one and restarts the timer.
		timer = showTime;
	}
	
	void Update()
	{
		if(timer <= 0f)
			return;
		timer -= Time.deltaTime;
		if(timer <= 0f)
		{
			transform.localPosition = SoftGlobal.ScreenOut;
			label.gameObject.SetActive(false);
		}
	}
}
