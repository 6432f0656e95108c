/*
 * Album panel that picks a photo, uploads it to the album of the current comic, club or goods
 * item, and deletes the viewed image after a confirmation. Both operations keep the app paused
 * until the network callback. The callback marks the comic or club info panel for an image reload,
 * shows short non-"1" replies as errors and then leaves the panel.
 */
using UnityEngine;

public class PanelViewList : PanelBase
{
	public GameObject receiver;
	public override void Init ()
	{
		base.Init ();
		
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		if (!IsEnable())
			return;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			manager.ReturnPanel();
		}
		base.Update ();
	}
	
	public override void PanelMoveIn (int index=0)
	{
		base.PanelMoveIn(curPanelIndex);
	}
	
	public void OnGetImage()
	{
		PhotoReceiver pr=manager.GetPhoto();
		pr.receiver=receiver;
		pr.PostPhoto();
		// The file path is read right after PostPhoto and kept for OnPostImage to upload.
		postPath=pr.filePath;
	}
	
	string postPath;
	
	public void OnPostImage()
	{
		manager.GetPause().SetPause(PauseType.DownLoad);
		// The owner stays 0 for album types other than comic, club and goods.
		int ownerID=0;
		if(SoftGlobal.curAlbumType==EInfoType.Comic){
			ownerID=SoftGlobal.curComic.ID;
		}else if(SoftGlobal.curAlbumType==EInfoType.Club){
			ownerID=SoftGlobal.curClub.ID;
		}else if(SoftGlobal.curAlbumType==EInfoType.GoodsEditor||SoftGlobal.curAlbumType==EInfoType.GoodsPost){
			ownerID=SoftGlobal.curGoods.ID;
		}
		manager.net.AlbumAddImage(PostImageOver,ownerID,postPath,SoftGlobal.curAlbumType);
	}

	void PostImageOver(string txt)
	{
		Debuger.Log("  Post Image Over   : "+txt);
		manager.GetPause().CancelPause(PauseType.DownLoad);
		if(SoftGlobal.curAlbumType==EInfoType.Comic){
			manager.panelComicInfo.info.updateImage=true;
		}else if(SoftGlobal.curAlbumType==EInfoType.Club){
			manager.panelAssociationInfo.info.updateImage=true;
		}
		// Replies of 10 or more characters are not checked. Shorter ones are errors unless they
		// parse to 1: "1" passes silently, while "0" and "abc" both leave val at 0 and are shown.
		if(txt.Length<10){
			int val=0;
			int.TryParse(txt,out val);
			if(val!=1){
				manager.GetWindowTips().ShowError(txt);
			}
		}
		manager.ReturnPanel();
	}

	public void OnDelImage()
	{
		// Deletion is offered only when the current file name contains ".png".
		if(!manager.panelViewImage.info.curFileName.Contains(".png")){
			return;
		}
		manager.GetWindowTips().ShowTips(ENoticeType.Check,SoftString.AskDel,DelOK,DelCancel);
	}

	void DelOK(object obj)
	{
		Debuger.Log("Del Image... "+manager.panelViewImage.info.curFileName);
		manager.GetPause().SetPause(PauseType.DownLoad);
		int ownerID=0;
		if(SoftGlobal.curAlbumType==EInfoType.Comic){
			ownerID=SoftGlobal.curComic.ID;
		}else if(SoftGlobal.curAlbumType==EInfoType.Club){
			ownerID=SoftGlobal.curClub.ID;
		}else if(SoftGlobal.curAlbumType==EInfoType.GoodsEditor||SoftGlobal.curAlbumType==EInfoType.GoodsPost){
			ownerID=SoftGlobal.curGoods.ID;
		}
		// The file name is read again from the image viewer when the confirmation arrives.
		string filename=manager.panelViewImage.info.curFileName;
		manager.net.AlbumDelImage(DelImageOver,ownerID,filename,SoftGlobal.curAlbumType);
	}

	void DelCancel(object obj)
	{

	}

	void DelImageOver(string txt)
	{
		Debuger.Log("  Del Image Over   : "+txt);
		manager.GetPause().CancelPause(PauseType.DownLoad);
		if(SoftGlobal.curAlbumType==EInfoType.Comic){
			manager.panelComicInfo.info.updateImage=true;
		}else if(SoftGlobal.curAlbumType==EInfoType.Club){
			manager.panelAssociationInfo.info.updateImage=true;
		}

		if(txt.Length<10){
			int val=0;
			int.TryParse(txt,out val);
			if(val!=1){
				manager.GetWindowTips().ShowError(txt);
			}
		}
		manager.ReturnPanel();
	}
}
