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
		
		float sizeX=1;
		// Scales to screen width, up to 3x; a 200 px wide image on a 720 wide screen gives 3.6,
		// capped to 3.
		sizeX=(float)SoftGlobal.SoftWidth/(float)tx;
		if(sizeX>3){
			sizeX=3;
		}
		
		tex.width=(int)(tx*sizeX);
		tex.height=(int)(ty*sizeX);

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
		
		float sizeXX=1;
		float sizeYY=1;
		sizeXX=(float)sizeX/(float)tx;
		// E.g. a 460x920 source with sizeX 920 and sizeY 600 scales by 2, so sizeYY is about 3.07
		// and the middle third of the UV height is shown.
		sizeYY=(float)ty*(sizeXX)/(float)sizeY;
		
		uvRect.height=1f/sizeYY;
		uvRect.width=1f;
		uvRect.y=(1f-uvRect.height)/2f;
		if(sizeYY<1){
			uvRect.height=1;
			uvRect.y=0;
			tex.uvRect=uvRect;
			tex.width=sizeX;
			tex.height=(int)(ty*sizeXX);
		}else{
			
			tex.uvRect=uvRect;
			tex.width=sizeX;
			tex.height=sizeY;
		}
	}
}
