/*
 * Drives one shared notice window, a toast, network-error toasts and pooled filter panels. The
 * window is hidden by moving it to SoftGlobal.ScreenOut, not by deactivating it. isShowing is 0
 * when nothing is shown, 1 for a notice and 2 for a filter. HideTips clears it and, when a filter
 * exists, slides the filter away and returns it to GamePoolManager once the tween ends. Start must
 * run before ShowTips because it caches the button labels.
 */
using UnityEngine;
using System;

public class WindowTips : MonoBehaviour {
	
	public GameObject window;
	public Toast toast;
	
	public UILabel label_title;
	public UILabel label_text;
	public UITable window_table;
	public UISprite window_sprite;
	public GameObject button_ok;
	public GameObject button_cancel;
	
	private UILabel label_Ok;
	private UILabel label_Cancel;
	
	public Action<object> actOk;
	public Action<object> actCancel;
	
	private Vector3 buttonLeft = new Vector3(-94,0,0);
	private Vector3 buttonRight = new Vector3(94,0,0);
	
	private int isShowing = 0;
	
	private EGameProps fliterType;
	private GameObject fliterObj;
	
	#region Start Update
	void Start () {
		window.transform.localPosition = SoftGlobal.ScreenOut;
		isShowing = 0;
		
		window.transform.localPosition = SoftGlobal.ScreenOut;
		toast.transform.localPosition = SoftGlobal.ScreenOut;
		
		label_Ok = button_ok.GetComponentInChildren<UILabel>();
		label_Cancel = button_cancel.GetComponentInChildren<UILabel>();
	}
	
	void Update () {
	}
	#endregion
	
	public void ShowTips(ENoticeType type, string text,Action<object> ok, Action<object> cancel = null)
	{
		if(type==ENoticeType.Null)
			return;
		
		// Both buttons are made visible at their fixed positions first, because an earlier Tips
		// notice hides them.
		button_ok.SetActive(true);
		button_ok.transform.localPosition = buttonLeft;
		button_cancel.SetActive(true);
		button_cancel.transform.localPosition = buttonRight;
		
		label_title.text = SoftString.NoticeInfo[(int)type];
		label_text.text = TextPrase.SignUrl(text);
		
		// Only Check and Version relabel the buttons; any other type keeps the labels from the
		// previous call.
		if(type==ENoticeType.Tips)
		{
			button_ok.SetActive(false);
			button_cancel.SetActive(false);
		}else if(type==ENoticeType.Check){ // 对错
			label_Ok.text = SoftString.DefaultTips.OK;
			label_Cancel.text = SoftString.DefaultTips.Cancel;
		}else if(type==ENoticeType.Version){ // 更新
			label_Ok.text = SoftString.DefaultTips.Update;
			label_Cancel.text = SoftString.DefaultTips.Go;
		}
		
		if(type==ENoticeType.Tips)
			window.transform.localPosition = Vector3.zero;
		else
			window.transform.localPosition = new Vector3(0,-150,0);
		actOk = ok;
		actCancel = cancel;
		
		isShowing = 1;
		window_table.Reposition();
		
		SoftGlobal.ResetBlock(window_sprite.transform,window_table.transform,60,3*(int)window_table.padding.y,0);
	}
	
	public void ShowToast(string text)
	{
		toast.Show(text);
	}
	
	public void ShowError(string text)
	{
		try{
			// Text that is not a whole number within int range is only logged, and no toast is
			// shown.
			int code = int.Parse(text);
			ShowError(code);
		}catch(Exception e){
			Debug.Log(e.Message);
		}finally{
			
		}
			
	}
	
	public void ShowError(int code)
	{
		// Codes past the end of the table use its last entry: with 10 entries, code 25 shows entry
		// 9.
		if(code>=SoftString.NetError.Length)
			ShowToast(SoftString.NetError[SoftString.NetError.Length - 1]);
		else
			ShowToast(SoftString.NetError[code]);
	}
	
	public void HideTips()
	{
		isShowing = 0;
		window.transform.localPosition = SoftGlobal.ScreenOut;
		
		if(fliterObj!=null)
		{
			FliterBase fb = fliterObj.GetComponent<FliterBase>();
			// Slides the filter to y -800 over 0.2 seconds, then calls the parameterless
			// ReduceFliter by name. fliterObj stays set until that call.
			TweenPosition.Begin(fb.tweenRoot,0.2f,new Vector3(0,-800,0));
			TweenPosition tp = fb.tweenRoot.GetComponent<TweenPosition>();
			tp.eventReceiver = gameObject;
			tp.callWhenFinished = "ReduceFliter";
		}
		
	}
	
	public bool IsShowing()
	{
		return isShowing!=0;
	}
	
	#region button action
	void OnText()
	{
		
	}
	
	public void OnOK()
	{
		// version information will jump to the upgrade page
		if(SoftGlobal.noticeInfo!=null && SoftGlobal.noticeInfo.url.Length>6 && label_Ok.text.Equals(SoftString.DefaultTips.Detail))
			Application.OpenURL(SoftGlobal.noticeInfo.url);
		
		if(actOk!=null)
		{
			actOk(null);
		}
		HideTips();
	}
	
	public void OnNull()
	{
		
	}
	
	public void OnCancel()
	{
		if(actCancel!=null)
		{
			actCancel(null);
		}
		HideTips();
	}
	#endregion
	
	#region FliterMethod
	/// <summary>
	/// An open tip or filter, or a filter still sliding out, is closed first; an old filter goes
	/// back to the pool at once, not after its tween.
	/// </summary>
	public void ShowFliter(EGameProps type, Action<object> act=null)
	{
		if(IsShowing()||fliterObj!=null)
		{
			HideTips();
			if(fliterObj!=null)
				DelFliter();
		}
		
		fliterType = type;
		// The pooled object is reparented here, its local transform is reset, and it is named
		// after its type.
		fliterObj = GamePoolManager.GetInstance().AddObject(fliterType,Vector3.one,Vector3.zero);
		fliterObj.transform.parent = transform;
		fliterObj.transform.localScale = Vector3.one;
		fliterObj.transform.localPosition = Vector3.zero;
		fliterObj.transform.localRotation = Quaternion.identity;
		fliterObj.name = string.Empty + fliterType;
		
		FliterBase fb = fliterObj.GetComponent<FliterBase>();
		fb.type = type;
		fb.Run(act);
		
		isShowing = 2;
	}
	
	private void DelFliter()
	{
		// Unlike the tween callback, this leaves fliterObj set and relies on ShowFliter to
		// overwrite it.
		fliterObj.SetActive(false);
		ReduceFliter(fliterType,fliterObj);
	}
	
	/// <summary>
	/// for tween ancho finish call back
	/// </summary>
	private void ReduceFliter()
	{
		isShowing = 0;
		GamePoolManager.GetInstance().ReduceObject(fliterType,fliterObj);
		fliterObj = null;
	}
	
	private void ReduceFliter(EGameProps type, GameObject obj)
	{
		isShowing = 0;
		GamePoolManager.GetInstance().ReduceObject(type,obj);
	}
	#endregion
	
}
