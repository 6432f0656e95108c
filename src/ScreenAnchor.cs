/*
 * Moves an object vertically by its anchor type relative to SoftGlobal.SoftHeight, on Start and on
 * every enable. It then resizes any child PanelBackground and moves that child by the negated
 * anchor offset.
 */
using UnityEngine;

public class ScreenAnchor : MonoBehaviour
{
	
	public enum EAnchorType
	{
	    Null,
	    Top,
	    Header,
	    Center,
	    Bottom,
	    Count
	}
	
	public EAnchorType anchorType;
	
	// use for auto resize center
	private int titleHeight = 185;

	private static ScreenAdapter adapter;

	void Start()
	{
		AutoAnchor();
	}
	
	void OnEnable()
	{
		AutoAnchor();
	}
	
	public void AutoAnchor()
	{
		if(adapter==null)
		{
			adapter = ScreenAdapter.Singleton();
		}
		
		// Note: below is screen size dependent
		if(anchorType==EAnchorType.Top)
		{
			float top = SoftGlobal.SoftHeight*0.5f;
			transform.localPosition = new Vector3(0,top,0);
			
		}else if(anchorType==EAnchorType.Header){
			float top = SoftGlobal.SoftHeight*0.5f;
			transform.localPosition = new Vector3(0,top-titleHeight,0);
		}else if(anchorType==EAnchorType.Center){
			transform.localPosition = new Vector3(0,-titleHeight*0.5f,0);
		}else if(anchorType==EAnchorType.Bottom){
			float bottom = SoftGlobal.SoftHeight*0.5f;
			transform.localPosition = new Vector3(0,-bottom,0);
			
		}
		
		PanelBackground panelBg = GetComponentInChildren<PanelBackground>();
		if(panelBg!=null)
		{
			panelBg.DoResize();
			// Set after DoResize, which zeroes this position, so the negated offset is what
			// remains.
			panelBg.transform.localPosition = -transform.localPosition;
		}
		
	}

}
