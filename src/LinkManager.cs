/*
 * Keeps a top navigation bar in step with the window and panel that SoftManager reports. Each
 * frame Update compares the current window type and panel index with the last ones seen, and on a
 * change ResetLink hides every bar element and then shows the title, the three main tab buttons
 * with their tip marker, or the editor button that suits the new state. The button handlers write
 * a window type and panel index back into SoftManager, and the next Update picks these up and
 * redraws the bar. Init must run before the first Update, because it fetches the manager and the
 * labels.
 */
using UnityEngine;

public class LinkManager : MonoBehaviour {
	
	public GameObject objTitle;
	public GameObject[] objButton;
	public GameObject objTip;
	private UILabel labelTitle; 
	/// <summary>
	/// Has three slots, and Init fills one per objButton entry, so objButton must not hold more
	/// than three objects.
	/// </summary>
	private UILabel[] labelButton;


	/// <summary>
	/// Set through ShowEditor, so that later redraws of info windows can turn the editor button
	/// back on after ResetLink hides it.
	/// </summary>
	private bool showEditor;
	public GameObject buttonEditor;
	public GameObject buttonBack;
	public UITexture tex_userIcon;

	
	public SoftManager manager;
	
	/// <summary>
	/// The last window and panel start at their default values, so the first Update redraws only if
	/// the manager reports something different from them.
	/// </summary>
	private WindowType curWin;
    private WindowType lastWin;
    private int curPanel;
    private int lastPanel;
	private Vector3 tipPos;

	public void Init(){
		manager = SoftManager.Singleton();
		labelTitle = objTitle.GetComponentInChildren<UILabel>();
		labelButton = new UILabel[3];
		for(int i=0;i<objButton.Length;i++){
			labelButton[i] = objButton[i].GetComponentInChildren<UILabel>();
		}	
	}
	
	
	void Update(){
		curWin = manager.curWindowType;
        curPanel = manager.curPanel.curPanelIndex;
        // A window change is checked first and redraws with the current panel, but it stores only
        // lastWin; a panel change inside the same window is caught by the else branch.
        if(curWin != lastWin)
{
	 lastWin = curWin;
     ResetLink(curWin,curPanel);
        }
        else if(lastPanel != curPanel)
{
	 lastPanel = curPanel;
     ResetLink(curWin,curPanel);
        }
	}
	
	
	
	/// <summary>
	/// The number TextPrase.GetHeadNum reads from the clicked button's name picks main tab 0, 1 or
	/// 2. Any other number leaves the manager unchanged.
	/// </summary>
	public void OnButtonLink(GameObject obj){
		if(TextPrase.GetHeadNum(obj.name) == 0){
			manager.curWindowType = WindowType.Main;					
			manager.panelMain.curPanelIndex = 0;				
		}
		else if(TextPrase.GetHeadNum(obj.name) == 1){	
			manager.curWindowType = WindowType.Main;					
			manager.panelMain.curPanelIndex = 1;	
		}
		else if(TextPrase.GetHeadNum(obj.name) == 2){	
			manager.curWindowType = WindowType.Main;					
			manager.panelMain.curPanelIndex = 2;	
		}
	}
	/// <summary>
	/// Moves each of the three info windows to its matching editor window; any other window type is
	/// left as it is.
	/// </summary>
	public void OnButtonEditor(){
		if(manager.curWindowType == WindowType.GoodsInfo){
			manager.curWindowType = WindowType.GoodsEditor;
		}
		else if(manager.curWindowType == WindowType.ComicInfo){
			manager.curWindowType = WindowType.ComicEditor;
		}
		else if(manager.curWindowType == WindowType.ClubInfo){
			manager.curWindowType = WindowType.ClubEditor;
		}
	}	

	public enum EPublishType{
		step1,step2,step3
	}
	public enum ELoginType{
		Login,Register
	}
	public enum EMessageType{
		Info,Center,Post
	}
	public enum EViewPanel{
		Image,List
	}
	



	/// <summary>
	/// Everything is hidden first, so each case only turns on what it needs. The back button shows
	/// in every window except Main, including Null, which otherwise leaves the bar empty.
	/// </summary>
	public void ResetLink(WindowType type,int index){
		objTitle.SetActive(false);
		objButton[0].SetActive(false);
		objButton[1].SetActive(false);
		objButton[2].SetActive(false);
		objTip.SetActive(false);
		buttonEditor.SetActive(false);
		if(type == WindowType.Main)
			buttonBack.SetActive(false);
		else 
			buttonBack.SetActive(true);
	
		switch(type){
		case WindowType.Main:
			ResetToMain(index);
			break;
		case WindowType.ComicInfo :
			ResetToComicInfo();
			break;
		case WindowType.Publish : 
			ResetToPublish(EPublishType.step1);
			break;
		case WindowType.PublishType :	
			ResetToPublish(EPublishType.step2);
			break;
		case WindowType.ComicPost : 
		case WindowType.ComicEditor :
			ResetToPublish(EPublishType.step3);
			break;
			
		case WindowType.UserLogin :	
			ResetToLogin(ELoginType.Login);
			break;
		case WindowType.UserRegister :	
			ResetToLogin(ELoginType.Register);
			break;
		case WindowType.ClubInfo :	
			ResetToClub();
			break;
		case WindowType.ClubPost :	
		case WindowType.ClubEditor :
			ResetToClubEditor();
			break;
		case WindowType.Writing :	
			ResetToWriting();
			break;
		case WindowType.MessageInfo :
			ResetToMessageInfo(EMessageType.Info);
			break;
		case WindowType.MessageCenter :
			ResetToMessageInfo(EMessageType.Center);
			break;
		case WindowType.MessagePost :
			ResetToMessageInfo(EMessageType.Post);
			break;
		case WindowType.ViewImage :
			ResetToViewImage(EViewPanel.Image);
			break;
		case WindowType.ViewList :
			ResetToViewImage(EViewPanel.List);	
			break;
		case WindowType.Selector :
			ResetToSelector();
			break;
		case WindowType.MarketBlack :
			ResetToMarketB();
			break;
		case WindowType.MarketWhite :
			ResetToMarketW();
			break;
		case WindowType.GoodsInfo :
			ResetToGoodsInfo();
			break;
		case WindowType.GoodsPost :
		case WindowType.GoodsEditor :
			ResetToGoodsEditor();
			break;
		case WindowType.UserInfoEdit :
			ResetToEditUser();
			break;
		case WindowType.Null:	
			break;
		}
	}
	
	
	private void ResetToMain(int index){		
		objButton[0].SetActive(true);
		objButton[1].SetActive(true);
		objButton[2].SetActive(true);
		objTip.SetActive(true);
		// Places the tip 36 units below the selected tab, so a button at y 100 puts the tip at y
		// 64. The index must be 0, 1 or 2.
		tipPos = objButton[index].transform.localPosition;
		tipPos.y -=36;
		objTip.transform.localPosition = tipPos;
	}
	
	private void ResetToComicInfo(){
		// Panel 1 shows the comic name and the editor button if showEditor is set. Panel 2 adds
		// the billboard suffix. Any other panel leaves the title hidden.
		if(manager.panelComicInfo.curPanelIndex == 1){
			buttonEditor.SetActive(showEditor);
			objTitle.SetActive(true);
			labelTitle.text = SoftGlobal.curComic.name;
		}
		else if(manager.panelComicInfo.curPanelIndex == 2){
			objTitle.SetActive(true);
			labelTitle.text = SoftGlobal.curComic.name + SoftString.Billboard;
		}
	}
	private void ResetToPublish(EPublishType type){
		objTitle.SetActive(true);
		if(type == EPublishType.step1){
			labelTitle.text = SoftString.OrderComicType[0];
		}
		else if(type == EPublishType.step2){
			// The postComicType value, cast to int, is used as the index into OrderComicType.
			labelTitle.text = SoftString.OrderComicType[(int)SoftGlobal.postComicType];
		}
		else {
			labelTitle.text = SoftString.DefaultComic.ComicEditor;
		}
	}
	private void ResetToLogin(ELoginType type){
		objTitle.SetActive(true);
		if(type == ELoginType.Login){
			labelTitle.text = SoftString.LinkStringLogin;
		}
		else if(type == ELoginType.Register){
			labelTitle.text = SoftString.LinkStringRegister;
		}
	}
	private void ResetToClub(){
		objTitle.SetActive(true);
		// Follows the same panel rules as ResetToComicInfo, except that the title is already
		// turned on, so other panel indices show the label's old text.
		if(manager.panelAssociationInfo.curPanelIndex == 1){
			buttonEditor.SetActive(showEditor);
			labelTitle.text = SoftGlobal.curClub.name;
		}
		else if(manager.panelAssociationInfo.curPanelIndex == 2){
			labelTitle.text = SoftGlobal.curClub.name + SoftString.Billboard;
		}
	}
	private void ResetToClubEditor(){
		objTitle.SetActive(true);
		labelTitle.text = SoftString.DefaultClub.ClubEditor;
	}
	
	private void ResetToWriting(){
		
	}
	private void ResetToMessageInfo(EMessageType type){
		objTitle.SetActive(true);
		// The Info type shows the title but sets no text, so the label keeps whatever text it
		// showed last.
		if(type == EMessageType.Info){
		}
		else if(type == EMessageType.Center){
			labelTitle.text = SoftString.DefaultMessage.View;
		}
		else if(type == EMessageType.Post){
			labelTitle.text = SoftString.DefaultMessage.Post;
		}
	}
	private void ResetToViewImage(EViewPanel type){
		objTitle.SetActive(true);
		if(type == EViewPanel.Image){
			labelTitle.text = SoftString.DefaultView.ImageInfo;
		}
		else if(type == EViewPanel.List){
			labelTitle.text = SoftString.DefaultView.ImageList;
		}
	}
	private void ResetToSelector(){
		Debuger.Log("Is there something...");
	}
	public void ResetToMarketB(){
		objTitle.SetActive(true);
		labelTitle.text = SoftString.DefaultMarket.HeadLine;
	}
	public void ResetToMarketW(){
		objTitle.SetActive(true);
		labelTitle.text = SoftString.DefaultMarket.HeadLine;
	}
	public void ResetToGoodsInfo(){
		buttonEditor.SetActive(showEditor);
		objTitle.SetActive(true);
		labelTitle.text = SoftString.DefaultGoods.HeadLine;
	}
	
	/// <summary>
	/// Applies the change at once and also stores it for later redraws.
	/// </summary>
	public void ShowEditor(bool showing){
		showEditor = showing;
		buttonEditor.SetActive(showing);
	}
	
	public void ResetToGoodsEditor(){
		objTitle.SetActive(true);
		labelTitle.text = SoftString.DefaultGoodsEditor.HeadLine;
	}
	public void ResetToEditUser(){
		objTitle.SetActive(true);
		labelTitle.text = SoftString.DefaultUserEdit.HeadLine;
	}
	public void OnUser(){
		manager.panelMain.curPanelIndex = 0;
		manager.curWindowType = WindowType.Main;
	}
	public void ResetloginState(){
		// An empty or null face leaves the icon texture as it is.
		if(string.IsNullOrEmpty(SoftGlobal.userInfo.face)){
			return;
		}		
		// A face path containing ".png" is loaded into the icon through a pooled loader; any other
		// value shows the guest face.
		if(SoftGlobal.userInfo.face.Contains(".png")){
			if(tex_userIcon != null){
				GameObject imgLoader = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
				imgLoader.GetComponent<ImageLoaderWT>().LoadGlobalImage(SoftGlobal.userInfo.face,tex_userIcon,EImageType.UserImage,null);
			}
		}
		else if(tex_userIcon != null){
			tex_userIcon.mainTexture = SoftDefault.GetGuestFace();
		}
	}
	
	/// <summary>
	/// Back closes an open tips window first. Only when no tips are showing does it return a panel,
	/// and it does nothing on Main.
	/// </summary>
	public void OnReturn(){
		if(manager.GetWindowTips().IsShowing()){
			manager.GetWindowTips().HideTips();
		}else{
			if(manager.curWindowType != WindowType.Main) {
				manager.ReturnPanel();
			}
		}
	}



	
}
