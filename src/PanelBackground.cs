/*
 * Shrinks a panel's child sprites to blank 2 by 2 squares and, when there are exactly two, pins
 * their parents to the top and bottom screen edges.
 */
using UnityEngine;

public class PanelBackground : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	
	public void DoResize()
	{
		transform.localPosition = Vector3.zero;
		
		UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
		
		// make the sprite width|height equal two, for drag maxbounds
		for(int i=0;i<sprites.Length;i++)
		{
			sprites[i].width = 2;
			sprites[i].height = 2;
			sprites[i].spriteName = "color_blank";
		}
		
		if(sprites.Length==2)
		{
			// Example: SoftHeight 1136 gives offset (1136-2)*0.5 = 567, so the parents sit at y
			// 567 and -567.
			float offset = (SoftGlobal.SoftHeight-sprites[0].height)*0.5f;
			sprites[0].transform.parent.localPosition = new Vector3(0,offset,0);
			sprites[1].transform.parent.localPosition = new Vector3(0,-offset,0);
		}else{
			Debuger.LogError("This panel resize fail. "+transform.parent.parent.parent.name);
		}
		
		
	}
}
