// The start's prefabs, built in code from the classes of src/: what GamePoolManager loads as "Prefab/<EGameProps name>"
// and what Resources.Load asks for (Prefab/SelectorItem, W_PrefabImage, W_PrefabTxt, the message rows).
using System;
using System.Linq;
using UnityEngine;

public static partial class Program
{
	/// <summary>
	/// Every prefab path is "Prefab/" plus the name given here, so P("PicLoaderWT", ...) registers
	/// "Prefab/PicLoaderWT" with Player.Prefab. The build action gets the prefab's root GameObject
	/// and adds all components and children to it.
	/// </summary>
	static void P(string name, Action<GameObject> build) { Player.Prefab("Prefab/" + name, build); }

	/// <summary>
	/// Main calls this before it registers or loads any scene, so every prefab path exists before
	/// scene code asks for one. Some builders are shared: the three brief-message names, the five
	/// block names, the four plain selectors and the role and summon pop-ups each get the same
	/// layout.
	/// </summary>
	static void Prefabs()
	{
		P("PicLoader", g => g.AddComponent<ImageLoaderInLogin>());
		// This is the loader UserInfoView.ResetInfo takes from GamePoolManager as
		// EGameProps.PicLoaderWT. ResetInfo then calls ImageLoaderWT.LoadImage on it.
		P("PicLoaderWT", g => g.AddComponent<ImageLoaderWT>());
		foreach (string n in new[] { "MessageBrief", "MessageBriefChat", "MessageBriefBillboard" }) P(n, MessageBriefRow);
		foreach (string n in new[] { "MessageBlock", "MessageSys", "MessageChat", "MessageChatSelf", "MessageChat2" }) P(n, MessageBlockRow);
		P("MarkGoods", GoodsRow);
		P("Market", Market);
		P("Goods", Goods);
		P("GoodsEditor", GoodsEditor);
		P("UserView", UserView);
		// The summon page is an InfoSummon whose info is a user list named List. Its five buttons
		// are each named after the InfoSummon handler they call.
		P("SummonList", g =>
		{
			InfoSummon p = InfoPage<InfoSummon>(g);
			p.info = UserList(g, "List");
			Buttons(g, p, "FindbyDistance", "FindbyLv", "SortLv", "SortNear", "SortLiveness");
		});
		// Authority gets only the three base page components (page, UIPanel, vertical scroll view)
		// and no children.
		P("Authority", g => InfoPage<InfoBasePanel>(g));
		P("UserEdit", UserEdit);
		// Pop-up buttons are named after their handlers, so a tap on "OnComicFliter2" calls
		// FliterComic.OnComicFliter2 and "OnCancel" calls OnCancel.
		P("FliterComic", g => Popup<FliterComic>(g, "OnComicFliter1", "OnComicFliter2", "OnComicFliter3", "OnCancel"));
		P("FliterClub", g => Popup<FliterClub>(g, "OnClubFliter1", "OnClubFliter2", "OnClubFliter3", "OnClubFliter4", "OnCancel"));
		P("FliterPostMessage", PostMessage);
		// UserInfoView.OnAdvise opens this pop-up through ShowFliter(EGameProps.FliterPostAdvise).
		// It uses the same layout as FliterPostMessage.
		P("FliterPostAdvise", PostMessage);
		P("FliterPostYue", g =>
		{
			FliterPostYue f = Popup<FliterPostYue>(g, "OnPostYue", "OnPostSlient", "OnCancel");
			f.label_career = Label(f.tweenRoot, "Career");
			// label_info is the label of an input named Words, so text typed into Words is what
			// label_info holds.
			f.label_info = Field(f.tweenRoot, "Words").label;
		});
		foreach (string n in new[] { "FliterProvince", "FliterCity", "FliterChina", "FliterGender" }) P(n, Selector);
		P("FliterRole", RoleGender);
		P("FliterSummon", RoleGender);
		// The gender rows in RoleGender are built by this same SelectorRow, so a ready-made row
		// and one loaded from this prefab have the same parts. The lambda drops the returned
		// SelectorItem.
		P("SelectorItem", g => SelectorRow(g));
		// Each writer keeps its content in a child of the root: a texture named Image here, and a
		// label named Text on the next line.
		P("W_PrefabImage", g => g.AddComponent<WriteImage>().image = Tex(g, "Image"));
		P("W_PrefabTxt", g => g.AddComponent<WriteTxt>().content = Label(g, "Text"));
	}

	// --- rows ---

	static void MessageBriefRow(GameObject g)
	{
		MessageBrief b = g.AddComponent<MessageBrief>();
		// A tap on the row calls OnMessageOpen. The face under Root gets its own Btn, wired to
		// OnUserInfoOpen instead.
		Wire(g, b, "OnMessageOpen");
		b.Sprite_bak = Sprite(g, "Bak");
		GameObject r = b.root = Go(g, "Root");
		b.Texture_Image = Wire(Tex(r, "Face").gameObject, b, "OnUserInfoOpen").GetComponent<UITexture>();
		// Labels returns the labels in the order of the names, so l[0] is Sender and l[7] is View.
		// The assignments below depend on that order.
		UILabel[] l = Labels(r, "Sender", "Receiver", "Title", "Content", "Address", "Hot", "Time", "View");
		b.Label_sender = l[0]; b.Label_receiver = l[1]; b.Label_title = l[2]; b.Label_content = l[3];
		b.Label_address = l[4]; b.Label_hot = l[5]; b.Label_time = l[6]; b.Label_view = l[7];
		b.obj_del = Button(r, "OnDel", b, "OnDel");
	}

	// Block / Root / TableBlock holds the head, the content box (Bak measured with its grand-parent), the replies and the
	// buttons; reply copies go under Talk (no "reply" in its name), cloned from the templates kept in an inactive holder.
	static void MessageBlockRow(GameObject g)
	{
		MessageBlock b = g.AddComponent<MessageBlock>();
		b.sprite_block = Sprite(g, "Block");
		b.root = Go(g, "Root");
		// The assignment in parentheses stores the UITable in b.table_block and passes its
		// GameObject on as the parent for the head, content box, replies and buttons.
		GameObject t = (b.table_block = Add<UITable>(b.root, "TableBlock")).gameObject;
		b.texImage = Wire(Tex(t, "Face").gameObject, b, "OnUserInfoOpen").GetComponent<UITexture>();
		UILabel[] l = Labels(t, "Name", "Tips", "Address");
		b.label_name = l[0]; b.label_tips = l[1]; b.label_address = l[2];
		GameObject box = Go(t, "ContentBox");
		// The path is ContentBox/Inner/Bak, so Bak's grand-parent is ContentBox, which also holds
		// the Content label.
		b.bak_content = Sprite(Go(box, "Inner"), "Bak");
		b.label_content = Label(box, "Content");
		b.replyRoot = Go(t, "Replies");
		b.replyBak = Sprite(b.replyRoot, "RepliesBak").transform;
		// Talk is both the reply table and, through replyTalk, the parent object for the reply
		// copies.
		b.table_reply = Add<UITable>(b.replyRoot, "Talk");
		b.replyTalk = b.table_reply.gameObject;
		b.button_root = Go(t, "Decision");
		// agree and refuse both call OnDecision. Where that handler takes a GameObject, Btn passes
		// the tapped one, so the handler receives either agree or refuse.
		b.button_agree = Button(b.button_root, "agree", b, "OnDecision");
		b.button_refuse = Button(b.button_root, "refuse", b, "OnDecision");
		b.button_reply = Button(t, "OnReply", b, "OnReply");
		b.button_del = Button(t, "OnDel", b, "OnDel");
		GameObject keep = Go(g, "Templates");
		// The holder is switched off before the templates go under it, so ReplyText and Line never
		// show themselves; only copies made from them do.
		keep.SetActive(false);
		ReplyContent rc = Add<ReplyContent>(keep, "ReplyText");
		// ReplyText is a button to OnReplyReply and also holds a delete button to OnDelReply, both
		// aimed at the same ReplyContent. Because Btn.target is a plain field, each clone's
		// buttons point at the clone's own ReplyContent.
		Wire(rc.gameObject, rc, "OnReplyReply");
		rc.label_content = Label(rc.gameObject, "Text");
		rc.delObj = Button(rc.gameObject, "OnDelReply", rc, "OnDelReply");
		b.reply_text = rc.gameObject;
		b.reply_line = Sprite(keep, "Line").gameObject;
	}

	static void GoodsRow(GameObject g)
	{
		GoodsBrief b = g.AddComponent<GoodsBrief>();
		// A tap anywhere on the row calls OnGoodsOpen. The four labels are assigned in the order
		// they are named.
		Wire(g, b, "OnGoodsOpen");
		b.root = Go(g, "Root");
		b.tex_image = Tex(b.root, "Image");
		UILabel[] l = Labels(b.root, "Title", "Address", "Price", "Check");
		b.label_title = l[0]; b.label_adress = l[1]; b.label_price = l[2]; b.label_check = l[3];
	}

	static SelectorItem SelectorRow(GameObject g)
	{
		SelectorItem s = g.AddComponent<SelectorItem>();
		// Only a BoxCollider is added, no Btn, so the row is a touch target for SelectorItem's own
		// methods rather than a wired button.
		g.AddComponent<BoxCollider>();
		s.sprite_text = Sprite(g, "Bak");
		s.label_text = Label(g, "Label");
		return s;
	}

	// --- InfoBasePanel pages of PanelFlexible: the root carries the page, its UIPanel and its vertical scroll view ---

	static T InfoPage<T>(GameObject g) where T : InfoBasePanel
	{
		// The page component goes on first, then the UIPanel and the scroll view. The typed page
		// is returned so callers can set its fields.
		T p = g.AddComponent<T>();
		g.AddComponent<UIPanel>();
		g.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		return p;
	}

	static void Market(GameObject g)
	{
		InfoMarket p = InfoPage<InfoMarket>(g);
		// Wire returns the GameObject, so GetComponent<UITexture> gets back the texture Tex made.
		// This pattern recurs for every tappable texture, sprite or label.
		p.tex_AD = Wire(Tex(g, "AD").gameObject, p, "OnAD").GetComponent<UITexture>();
		// Column1 and Column2 start empty for InfoMarket to fill.
		p.goodsRoot1 = Go(g, "Column1");
		p.goodsRoot2 = Go(g, "Column2");
	}

	// Gallery slots "NNN_ImageAlbum" (texture + ResizeImage + tap) under the centring strip; the page's own scroll view comes first.
	static void Goods(GameObject g)
	{
		InfoGoods p = InfoPage<InfoGoods>(g);
		GameObject t = (p.table_root = Add<UITable>(g, "Table")).gameObject;
		UILabel[] l = Labels(t, "Type", "Info", "Price", "Owner", "Time", "Check");
		p.label_type = l[0]; p.label_info = l[1]; p.label_price = l[2]; p.label_owner = l[3]; p.label_time = l[4]; p.label_check = l[5];
		p.tex_owner = Wire(Tex(t, "OwnerFace").gameObject, p, "OnUserInfoOpen").GetComponent<UITexture>();
		// Frame returns the sprite at SecDescribe/Holder/Frame. Sec climbs two parents back to
		// SecDescribe, so the Describe label becomes a sibling of Holder.
		p.sp_describe = Frame(t, "SecDescribe").GetComponent<UISprite>();
		p.label_describe = Label(Sec(p.sp_describe.transform), "Describe");
		p.sp_contact = Frame(t, "SecContact").GetComponent<UISprite>();
		// Row names are 0-based but label names 1-based: k = 0 gives "0_Row" holding "1_Contact",
		// and k = 5 gives "5_Row" holding "6_Contact". Each label is wired to
		// SaveContactToClipboard.
		p.label_contacts = Enumerable.Range(0, 6).Select(k => // one row a contact: the editor saves up to six
			Wire(Label(Go(Sec(p.sp_contact.transform), k + "_Row"), (k + 1) + "_Contact").gameObject, p, "SaveContactToClipboard").GetComponent<UILabel>()).ToArray();
		GameObject gallery = Go(g, "Gallery");
		gallery.AddComponent<UIPanel>();
		// The gallery has its own UIPanel and scroll view, separate from the page's, and
		// panelTexture keeps that inner scroll view.
		p.panelTexture = gallery.AddComponent<UIScrollView>();
		p.centerChild = Add<UICenterOnChild>(gallery, "Strip");
		p.centerShow = p.centerChild.gameObject;
		// Hidden is an empty sibling of the centring strip.
		p.centerHide = Go(gallery, "Hidden");
		p.ImageList = Enumerable.Range(0, 3).Select(i =>
		{
			// Slot names are zero-padded: i = 2 gives "002_ImageAlbum", so the names sort in index
			// order.
			UITexture x = Tex(p.centerShow, i.ToString("000") + "_ImageAlbum");
			x.gameObject.AddComponent<ResizeImage>();
			Wire(x.gameObject, p, "OnViewImage");
			return x;
		}).ToArray();
	}

	static void GoodsEditor(GameObject g)
	{
		InfoGoodsEditor p = InfoPage<InfoGoodsEditor>(g);
		GameObject t = (p.table_root = Add<UITable>(g, "Table")).gameObject;
		// Field returns the UIInput, and only its label is kept as the field the editor reads and
		// writes.
		p.label_title = Field(t, "Title").label;
		p.label_price = Field(t, "Price").label;
		p.PopupList_type = Add<UIPopupList>(t, "Type");
		p.tex_image = Wire(Tex(t, "Image").gameObject, p, "OnImage").GetComponent<UITexture>();
		p.sp_describe = Frame(t, "SecDescribe").GetComponent<UISprite>();
		p.label_describe = Field(Sec(p.sp_describe.transform), "Describe").label;
		// The contact fields that follow alternate title and value: index i becomes
		// ContactTitle(i/2) when i is even and ContactInfo(i/2) when it is odd. So i = 4 gives
		// ContactTitle2, i = 5 gives ContactInfo2, and indices 0 to 11 make six pairs.
		p.sp_contact = Frame(t, "SecContact").GetComponent<UISprite>();
		// Six title/value pairs: a new goods item fills the pairs from contact 1 of the seven default contacts on (InfoGoodsEditor.SetDataUI).
		p.label_contacts = Enumerable.Range(0, 12).Select(i => Field(Sec(p.sp_contact.transform), (i % 2 == 0 ? "ContactTitle" : "ContactInfo") + i / 2).label).ToArray();
		// The thumbnail's button parses its parent's name.
		p.ImageList = Enumerable.Range(0, 3).Select(i =>
		{
			// Slot 1 becomes "1_Thumb", holding a button "View1" and a texture "Tex". ImageList
			// keeps the textures, not the buttons.
			GameObject slot = Go(t, i + "_Thumb");
			Button(slot, "View" + i, p, "OnViewImage");
			return Tex(slot, "Tex");
		}).ToArray();
	}

	static void UserView(GameObject g)
	{
		InfoUserView p = InfoPage<InfoUserView>(g);
		// UserCard is a child named Card and carries the same face, name, career and sign fields
		// that UserInfoView has.
		UserCard c = p.userCard = Add<UserCard>(g, "Card");
		c.tex_face = Tex(c.gameObject, "Face");
		UILabel[] l = Labels(c.gameObject, "Name", "Career", "Sign");
		c.label_name = l[0]; c.label_career = l[1]; c.label_sign = l[2];
		// OnTalk and OnReport sit on the page root, beside the card.
		Buttons(g, p, "OnTalk", "OnReport");
	}

	static void UserEdit(GameObject g)
	{
		InfoUserEdit p = InfoPage<InfoUserEdit>(g);
		// Name and Sign are inputs. Gender and Career are plain labels, changed through the
		// OnEditGender and OnEditCareer sprites.
		p.m_texIcon = Wire(Tex(g, "Icon").gameObject, p, "OnEditIcon").GetComponent<UITexture>();
		p.m_labelName = Field(g, "Name").label;
		p.m_labelGender = Label(g, "Gender");
		p.m_labelCareer = Label(g, "Career");
		p.m_labelSign = Field(g, "Sign").label;
		// EditName is a bare sprite with no Btn, so tapping it calls nothing.
		p.m_sptEditName = Sprite(g, "EditName");
		p.m_sptEditGender = Wire(Sprite(g, "OnEditGender").gameObject, p, "OnEditGender").GetComponent<UISprite>();
		p.m_sptEditCareer = Wire(Sprite(g, "OnEditCareer").gameObject, p, "OnEditCareer").GetComponent<UISprite>();
	}

	// --- pop-ups: the FliterBase on the root, the content under tweenRoot ---

	static T Popup<T>(GameObject g, params string[] buttons) where T : FliterBase
	{
		T f = g.AddComponent<T>();
		// The Gray sprite sits on the root beside Tween. Everything a pop-up shows goes under
		// tweenRoot, so callers add their own content there.
		f.m_spriteGray = Sprite(g, "Gray");
		f.tweenRoot = Go(g, "Tween");
		Buttons(f.tweenRoot, f, buttons);
		return f;
	}

	static void PostMessage(GameObject g)
	{
		// No button names reach Popup here. OnPost and OnCancel are made with Button instead, so
		// their objects can be kept in obj_ok and obj_cancel.
		FliterPostMessage f = Popup<FliterPostMessage>(g);
		f.sprite_bak = Sprite(f.tweenRoot, "Bak");
		f.input_title = Field(f.tweenRoot, "Title");
		f.input_info = Field(f.tweenRoot, "Info");
		f.obj_ok = Button(f.tweenRoot, "OnPost", f, "OnPost");
		f.obj_cancel = Button(f.tweenRoot, "OnCancel", f, "OnCancel");
	}

	static void Selector(GameObject g)
	{
		FliterSelector f = Popup<FliterSelector>(g, "OnPageUp", "OnPageDown", "OnCancel");
		f.sprite_bak = Sprite(f.tweenRoot, "Bak");
		f.tableFliter = Add<UITable>(f.tweenRoot, "Table");
		// Items is nested inside Table, so the selector rows are laid out within tableFliter.
		f.tableSelector = Add<UITable>(f.tableFliter.gameObject, "Items");
	}

	// Genders are ready-made rows (their MicroData set here); role types and roles are filled from Prefab/SelectorItem.
	static void RoleGender(GameObject g)
	{
		FliterRoleGender f = Popup<FliterRoleGender>(g, "OnCancel");
		// Text "" gives the button an empty child Label, which GetComponentInChildren then finds
		// and keeps as labelOK.
		f.labelOK = Button(f.tweenRoot, "OnOK", f, "OnOK", "").GetComponentInChildren<UILabel>();
		f.sprite_bak = Sprite(f.tweenRoot, "Bak");
		f.tableFliter = Add<UITable>(f.tweenRoot, "Table");
		// Genders sits under GenderColumn inside Table. Interval, Types and Roles are added after
		// it as siblings of GenderColumn.
		f.tableSelector = Add<UITable>(Go(f.tableFliter.gameObject, "GenderColumn"), "Genders");
		for (int i = 0; i < SoftString.Gender.Length; i++)
		{
			// Row i is named "<i>_SelectorItem". For i = 0 its MicroData gets index 0, and both
			// data and the label text are set to SoftString.Gender[0].
			SelectorItem s = SelectorRow(Go(f.tableSelector.gameObject, i + "_SelectorItem"));
			s.md = new MicroData { index = i, data = SoftString.Gender[i] };
			s.label_text.text = SoftString.Gender[i];
		}
		f.objInterval = Go(f.tableFliter.gameObject, "Interval");
		f.tableSelector1 = Add<UITable>(f.tableFliter.gameObject, "Types");
		f.tableSelector2 = Add<UITable>(f.tableFliter.gameObject, "Roles");
	}
}
