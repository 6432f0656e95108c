using UnityEngine;

public class ResizeImage : MonoBehaviour {

	UITexture tex;
	void Start () {
		tex=GetComponentInChildren<UITexture>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnImageFull()
	{
		tex.MakePixelPerfect();
		int tx=tex.width;
		int ty=tex.height;
		
		float scale=1;
		// Scales to screen width, up to 3x; a 200 px wide image on a 720 wide screen gives 3.6,
		// capped to 3.
		scale=(float)SoftGlobal.SoftWidth/tx;
		if(scale>3){
			scale=3;
		}
		
		tex.width=(int)(tx*scale);
		tex.height=(int)(ty*scale);

	}
	/// <summary>
	/// Fits width sizeX and crops the height to sizeY by centring the UV rect; images shorter than
	/// sizeY keep their scaled height.
	/// </summary>
	public void OnImageSize(int sizeY,int sizeX=920)
	{

		Rect uvRect=new Rect(0f,0f,1f,1f);
		tex.uvRect=uvRect;
		tex.MakePixelPerfect();
		int tx=tex.width;
		int ty=tex.height;
		
		float scale=1;
		float heightRatio=1;
		scale=(float)sizeX/tx;
		// E.g. a 460x920 source with sizeX 920 and sizeY 600 scales by 2, so heightRatio is about 3.07
		// and the middle third of the UV height is shown.
		heightRatio=ty*scale/sizeY;
		
		uvRect.height=1f/heightRatio;
		uvRect.width=1f;
		uvRect.y=(1f-uvRect.height)/2f;
		if(heightRatio<1){
			uvRect.height=1;
			uvRect.y=0;
			tex.uvRect=uvRect;
			tex.width=sizeX;
			tex.height=(int)(ty*scale);
		}else{
			
			tex.uvRect=uvRect;
			tex.width=sizeX;
			tex.height=sizeY;
		}
	}
}
