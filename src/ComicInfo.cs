/*
 * Shows the detail page for the comic whose ID is in SoftGlobal.curComicID, and handles that
 * page's buttons. UpdateComicInfo starts a download, and UpdateOver then fills the labels from
 * SoftGlobal.curComic through ResetComicInfo. It also raises three flags that Update consumes a
 * few frames later to load the poster and album, member list and post bar. Whenever content
 * changes size, ResetFrame stacks the page's frames vertically again. Button handlers join or
 * leave the comic, open chat, copy contacts to the clipboard or open URLs; most network calls set
 * a download pause and cancel it in their callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ComicInfo : MonoBehaviour {
	public UILabel label_foucs;
	public UILabel label_date_s;
	public UILabel label_date_e;
	public UILabel label_address;
	public UILabel label_host;
	public UILabel label_tag;
	public UILabel label_content;
	public UILabel label_recruit;
	
	public UILabel[] label_contact;
	public UISprite[] sprit_contact_url;
	
	/// <summary>
	/// Parsed contacts of the current comic. Index i fills labels 2i (title) and 2i+1 (info), and
	/// entry 0 also feeds the tickets label.
	/// </summary>
	private ContactData[] contact;
	
	public UITexture pic_post;
	public UISprite pic_post_bak;
	public UITexture[] ImageList;
	private SoftManager manager;
	
	public List<AlbumData> albumList = new List<AlbumData>();
	
	public ComicData data;
	public UserInfoExList usersList;
	public MessageBillboard postbar;
	
	/// <summary>
	/// Starts at -99; ResetNull sets it to 0 and UpdateComicInfo to the loaded comic's ID, which
	/// LoadImage passes to the album request.
	/// </summary>
	public int curID = -99;
	
	/// <summary>
	/// Must run before Update does any work, because Update returns early while manager is null.
	/// </summary>
	public void Init() {
		manager = SoftManager.Singleton();
		usersList.Init();
		postbar.Init();
	}
	
	/// <summary>
	/// Deferred work flags, set after a load or join succeeds and consumed by Update.
	/// </summary>
	public bool updateImage = false;
	public bool updateMember = false;
	public bool updatePostBar = false;
	/// <summary>
	/// Runs the deferred work only every 30th frame, and only while panel index 1 is the current
	/// panel. Flags raised while another panel is shown wait until this one returns. Each flag is
	/// cleared before its request starts, so one request is made per raise.
	/// </summary>
	private void Update() {
		if (Time.frameCount % 30 == 0) {
			if (manager == null) {
				return;
			}
			if (manager.curPanel.curPanelIndex != 1) {
				return;
			}
			
			if (updateImage) {
				updateImage = false;
				LoadImage();
			}
			
			if (updateMember) {
				updateMember = false;
				SoftGlobal.userListType = EInfoType.ComicMember;
				usersList.UpdateEasy(AutoUpdateOver);
			}
			
			if (updatePostBar) {
				updatePostBar = false;
				postbar.UpdateEasy(AutoUpdateOver);
			}
		}
	}
	
	/// <summary>
	/// The member and post-bar lists change height when they finish loading, so the page layout is
	/// rebuilt; the result code is ignored.
	/// </summary>
	private void AutoUpdateOver(int code) {
		ResetFrame();
	}
	
	/// <summary>
	/// Puts the page in a placeholder state while a comic loads. It hides every contact row, sizes
	/// the poster to its backing sprite with the full UV rect, and clears the album and child
	/// lists.
	/// </summary>
	public void ResetNull() {
		curID = 0;
		
		label_foucs.text = "0";
		label_date_s.text = SoftString.DefaultComic.TimeNull;
		label_date_e.text = SoftString.DefaultComic.TimeNull;
		label_address.text = "Loading...";
		label_host.text = "Loading...";
		label_tag.text = string.Empty;
		label_content.text = "Loading...";
		label_recruit.text = "Loading...";
		label_tickets.text = "Loading...";
		for (int i = 0; i < label_contact.Length; i += 2) {
			label_contact[i].transform.parent.gameObject.SetActive(false);
		}
		
		pic_post.uvRect = new Rect(0f, 0f, 1f, 1f);
		pic_post.mainTexture = SoftDefault.GetComicPoster();
		
		pic_post.width = pic_post_bak.width;
		pic_post.height = pic_post_bak.height;
		for (int i = 0; i < ImageList.Length; i++) {
			ImageList[i].mainTexture = SoftDefault.GetThumb();
		}
		
		albumList.Clear();
		usersList.ResetNull();
		postbar.ResetNull();
		ResetFrame();
	}
	
	/// <summary>
	/// Setting -1 first marks the page as not yet holding a loaded comic; UpdateComicInfo then
	/// overwrites it with the current ID.
	/// </summary>
	public void UpdateData() {
		curID = -1;
		UpdateComicInfo();
	}
	
	public void UpdateComicInfo() {
		curID = SoftGlobal.curComicID;
		manager.GetPause().SetPause(PauseType.DownLoad);
		LoadingManager.LoadComicInfo(UpdateOver, SoftGlobal.curComicID);
	}
	
	/// <summary>
	/// The result code is not checked; the page is filled from whatever SoftGlobal.curComic holds
	/// when the callback arrives.
	/// </summary>
	private void UpdateOver(int code) {
		manager.GetPause().CancelPause(PauseType.DownLoad);
		SoftGlobal.SetComicData(SoftGlobal.curComic);
		ResetComicInfo();
		updateImage = true;
		updateMember = true;
		updatePostBar = true;
	}
	
	public Transform frameMain;
	public Transform frameBillboard;
	public Transform frameTag;
	public Transform frameBrief;
	public Transform frameRecruit;
	public UITable tableContact;
	public Transform frameContact;
	public Transform frameMember;
	public Transform framePostbar;
	public Transform frameBottom;
	public UILabel label_tickets;
	public void ResetComicInfo() {
		data = SoftGlobal.curComic;
		
		// Appending string.Empty turns the numeric attention count into text.
		label_foucs.text = data.attention + string.Empty;
		label_date_s.text = SoftGlobal.IsDateTime( data.startDate ) ? data.startDate : SoftString.DefaultComic.TimeNull;
		label_date_e.text = SoftGlobal.IsDateTime( data.endDate ) ? data.endDate : SoftString.DefaultComic.TimeNull;
		label_address.text = data.province + data.city + "-" + data.location;
		label_host.text = data.hosterName;
		// A null tag gives an empty array and an empty label. Tags split on single spaces are
		// joined with eight spaces, so "a b" becomes "a" and "b" separated by a wide gap.
		string[] tags = new string[0];
		if (data.tag != null) {
			tags = data.tag.Split(new char[]{' '});
		}
		StringBuilder tag = new StringBuilder();
		for (int i = 0; i < tags.Length; i++) {
			tag.Append(tags[i]);
			if (i != (tags.Length - 1)) {
				tag.Append("        ");
			}
		}
		label_tag.text = tag.ToString();
		// Text equal to the default placeholder counts as no content and shows SoftString.Nothing
		// instead.
		if (data.intro.Equals(SoftString.DefaultComic.Introduction)) {
			label_content.text = SoftString.Nothing;
		} else {
			label_content.text = data.intro;
		}
		if (data.recruit.Equals(SoftString.DefaultComic.Recruit)) {
			label_recruit.text = SoftString.Nothing;
		} else {
			label_recruit.text = data.recruit;
		}
		
		
		// Spaces are stripped from the whole contact string before parsing. Contacts beyond the
		// number of label pairs are not shown.
		contact = TextPrase.PraseContact(data.contact.Replace(" ", string.Empty));
		for (int i = 0; i < contact.Length; i++) {
			if ( label_contact.Length > (i*2) ) {
				label_contact[i*2].text = contact[i].title;
				label_contact[i*2+1].text = contact[i].info;
			}
		}
		// processedText is the text the label actually displays after fitting. When it differs
		// from the full info and is over 10 characters, the last two shown characters become
		// "...". For example, a 30-character value cut to 20 shown characters displays 18
		// characters plus "...".
		int index = 0;
		for (int i = 0; i < contact.Length; i++){
			index = i*2+1;
			if ( index >= label_contact.Length ) {
				break;
			}
			if ( !label_contact[index].processedText.Equals(contact[i].info) ) {
				if ( label_contact[index].processedText.Length > 10 ) {
					label_contact[index].text = label_contact[index].processedText.Substring(0, label_contact[index].processedText.Length-2) + "..."; 
				}
			}
		}
		// Shows one row per parsed contact. Each row is the parent of a title label at an even
		// index.
		for (int i = 0; i < label_contact.Length; i += 2) {
			if (i < contact.Length * 2) {
				label_contact[i].transform.parent.gameObject.SetActive(true);
			} else {
				label_contact[i].transform.parent.gameObject.SetActive(false);
			}
		}
		// The first contact's row stays hidden whatever the count, because its title is shown in
		// the tickets label by ResetTickets.
		label_contact[0].transform.parent.gameObject.SetActive(false);
		ResetTickets();
		// The link icon for contact i appears only when its info passes SoftGlobal.IsUrl.
		for (int i = 0; i < sprit_contact_url.Length; i++) {
			sprit_contact_url[i].gameObject.SetActive(false);
			if (i < contact.Length) {
				if (SoftGlobal.IsUrl(contact[i].info)) {
					sprit_contact_url[i].gameObject.SetActive(true);
				}
			}
		}
		
		// The editor link is shown only when the logged-in user is this comic's master.
		if (SoftGlobal.IsComicMaster(SoftGlobal.userInfo.name, data.name)) {
			manager.GetLink().ShowEditor(true);
		} else {
			manager.GetLink().ShowEditor(false);
		}
		
		ResetFrame();
		
		// Runs last so the chat room request uses the data set above.
		LoadConversationID();
	}
	
	private void LoadImage() {
		// Only a poster path containing ".png" is loaded, using a pooled loader object. The album
		// request runs in either case.
		if (data.poster.Contains(".png") && pic_post != null) {
			GameObject go = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
			go.GetComponent<ImageLoaderWT>().LoadImage(data.poster, pic_post, EImageType.ComicImage, null);
		}
		manager.net.AlbumGetImage(LoadAlbumOver, curID, EInfoType.Comic);
	}
	
	/// <summary>
	/// Stacks frames top to bottom by moving each frame's grandparent to a running negative Y, with
	/// a 30-unit gap after each. Member and post-bar frames use their list height, offset by the
	/// list's own local Y. Other frames are resized first and then use their sprite height. For
	/// example, heights 200 and 100 give positions 0, -230 and -360.
	/// </summary>
	private void ResetFrame() {
		float positionY = 0f;
		List<Transform> frames = new List<Transform>();
		frames.Add(frameMain);
		frames.Add(frameBillboard);
		frames.Add(frameBrief);
		frames.Add(frameRecruit);
		frames.Add(frameContact);
		frames.Add(frameMember);
		frames.Add(framePostbar);
		frames.Add(frameBottom);
		for (int i = 0; i < frames.Count; i++ ) {
			frames[i].parent.parent.localPosition = new Vector3(0f, positionY, 0f);
			// Places the brief content 20 units below the bottom of the tag label, so a taller tag
			// block pushes the text down.
			if (frames[i] == frameBrief) {
				// 标签
				Vector3 p = label_tag.transform.parent.localPosition;
				p.y -= (label_tag.height + 20f);
				label_content.transform.parent.localPosition = p;
			}
			if (frames[i] == frameContact) {
				// Reposition lays out the visible contact rows before the frame height is
				// measured.
				tableContact.Reposition();
			}
			if (frames[i] == frameMember) {
				positionY -= usersList.GetListHeight();
				positionY += usersList.transform.localPosition.y;
			} else if (frames[i] == framePostbar) {
				positionY -= postbar.GetListHeight();
				positionY += postbar.transform.localPosition.y;
			} else {
				SoftGlobal.ResetFrame(frames[i], frames[i].parent.parent, 30, 100);
				positionY -= frames[i].GetComponent<UISprite>().height;
			}
			positionY -= 30f;
		}
	}
	
	/// <summary>
	/// Falls back to SignNull when there is no contact or the first title is blank or only spaces.
	/// </summary>
	public void ResetTickets() {
		if (contact.Length == 0) {
			label_tickets.text = SoftString.DefaultComic.SignNull;
		} else if ( string.IsNullOrEmpty(contact[0].title.Replace(" ", string.Empty)) ) {
			label_tickets.text = SoftString.DefaultComic.SignNull;
		} else {
			label_tickets.text = contact[0].title;
		}
	}
	
	/// <summary>
	/// Holds the URL between the confirmation dialog and OnOK.
	/// </summary>
	private string saveUrl = string.Empty;
	public void OnTickets() {
		saveUrl = string.Empty;
		if ( label_tickets.text.Equals(SoftString.DefaultComic.SignNull) ) {
			return;
		} else {
			if (contact[0].info.ToLower().Contains("http://") || contact[0].info.ToLower().Contains("https://")) {
				saveUrl = contact[0].info;
				manager.GetWindowTips().ShowTips(ENoticeType.Check, SoftString.AskURL + "\n\n" + saveUrl, OnOK, OnCancel);
			} else {
				TextPrase.Clipboard(contact[0].info);
				string tips = string.Format(SoftString.FormatClipboard, contact[0].info);
				manager.GetWindowTips().ShowToast(tips);
			}
		}
	}
	
	public void SaveContactToClipboard(GameObject go) {
		string info = string.Empty;
		// The contact index is the first character of the clicked object's name, so only digits
		// 0-9 work; a name like "2_mail" selects contact 2.
		int index = int.Parse( go.name.Substring(0, 1) );
		info = contact[index].info;
		TextPrase.Clipboard(info);
		string tips = string.Format(SoftString.FormatClipboard, info);
		manager.GetWindowTips().ShowToast(tips);
	}
	
	public void OpenUrl(GameObject go) {
		int index = int.Parse(go.name.Substring(0, 1));
		saveUrl = contact[index].info;
		manager.GetWindowTips().ShowTips(ENoticeType.Check, SoftString.AskURL + "\n\n" + saveUrl, OnOK, OnCancel);
	}
	
	private void OnOK(object obj){
		SDKSoftTool.OpenWWW(saveUrl);
	}
	
	private void OnCancel(object obj) {
		
	}
	
	public void SaveAddressToClipboard(GameObject go) {
		string info = go.GetComponent<UILabel>().text;
		TextPrase.Clipboard(info);
		string tips = string.Format(SoftString.FormatClipboard, info);
		manager.GetWindowTips().ShowToast(tips);
	}
	
	public void OnViewImage(GameObject go) {
		// An index past the album is clamped to the last image. With an empty album the clamp
		// gives -1 and the method returns.
		int index = int.Parse( go.name.Substring(0, 1) );
		if (index >= albumList.Count) {
			index = albumList.Count - 1;
		}
		if (index < 0) {
			return;
		}
		manager.panelViewImage.info.ResetData(EInfoType.Comic, index, albumList);
		manager.curWindowType = WindowType.ViewImage;
	}
	
	public void OnViewList() {
		
	}
	
	public void OnOpenPoster(){
		string path = data.poster;
		// Only ".png" posters open. The stored path is relative to SoftPath.SaveDataPath.
		if (!path.Contains(".png")) {
			return;
		}
		manager.GetPhoto().ViewPhoto(SoftPath.SaveDataPath + path);
	}
	
	private void LoadAlbumOver(string txt) {
		Debuger.Log("  Load  Image  Billboard  Over   : " + txt);
		albumList.Clear();
		// A reply under 10 characters counts as an empty album. It becomes one entry with an empty
		// path, so SetImage shows the default thumb and slot 0 still opens in the viewer.
		if (txt.Length < 10) {
			AlbumData defaultData = new AlbumData();
			defaultData.ImagePath = string.Empty;
			albumList.Add(defaultData);
			Debuger.Log("Receive data length to short. Set default Null.");
		} else {
			NetComicImage[] list = ConfigLoader<NetComicImage>.LoadArray(txt);
			for (int i = 0; i < list.Length; i++) {
				albumList.Add(NetConvert.ToAlbumData( list[i] ));
			}
		}
		SetImage();
	}
	
	/// <summary>
	/// Each thumbnail slot loads its album image when one exists with a ".png" path; otherwise it
	/// shows the default thumb.
	/// </summary>
	private void SetImage() {
		for (int i = 0; i < ImageList.Length; i++) {
			if (albumList.Count > i) {
				if (albumList[i].ImagePath.Contains(".png") && ImageList[i] != null) {
					GameObject go = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
					go.GetComponent<ImageLoaderWT>().LoadImage(albumList[i].ImagePath, ImageList[i], EImageType.ComicAlbumThumb, null);
				} else {
					ImageList[i].mainTexture = SoftDefault.GetThumb();
				}
			} else {
				ImageList[i].mainTexture = SoftDefault.GetThumb();
			}
		}
	}
	
	/// <summary>
	/// Marks the list for reload in the shared updataList, then switches to panel 0 (members);
	/// OnGetBillboard does the same for panel 2.
	/// </summary>
	public void OnGetMember() {
		SoftGlobal.updataList[EInfoType.ComicMember] = true;
		manager.curPanel.curPanelIndex = 0;
	}
	
	public void OnGetBillboard() {
		SoftGlobal.updataList[EInfoType.ComicBillboard] = true;
		manager.curPanel.curPanelIndex = 2;
	}
	
	/// <summary>
	/// Records which choice PostYueOver sent (1 with a value, 0 without) so FocusOver can choose
	/// where to go next.
	/// </summary>
	private int selectYue = 0;
	
	public void OnComicFocus() {
		manager.GetWindowTips().ShowFliter(EGameProps.FliterPostYue, PostYueOver);
	}
	private void PostYueOver(object obj) {
		string value = obj as string;
		// The filter returns null when no value was chosen, which sends action 2 with an empty
		// value; a chosen string sends action 1 with that value.
		if (value == null) {
			LoadingManager.UpdateUserHobby(FocusOver, EInfoType.ComicMember, 2, string.Empty);
		} else {
			LoadingManager.UpdateUserHobby(FocusOver, EInfoType.ComicMember, 1, value);
		}
		selectYue = (value == null) ? 0 : 1;
		manager.GetPause().SetPause(PauseType.DownLoad);
	}
	
	private void FocusOver(int code) {
		manager.GetPause().CancelPause(PauseType.DownLoad);
		// Code 1 is success. The comic ID is then added to the user's joined list, and panel
		// navigation happens only if this page is still showing.
		if (code == 1) {
			updateMember = true;
			SoftGlobal.updataList[EInfoType.ComicMember] = true;
			SoftGlobal.comicUserID.Add(SoftGlobal.curComic.ID);
			if (manager.curPanel.curPanelIndex == 1) {
				if (selectYue == 1) {
					manager.curPanel.curPanelIndex = 0;
				} else {
					manager.GetWindowPlam().SetWindowPlam(SoftString.plamButton.plamComicUser1);
				}
			}
		} else {
			// Any other code indexes SoftString.NetError for the toast text.
			manager.GetWindowTips().ShowToast(SoftString.NetError[code]);
		}
		// Joining or leaving chat runs only when the request succeeded and the comic has a
		// positive ID.
		if (code == 1 && data.ID > 0) {
			TaoBaoOpenIM.Singleton().JoinConversation(data.conversationID);
		}
	}
	
	public void OnComicFocusCancel() {
		manager.GetWindowTips().ShowTips(ENoticeType.Check, SoftString.AskUnlike, DoUnLike);
	}
	
	private void DoUnLike(object obj) {
		manager.GetPause().SetPause(PauseType.DownLoad);
		// Action 3 leaves the comic, with no value.
		LoadingManager.UpdateUserHobby(ComicFocusCancelOver, EInfoType.ComicMember, 3, null);
	}
	
	private void ComicFocusCancelOver(int code) {
		manager.GetPause().CancelPause(PauseType.DownLoad);
		if (code == 1) {
			updateMember = true;
			SoftGlobal.updataList[EInfoType.ComicMember] = true;
			// On success the comic is removed from the user's joined list and the chat room is
			// exited, mirroring FocusOver.
			SoftGlobal.comicUserID.Remove(SoftGlobal.curComic.ID);
			manager.GetWindowPlam().SetWindowPlam(SoftString.plamButton.plamComicUser);
		} else {
			manager.GetWindowTips().ShowToast(SoftString.NetError[code]);
		}
		if (code == 1 && data.ID > 0) {
			TaoBaoOpenIM.Singleton().ExitConversation(data.conversationID);
		}
	}
	
	public void OnMeeting() {
		// Only members can open the meeting. Mobile players use the IM conversation if one is
		// known, and other platforms use the in-app message window.
		if (!SoftGlobal.IsComicMember(SoftGlobal.curComicID)) {
			manager.GetWindowTips().ShowToast(SoftString.LocalTips[2]);
			return;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ) {
			if ( data.conversationID > 0 ) {
				TaoBaoOpenIM.Singleton().OpenConversation(data.conversationID);
			} else {
				manager.GetWindowTips().ShowToast(SoftString.DefaultComic.ConversationNull);
			}
		} else {
			DoMeeting();
		}
	}
	
	
	public void DoMeeting() {
		// Reuses the existing chat message for this comic name. Otherwise it starts a new one with
		// ID 0, sent by the current user with an empty receiver.
		MessageData message = MessageTool.FindMeetingMessage(EMessageType.ChatComic, data.name);
		if (message == null) {
			SoftGlobal.curMessage = new MessageData();
			SoftGlobal.curMessage.ID = 0;
			SoftGlobal.curMessage.type = EMessageType.ChatComic;
			SoftGlobal.curMessage.infoFrom = data.name;
			SoftGlobal.curMessage.sender = SoftGlobal.userInfo.name;
			SoftGlobal.curMessage.receiver = string.Empty;
		} else {
			SoftGlobal.curMessage = message;
		}
		manager.curWindowType = WindowType.MessageInfo;
	}
	
	public void OnPostBillboard() {
		MessageTool.SetPostMessage(EMessageType.NoticeComic, string.Empty, SoftGlobal.curComic.name);
		manager.GetWindowTips().ShowFliter(EGameProps.FliterPostMessage, PostBillboardOver);
	}
	/// <summary>
	/// Refreshes this page's post bar on its next update, and refreshes the message center's
	/// billboard.
	/// </summary>
	private void PostBillboardOver(object obj) {
		updatePostBar = true;
		manager.panelComicInfo.msgCenter.ResetBillboard();
	}
	
	/// <summary>
	/// Remembers which comic the latest chat room request was made for.
	/// </summary>
	long lastConversationComicID;
	/// <summary>
	/// The comic ID is captured for the callback, so a reply for an earlier comic can be recognised
	/// and dropped once the user has moved on.
	/// </summary>
	private void LoadConversationID() {
		lastConversationComicID = data.ID;
		long comicID = data.ID;
		LoadingManager.LoadChatRoom(delegate(string id) { LoadConversationOver(id, comicID); }, data.ID, 1, 1);
	}
	
	private void LoadConversationOver(string conversationID, long comicID) {
		if (comicID != lastConversationComicID) {
			return;
		}
		// Only a numeric reply above zero replaces the stored conversation ID; any other reply
		// leaves the existing value.
		long parsedID = 0;
		if ( long.TryParse(conversationID, out parsedID) ) {
			if (parsedID > 0) {
				data.conversationID = parsedID;
			}
		}
	}
}
