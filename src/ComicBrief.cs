/*
 * Fills one comic event card from a ComicData and loads its cover picture. Init writes the labels
 * and resets the picture state. While the main window is shown, Update polls every timeTick
 * seconds and starts a load through LoadImage. LoadImageOver records the result, so a loaded cover
 * is not fetched again and a failed load is retried on a later tick.
 */
using UnityEngine;

public class ComicBrief : MonoBehaviour {
	public UILabel label_state;				//订单类型
	public UILabel label_foucs;				//关注数
	public UILabel label_title;				//标题
	public UILabel label_address;			//地址
	public UILabel label_date_s;			//时间
	public UILabel label_distance;			//距离
	public UILabel[]  label_tips;
	public UISprite pic_state;				//状态颜色
	public UITexture pic_icon;
	
	public ComicData data;
	public GameObject root;
	
	float timeCounter;
	ImageLoaderWT imageLoader;
	float timeTick=0.01f;
	string imageUrl=string.Empty;
	
	public void Init (ComicData data) {
		timeCounter = timeTick;
		this.data = data;
		label_state.text = SoftString.OrderComicType [data.type];
		pic_state.color = SoftGlobal.StateColor [data.status];
		label_foucs.text = string.Format (SoftString.FormatFoucs,data.attention);
		label_title.text = data.name;
		string address = string.Empty;
		if (string.IsNullOrEmpty (data.city.Replace (" ", string.Empty))) {
			address = data.location;
		} else {
			address = data.city + "-" + data.location;
		}
		label_address.text = address;
		//控制地址长度
		if (!label_address.processedText.Equals (address)) {
			label_address.text = label_address.processedText.Substring(0,label_address.processedText.Length-1)+"...";
		}
		if (SoftGlobal.IsDateTime (data.startDate)) {
			label_date_s.text = data.startDate;
			if(SoftGlobal.IsDateTime(data.endDate)){
				System.DateTime start=System.Convert.ToDateTime(data.startDate);
				System.DateTime end=System.Convert.ToDateTime(data.endDate);
				// The day count is inclusive: an end date two days after the start gives ts.Days 2
				// and shows 3.
				System.TimeSpan ts=end.Subtract(start);
				label_date_s.text=string.Format(SoftString.DefaultComic.TimeLoop,data.startDate,ts.Days+1);
			}
		} else {
			label_date_s.text=SoftString.DefaultComic.TimeNull;
		}
		// Distances at or above MaxDistance show as unknown, and those above 99 show as ">99km".
		// Otherwise one decimal is shown, so 3.46 becomes "3.5km".
		if (data.distance < SoftGlobal.MaxDistance) {
			if (data.distance > 99) {
				label_distance.text=">99km";
			}else{
				label_distance.text=data.distance.ToString("f1")+"km";
			}
		} else {
			label_distance.text=" ?km";
		}

		for (int i=0; i<label_tips.Length; i++) {
			label_tips[i].text=string.Empty;
		}
		label_tips [0].text = SoftString.DefaultComic.state [data.status];
		label_tips [1].text = data.attention.ToString ();
		//每次都加载图片会闪烁,加载前显示白色图片先，加载
		pic_icon.mainTexture=SoftDefault.GetWhite();
		imageUrl=string.Empty;
	}

	void Update () {
		if (SoftManager.Singleton ().curWindowType != WindowType.Main) {
			return;
		}
		if (timeCounter < timeTick) {
			timeCounter+=Time.deltaTime;
		} else {
			timeCounter=0.0f;
			// An inactive root releases any loader still attached instead of loading.
			if(root.activeSelf){
				LoadImage();
			}else if (imageLoader != null){
				imageLoader.RestNull();
			}
		}
	}

	public void LoadImage(){
		if (data == null) {
			return;
		}
		if (pic_icon != null) {
			// No load starts if this cover is already shown or a load is still pending. The
			// "loading" marker blocks repeat loads from each tick until LoadImageOver clears or
			// replaces it.
			if(data.cover.Equals(imageUrl)||imageUrl.Equals("loading")){
				return;
			}
			imageUrl="loading";
			if(imageLoader!=null&&imageLoader.gameObject.activeSelf){
				imageLoader.RestNull();
			}
			GameObject go=GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
			imageLoader=go.GetComponent<ImageLoaderWT>();
			imageLoader.LoadImage(data.cover,pic_icon,EImageType.ComicImage,LoadImageOver);
		}
	}
	
	void LoadImageOver(int code){
		// Code 1 keeps the cover URL as loaded. Any other code clears imageUrl, so the next tick
		// tries again.
		if (code == 1) {
			imageUrl=data.cover;
		}else{
			imageUrl=string.Empty;
		}
		imageLoader = null;
	}

	//动漫活动打开详情
	public void OnInfoOpen () {
		SoftManager.Singleton().panelComicInfo.curPanelIndex = 1;
		SoftManager.Singleton ().curWindowType = WindowType.ComicInfo;
		SoftGlobal.curComicID = data.ID;
		SoftGlobal.curComic = data;
	}
}
