// The start's scenes, built in code from the classes of src/: "Login" (SoftLogin), "Main" (SoftManager, its services and
// 17 panels) and "NullScene". Object names the code parses ("<i>_..."), array lengths it indexes and the names the phone
// answers to (GeoCodeReceiver, PhotoReceiver, TaoBaoOpenIM, DateReceiver, ShareSDK) are the ones src/ reads and calls.
using System;
using System.Linq;
using UnityEngine;

public static partial class Program
{
	// --- building helpers ---

	static GameObject Go(GameObject parent, string name)
	{
		// A null parent makes a scene root. Setting transform.parent keeps the world scale, so
		// under a root scaled by 2/SoftHeight the child's local scale would become SoftHeight/2.
		// The reset brings it back to one.
		GameObject g = new GameObject(name);
		if (parent != null) { g.transform.parent = parent.transform; g.transform.localScale = Vector3.one; } // as NGUITools.AddChild does
		return g;
	}

	/// <summary>
	/// Each component gets its own child object named name. Sprite, Tex and Label below are
	/// shorthands for this.
	/// </summary>
	static T Add<T>(GameObject parent, string name) where T : Component { return Go(parent, name).AddComponent<T>(); }
	static UISprite Sprite(GameObject p, string name) { return Add<UISprite>(p, name); }
	static UITexture Tex(GameObject p, string name) { return Add<UITexture>(p, name); }

	static UILabel Label(GameObject p, string name, string text = "")
	{
		UILabel l = Add<UILabel>(p, name);
		// The default text is "", so a label starts empty until code fills it.
		l.text = text;
		return l;
	}

	/// <summary>
	/// The labels come back in the order of names, which the callers' index-based assignments
	/// depend on.
	/// </summary>
	static UILabel[] Labels(GameObject p, params string[] names) { return names.Select(n => Label(p, n)).ToArray(); }

	// An NGUI input: the UIInput on name, its label below it.
	static UIInput Field(GameObject p, string name)
	{
		// Field(t, "Title") builds Title with a UIInput and, below it, Label with a UILabel. The
		// input's label is that child.
		UIInput i = Add<UIInput>(p, name);
		i.label = Label(i.gameObject, "Label");
		return i;
	}

	// Wires g as a button (collider + Btn) whose tap calls target.method.
	static GameObject Wire(GameObject g, MonoBehaviour target, string method)
	{
		// An existing Btn is reused, so wiring an object twice retargets it instead of stacking
		// handlers. A collider is added only when none exists; NGUI finds touch targets by their
		// colliders.
		Btn b = g.GetComponent<Btn>() ?? g.AddComponent<Btn>();
		b.target = target;
		b.method = method;
		if (g.GetComponent<Collider>() == null) g.AddComponent<BoxCollider>();
		return g;
	}

	static GameObject Button(GameObject p, string name, MonoBehaviour target, string method, string text = null)
	{
		GameObject g = Wire(Go(p, name), target, method);
		// Null text means no child label. "" adds an empty Label that code can fill later.
		if (text != null) Label(g, "Label", text);
		return g;
	}

	// One button per handler, named after it.
	static void Buttons(GameObject p, MonoBehaviour target, params string[] methods) { foreach (string m in methods) Button(p, m, target, m); }

	// A layout section: sec / Holder / Frame [UISprite]; the code measures frame.parent.parent.
	static Transform Frame(GameObject p, string sec) { return Sprite(Go(Go(p, sec), "Holder"), "Frame").transform; }
	/// <summary>
	/// This climbs Frame, then Holder, to the section. It works only on a transform made by Frame.
	/// </summary>
	static GameObject Sec(Transform frame) { return frame.parent.parent.gameObject; }

	// A scene is built under an inactive root and switched on at the end, so every Awake sees its fields set (as a loaded scene does);
	// the root scales the layout as NGUI's UIRoot does, to 2 world units per screen height.
	static GameObject Scene(string name)
	{
		GameObject r = new GameObject(name);
		// The scale makes a layout SoftHeight units tall come out 2 world units tall.
		r.transform.localScale = Vector3.one * (2f / SoftGlobal.SoftHeight);
		// The root is switched off before anything is added under it, so no Awake runs until the
		// builder calls SetActive(true).
		r.SetActive(false);
		return r;
	}

	static GameObject Page(GameObject parent, string name, bool scroll = true)
	{
		GameObject g = Go(parent, name);
		// With scroll false the page is a bare GameObject, which is how "!" pages get no UIPanel
		// or scroll view.
		if (scroll) { g.AddComponent<UIPanel>(); g.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical; }
		return g;
	}

	// PanelX [T]; with grid: DragH [UIPanel, UIScrollView] / Grid [UICenterOnChild] / "<i>_<page>" [UIPanel, UIScrollView] (a "!" page has no scroll view).
	static T Panel<T>(GameObject root, string name, bool grid, params string[] pages) where T : PanelBase
	{
		T p = Add<T>(root, name);
		// childPanel is sized to the page count even without a grid, so a panel built with no
		// pages gets an empty array.
		p.childPanel = new GameObject[pages.Length];
		if (!grid) return p;
		GameObject h = Go(p.gameObject, "DragH");
		h.AddComponent<UIPanel>();
		p.DragHorizontal = h.AddComponent<UIScrollView>();
		p.centerHorizontal = Add<UICenterOnChild>(h, "Grid");
		// For PanelComicInfo's "Member", "!Info", "Board" this makes 0_Member, 1_Info without a
		// scroll view, and 2_Board. TrimStart drops the "!" from the name only.
		for (int i = 0; i < pages.Length; i++) p.childPanel[i] = Page(p.centerHorizontal.gameObject, i + "_" + pages[i].TrimStart('!'), !pages[i].StartsWith("!"));
		return p;
	}

	// --- Login ---

	static void Login()
	{
		GameObject root = Scene("UIRoot");
		SoftLogin s = Add<SoftLogin>(root, "Login");
		// NetWorkInterface shares the object with SoftLogin.
		s.m_net = s.gameObject.AddComponent<NetWorkInterface>();
		s.m_screenAdapter = Add<ScreenAdapter>(root, "ScreenAdapter");
		// ShareSDK, TaoBaoOpenIM and GeoCodeReceiver are separate children, found by the names the
		// phone calls them by.
		s.m_share = Add<ShareSDKApi>(root, "ShareSDK");
		Add<TaoBaoOpenIM>(root, "TaoBaoOpenIM");
		Add<GeoCodeReceiver>(root, "GeoCodeReceiver");
		s.label_version = Label(root, "Version");
		s.back_default = Tex(root, "BackDefault").gameObject;
		s.back_net = Go(root, "BackNet");
		// BackNet holds four textures named "0" to "3"; back_images keeps them in that order.
		s.back_images = Enumerable.Range(0, 4).Select(i => Tex(s.back_net, i.ToString())).ToArray();
		// The root is switched on only after every field is set, so SoftLogin's Awake sees them
		// filled.
		root.SetActive(true);
	}

	static void NullSceneBuild()
	{
		GameObject root = Scene("NullScene");
		// NullScene is the smallest scene: the NullScene component on the root and a DateReceiver
		// child.
		root.AddComponent<NullScene>();
		Add<DateReceiver>(root, "DateReceiver");
		root.SetActive(true);
	}

	// --- Main ---

	static void MainScene()
	{
		GameObject root = Scene("UIRoot");
		// The SoftManager object is the one Program.Watch and Rank reach through
		// SoftManager.Singleton. A null there marks a scene without it.
		SoftManager m = Add<SoftManager>(root, "SoftManager");
		m.net = m.gameObject.AddComponent<NetWorkInterface>();
		m.m_shareSDK = Add<ShareSDKApi>(root, "ShareSDK");
		m.m_screenAdapter = Add<ScreenAdapter>(root, "ScreenAdapter");
		Add<TaoBaoOpenIM>(root, "TaoBaoOpenIM");
		Add<GeoCodeReceiver>(root, "GeoCodeReceiver");
		m.m_photoReceiver = Add<PhotoReceiver>(root, "PhotoReceiver");
		m.m_dateReceiver = Add<DateReceiver>(root, "DateReceiver");
		m.BlackGround = Sprite(root, "BlackGround").gameObject;
		m.scrollAdaptor = Add<DragScrollAdaptor>(root, "ScrollAdaptor");
		// Program.Touch sends OnPress and OnDrag to this object, and the UIWidget gives it a
		// widget of its own.
		m.scrollAdaptor.gameObject.AddComponent<UIWidget>();
		m.m_pause = Add<SoftPause>(root, "SoftPause");
		m.m_pause.download = Add<DownLoad>(m.m_pause.gameObject, "DownLoad");

		WindowTips wt = m.m_windowTips = Add<WindowTips>(root, "WindowTips");
		// Program.Watch and Show treat the tip as shown unless window sits at
		// SoftGlobal.ScreenOut. They read label_title and label_text for it.
		wt.window = Go(wt.gameObject, "Window");
		wt.window_sprite = Sprite(wt.window, "Sprite");
		wt.window_table = Add<UITable>(wt.window, "Table");
		wt.label_title = Label(wt.window_table.gameObject, "Title");
		wt.label_text = Label(wt.window_table.gameObject, "Text");
		wt.button_ok = Button(wt.window, "ButtonOK", wt, "OnOK", "");
		wt.button_cancel = Button(wt.window, "ButtonCancel", wt, "OnCancel", "");
		wt.toast = Add<Toast>(wt.gameObject, "Toast");
		wt.toast.label = Label(wt.toast.gameObject, "Label");
		// The toast label starts inactive. Program.Show prints a toast only while the label is
		// active in the hierarchy and not empty.
		wt.toast.label.gameObject.SetActive(false);

		LinkManager lm = m.m_linkTitle = Add<LinkManager>(root, "LinkManager");
		lm.objTitle = Go(lm.gameObject, "Title");
		Label(lm.objTitle, "Label");
		// The three tabs, 0_Tab to 2_Tab, all call OnButtonLink and carry empty labels.
		lm.objButton = Enumerable.Range(0, 3).Select(i => Button(lm.gameObject, i + "_Tab", lm, "OnButtonLink", "")).ToArray();
		lm.objTip = Go(lm.gameObject, "Tip");
		lm.buttonEditor = Button(lm.gameObject, "Editor", lm, "OnButtonEditor");
		lm.buttonBack = Button(lm.gameObject, "Back", lm, "OnReturn");
		lm.tex_userIcon = Wire(Tex(lm.gameObject, "UserIcon").gameObject, lm, "OnUser").GetComponent<UITexture>();

		WindowPlam wp = m.m_windowPlam = Add<WindowPlam>(root, "WindowPlam");
		wp.plamRoot = Go(wp.gameObject, "PlamRoot");
		wp.plamRoot.AddComponent<Animation>();
		// Each paw part gets an Animation, a PlamSwitch and a child button calling OnPawButton:
		// "Claw2" becomes Claw2 with a child Claw2Button.
		Func<string, GameObject> paw = n =>
		{
			GameObject g = Go(wp.plamRoot, n);
			g.AddComponent<Animation>();
			g.AddComponent<PlamSwitch>();
			Button(g, n + "Button", wp, "OnPawButton", "");
			return g;
		};
		wp.plam = paw("Plam");
		wp.claw1 = paw("Claw1");
		wp.claw2 = paw("Claw2");
		wp.claw3 = paw("Claw3");

		PanelMain pm = m.panelMain = Panel<PanelMain>(root, "PanelMain", true, "User", "Comic", "Club");
		m.curPanel = pm; // the current panel from the start, as the saved scene holds it
		// UserInfoView lives on a child named UserInfo of page 0_User. ComicList and
		// AssociationList go directly on pages 1 and 2.
		UserInfoView uv = pm.m_userInfo = Add<UserInfoView>(pm.childPanel[0], "UserInfo");
		uv.tex_face = Tex(uv.gameObject, "Face");
		uv.label_name = Label(uv.gameObject, "Name");
		uv.label_career = Label(uv.gameObject, "Career");
		uv.label_sign = Label(uv.gameObject, "Sign");
		// Four buttons are named after UserInfoView's handlers. OnUserEdit and OnMessageCenter
		// check for a guest before opening their windows.
		Buttons(uv.gameObject, uv, "OnUserLogin", "OnUserEdit", "OnMessageCenter", "OnAdvise");
		ComicList cl = pm.m_comicList = pm.childPanel[1].AddComponent<ComicList>();
		cl.textureAD = Wire(Tex(cl.gameObject, "AD").gameObject, cl, "OnAD").GetComponent<UITexture>();
		// Top has four rows, 00 to 03, and All has eight, 00 to 07.
		cl.tableList = new[] { ComicTable(cl.gameObject, "Top", 4), ComicTable(cl.gameObject, "All", 8) };
		Buttons(cl.gameObject, cl, "ChangeNear", "ChangeHot", "ChangeNew");
		AssociationList al = pm.m_associationList = pm.childPanel[2].AddComponent<AssociationList>();
		al.textureAD = Wire(Tex(al.gameObject, "AD").gameObject, al, "OnAD").GetComponent<UITexture>();
		al.tableList = new[] { ClubTable(al.gameObject, "Top", 4), ClubTable(al.gameObject, "All", 8) };
		Buttons(al.gameObject, al, "ChangeNear", "ChangeHot", "ChangeNew");

		// The info page's scroll view is a child at the page's origin: the code scrolls it back there (PanelComicInfo.Update).
		PanelComicInfo pci = m.panelComicInfo = Panel<PanelComicInfo>(root, "PanelComicInfo", true, "Member", "!Info", "Board");
		pci.members = Members(pci.childPanel[0], EInfoType.ComicMember);
		// Page 1_Info has no scroll view of its own. The info sections go into a scroll page named
		// Scroll under it.
		pci.info = ComicInfoPage(Page(pci.childPanel[1], "Scroll"));
		pci.msgCenter = Board(pci.childPanel[2], EInfoType.ComicBillboard);

		PanelAssociationInfo pai = m.panelAssociationInfo = Panel<PanelAssociationInfo>(root, "PanelAssociationInfo", true, "Member", "!Info", "Board");
		pai.members = Members(pai.childPanel[0], EInfoType.ClubMember);
		// The club info panel uses the same three-page layout as the comic one, with club member
		// and billboard types.
		pai.info = ClubInfoPage(Page(pai.childPanel[1], "Scroll"));
		pai.msgCenter = Board(pai.childPanel[2], EInfoType.ClubBillboard);

		// Button names carry the number the handlers parse: publish types 0_..7_ (OrderComicType 1..8), states 0_..4_.
		m.panelPublish = Panel<PanelPublish>(root, "PanelPublish", false);
		// The label index is shifted by one: i = 0 makes "0_Type" showing OrderComicType[1], and i
		// = 7 makes "7_Type" showing OrderComicType[8].
		for (int i = 0; i < 8; i++) Button(m.panelPublish.gameObject, i + "_Type", m.panelPublish, "OnPublishMain", SoftString.OrderComicType[i + 1]);
		m.panelPublishType = Panel<PanelPublishType>(root, "PanelPublishType", false);
		// States 0_State to 4_State show DefaultComic.state[0] to state[4], with no shift.
		for (int i = 0; i < 5; i++) Button(m.panelPublishType.gameObject, i + "_State", m.panelPublishType, "OnPublishType", SoftString.DefaultComic.state[i]);

		m.panelComicPost = Panel<PanelComicPost>(root, "PanelComicPost", false);
		m.panelComicPost.info = ComicPostForm(m.panelComicPost.gameObject);
		m.panelAssociationPost = Panel<PanelAssociationPost>(root, "PanelAssociationPost", false);
		m.panelAssociationPost.info = ClubPostForm(m.panelAssociationPost.gameObject);

		m.panelUserLogin = Panel<PanelUserLogin>(root, "PanelUserLogin", false);
		UserLogin ul = m.panelUserLogin.userLogin = Add<UserLogin>(m.panelUserLogin.gameObject, "Login");
		// ID and PW are inputs. The four buttons are named after UserLogin's handlers, including
		// the two third-party sign-ins.
		ul.input_ID = Field(ul.gameObject, "ID");
		ul.input_PW = Field(ul.gameObject, "PW");
		Buttons(ul.gameObject, ul, "OnLogin", "OnRegister", "OnTencentAuth", "OnSinaAuth");
		m.panelUserRegister = Panel<PanelUserRegister>(root, "PanelUserRegister", false);
		UserRegister ur = m.panelUserRegister.userRegister = Add<UserRegister>(m.panelUserRegister.gameObject, "Register");
		ur.input_ID = Field(ur.gameObject, "ID");
		ur.input_CODE = Field(ur.gameObject, "Code");
		ur.input_PW = Field(ur.gameObject, "PW");
		ur.Label_CodeCounter = Label(ur.gameObject, "Counter");
		// The code button is a sprite wired to OnGetCode, kept in Sprite_code. The countdown label
		// Counter sits beside it.
		ur.Sprite_code = Wire(Sprite(ur.gameObject, "OnGetCode").gameObject, ur, "OnGetCode").GetComponent<UISprite>();
		Buttons(ur.gameObject, ur, "OnSubmit");

		m.panelMessageInfo = Panel<PanelMessageInfo>(root, "PanelMessageInfo", false);
		m.panelMessageInfo.info = MessageView(m.panelMessageInfo.gameObject);

		m.panelMessageCenter = Panel<PanelMessageCenter>(root, "PanelMessageCenter", true, "List");
		GameObject list = m.panelMessageCenter.childPanel[0];
		MessageCenter mc = list.AddComponent<MessageCenter>();
		// The same MessageBillboard on page 0_List is stored both as MessageCenter.message and as
		// the panel's info.
		mc.message = m.panelMessageCenter.info = Board(list, EInfoType.MessageCenter);
		mc.paw_left = Sprite(list, "PawLeft");
		mc.paw_right = Sprite(list, "PawRight");
		// OnFilterChat and OnFilterNotice sit on the list page beside the two paw sprites.
		Buttons(list, mc, "OnFilterChat", "OnFilterNotice");

		// The pages are 0_Page, 1_Article and 2_Bar, with the bar page having no scroll view.
		m.panelWriting = Panel<PanelWriting>(root, "PanelWriting", true, "Page", "Article", "!Bar");
		WritingInfo wi = m.panelWriting.info = m.panelWriting.childPanel[1].AddComponent<WritingInfo>();
		wi.tableRoot = Add<UITable>(wi.gameObject, "Table");
		wi.error = Go(wi.gameObject, "Error");
		m.panelWriting.postbar = PostBar(m.panelWriting.childPanel[2]);

		PanelViewImage pv = m.panelViewImage = Panel<PanelViewImage>(root, "PanelViewImage", false);
		ViewImageInfo vi = pv.info = Add<ViewImageInfo>(pv.gameObject, "Viewer");
		GameObject scroll = Go(vi.gameObject, "Scroll");
		vi.panel_scroll = scroll.AddComponent<UIPanel>();
		// This panel has no grid of its own. DragHorizontal and centerHorizontal are set here by
		// hand to Scroll and Strip, which Program.ToPage reads through the strip's parent's
		// UIPanel.
		pv.DragHorizontal = scroll.AddComponent<UIScrollView>();
		vi.centerChild = pv.centerHorizontal = Add<UICenterOnChild>(scroll, "Strip");
		vi.Texture_root = vi.centerChild.gameObject;
		vi.Texture_Image = Enumerable.Range(0, 3).Select(i =>
		{
			// Slot i = 1 becomes "001_image", carrying the Btn, a ResizeImage and a child Tex.
			// Texture_Image keeps the slot objects rather than the textures.
			GameObject slot = Wire(Go(vi.Texture_root, i.ToString("000") + "_image"), vi, "OnOpenImage");
			slot.AddComponent<ResizeImage>();
			Tex(slot, "Tex");
			return slot;
		}).ToArray();
		// Spare starts as an empty object beside Scroll.
		vi.Texture_bak_root = Go(vi.gameObject, "Spare");

		// With a grid and no pages, each custom panel gets an empty DragH/Grid and an empty
		// childPanel array.
		m.CustomPanel1 = Panel<PanelFlexible>(root, "CustomPanel1", true);
		m.CustomPanel2 = Panel<PanelFlexible>(root, "CustomPanel2", true);
		m.panelViewList = Panel<PanelViewList>(root, "PanelViewList", false);
		m.panelViewList.receiver = Add<ViewListReceiver>(m.panelViewList.gameObject, "Receiver").gameObject;
		// The receiver's target points back at the list panel, and the panel keeps the receiver's
		// GameObject.
		m.panelViewList.receiver.GetComponent<ViewListReceiver>().target = m.panelViewList;
		m.panelWritingEditor = Panel<PanelWritingEditor>(root, "PanelWritingEditor", false);
		// WritingEditor goes on the panel's own object rather than on a child.
		m.panelWritingEditor.info = m.panelWritingEditor.gameObject.AddComponent<WritingEditor>();
		// The scene root is switched on only after the whole tree is built, so each Awake sees its
		// fields set.
		root.SetActive(true);
	}

	// Rows "00", "01"... (UIWrapContent sorts them by name, in wrapList order); each row's content sits under its child Root.
	static ComicTable ComicTable(GameObject p, string name, int rows)
	{
		ComicTable t = Add<ComicTable>(p, name);
		t.lableTitle = Label(t.gameObject, "Title");
		t.wrapRoot = Add<UIWrapContent>(t.gameObject, "Wrap");
		t.wrapList = Enumerable.Range(0, rows).Select(i =>
		{
			ComicBrief b = Add<ComicBrief>(t.wrapRoot.gameObject, i.ToString("00"));
			// Each row is wired to OnInfoOpen on its own ComicBrief, and the row's content sits
			// under its Root child.
			Wire(b.gameObject, b, "OnInfoOpen");
			b.root = Go(b.gameObject, "Root");
			UILabel[] l = Labels(b.root, "State", "Focus", "Title", "Address", "Date", "Distance", "Tip0", "Tip1");
			b.label_state = l[0]; b.label_foucs = l[1]; b.label_title = l[2]; b.label_address = l[3]; b.label_date_s = l[4]; b.label_distance = l[5];
			// Tip0 and Tip1 become the two-entry label_tips array, in that order.
			b.label_tips = new[] { l[6], l[7] };
			b.pic_state = Sprite(b.root, "StateColor");
			b.pic_icon = Tex(b.root, "Icon");
			return b;
		}).ToArray();
		return t;
	}

	static AssociationTable ClubTable(GameObject p, string name, int rows)
	{
		AssociationTable t = Add<AssociationTable>(p, name);
		t.lableTitle = Label(t.gameObject, "Title");
		t.wrapRoot = Add<UIWrapContent>(t.gameObject, "Wrap");
		t.wrapList = Enumerable.Range(0, rows).Select(i =>
		{
			AssociationBrief b = Add<AssociationBrief>(t.wrapRoot.gameObject, i.ToString("00"));
			// Club rows follow the comic row pattern, with three tips instead of two.
			Wire(b.gameObject, b, "OnInfoOpen");
			b.root = Go(b.gameObject, "Root");
			UILabel[] l = Labels(b.root, "Type", "Title", "Info", "Tip0", "Tip1", "Tip2");
			b.label_type = l[0]; b.label_title = l[1]; b.label_info = l[2];
			b.label_tips = new[] { l[3], l[4], l[5] };
			b.tex_state = Sprite(b.root, "State");
			b.pic_image = Tex(b.root, "Image");
			return b;
		}).ToArray();
		return t;
	}

	// A user list: rows are clones of its inactive template Item (one label each).
	static UserInfoExList UserList(GameObject p, string name)
	{
		UserInfoExList u = Add<UserInfoExList>(p, name);
		// Each user list has an Item template holding one Label named Label.
		u.item = Go(u.gameObject, "Item");
		Label(u.item, "Label");
		return u;
	}

	static UserMember Members(GameObject page, EInfoType type)
	{
		// UserMember goes on the page itself. memberType tells the comic member list from the club
		// one.
		UserMember um = page.AddComponent<UserMember>();
		um.memberType = type;
		um.info = UserList(page, "List");
		return um;
	}

	static MessageBillboard Board(GameObject g, EInfoType type)
	{
		// The billboard component sits on g itself, with its infoType set and a child Table for
		// its rows.
		MessageBillboard b = g.AddComponent<MessageBillboard>();
		b.infoType = type;
		b.tableRoot = Add<UITable>(g, "Table");
		return b;
	}

	// Thumbnail slots "0_Thumb".. (the handler parses the first character).
	static UITexture[] Thumbs(GameObject p, MonoBehaviour target, int n)
	{
		// n is 4 in both calls, so the first character of "0_Thumb" to "3_Thumb" is the whole
		// index. Each thumbnail is wired to target.OnViewImage.
		return Enumerable.Range(0, n).Select(i => Wire(Tex(p, i + "_Thumb").gameObject, target, "OnViewImage").GetComponent<UITexture>()).ToArray();
	}

	static ComicInfo ComicInfoPage(GameObject page)
	{
		ComicInfo ci = page.AddComponent<ComicInfo>();
		// The inline assignment stores the frame in ci.frameMain while s gets the SecMain section
		// the labels go into.
		GameObject s = Sec(ci.frameMain = Frame(page, "SecMain"));
		UILabel[] l = Labels(s, "Focus", "DateS", "DateE", "Address", "Host", "Tickets");
		ci.label_foucs = l[0]; ci.label_date_s = l[1]; ci.label_date_e = l[2]; ci.label_address = l[3]; ci.label_host = l[4]; ci.label_tickets = l[5];
		// A tap on the address calls SaveAddressToClipboard, and a tap on the tickets label calls
		// OnTickets.
		Wire(ci.label_address.gameObject, ci, "SaveAddressToClipboard");
		Wire(ci.label_tickets.gameObject, ci, "OnTickets");
		ci.pic_post = Wire(Tex(s, "Poster").gameObject, ci, "OnOpenPoster").GetComponent<UITexture>();
		ci.pic_post_bak = Sprite(s, "PosterBak");
		ci.ImageList = Thumbs(Sec(ci.frameBillboard = Frame(page, "SecBillboard")), ci, 4);
		s = Sec(ci.frameBrief = Frame(page, "SecBrief"));
		ci.label_tag = Label(Go(s, "TagRow"), "Tag");
		ci.label_content = Label(Go(s, "ContentRow"), "Content");
		ci.label_recruit = Label(Sec(ci.frameRecruit = Frame(page, "SecRecruit")), "Recruit");
		// Contact rows "k_Row": title, info (tap copies), link sprite; the main contact and the 6 spare titles make 7.
		ci.tableContact = Add<UITable>(Sec(ci.frameContact = Frame(page, "SecContact")), "Table");
		// Row k fills label_contact[2k] with its title and [2k+1] with its info. For k = 3 these
		// are indices 6 and 7, with "3_Info" and "3_Url" named by the 0-based k.
		ci.label_contact = new UILabel[14];
		ci.sprit_contact_url = new UISprite[7];
		for (int k = 0; k < 7; k++)
		{
			GameObject row = Go(ci.tableContact.gameObject, k + "_Row");
			ci.label_contact[2 * k] = Label(row, "Title");
			ci.label_contact[2 * k + 1] = Wire(Label(row, k + "_Info").gameObject, ci, "SaveContactToClipboard").GetComponent<UILabel>();
			ci.sprit_contact_url[k] = Wire(Sprite(row, k + "_Url").gameObject, ci, "OpenUrl").GetComponent<UISprite>();
		}
		// The member section holds a user list named Users.
		ci.usersList = UserList(Sec(ci.frameMember = Frame(page, "SecMember")), "Users");
		s = Sec(ci.framePostbar = Frame(page, "SecPostbar"));
		// The postbar board sits in SecPostbar/Postbar with type ComicBillboard, and the
		// OnGetBillboard button sits beside it in the section.
		ci.postbar = Board(Go(s, "Postbar"), EInfoType.ComicBillboard);
		Buttons(s, ci, "OnGetBillboard");
		// SecBottom is a frame with nothing else in it.
		ci.frameBottom = Frame(page, "SecBottom");
		return ci;
	}

	static AssociationInfo ClubInfoPage(GameObject page)
	{
		AssociationInfo ai = page.AddComponent<AssociationInfo>();
		// The billboard section holds the main image and four thumbnails.
		GameObject s = Sec(ai.frameBillboard = Frame(page, "SecBillboard"));
		ai.pic_image = Tex(s, "Image");
		ai.ImageList = Thumbs(s, ai, 4);
		UILabel[] l = Labels(Sec(ai.frameInfo = Frame(page, "SecInfo")), "Type", "State", "Member", "Battle", "Area", "Address");
		ai.label_type = l[0]; ai.label_state = l[1]; ai.label_member = l[2]; ai.label_battle = l[3]; ai.label_area = l[4]; ai.label_address = l[5];
		Wire(ai.label_address.gameObject, ai, "SaveAddressToClipboard");
		l = Labels(Sec(ai.frameTag = Frame(page, "SecTag")), "Tag", "Declare", "Info");
		ai.label_tag = l[0]; ai.label_declare = l[1]; ai.label_info = l[2];
		// Rows of title/info pairs; the info label's name starts with the 1-based contact number the handler parses.
		s = Sec(ai.frameContact = Frame(page, "SecContact"));
		ai.label_contact = new UILabel[14];
		for (int k = 0; k < 7; k++)
		{
			GameObject row = Go(s, k + "_Row");
			ai.label_contact[2 * k] = Label(row, "Title");
			// Here the info name is 1-based: k = 0 puts "1_Info" in "0_Row", unlike
			// ComicInfoPage's "0_Info".
			ai.label_contact[2 * k + 1] = Wire(Label(row, (k + 1) + "_Info").gameObject, ai, "SaveContactToClipboard").GetComponent<UILabel>();
		}
		// The market and net sections each hold a single button named after its handler.
		Buttons(Sec(ai.frameMarket = Frame(page, "SecMarket")), ai, "OnGetMarket");
		Buttons(Sec(ai.frameNetPanel = Frame(page, "SecNet")), ai, "OnGetBillboard");
		ai.frameBottom = Frame(page, "SecBottom");
		return ai;
	}

	// A form section that resizes its frame to its input.
	static DoInputChange Section(GameObject p, string name)
	{
		DoInputChange d = Add<DoInputChange>(p, name);
		// The Frame sprite is the child DoInputChange resizes. The form puts the section's input
		// under the same object.
		d.frame = Sprite(d.gameObject, "Frame");
		return d;
	}

	static ComicPost ComicPostForm(GameObject panel)
	{
		ComicPost cp = Add<ComicPost>(panel, "Form");
		cp.gameObject.AddComponent<ReceivePhotoFlag>();
		GameObject t = (cp.table_root = Add<UITable>(cp.gameObject, "Table")).gameObject;
		cp.input_name = Field(t, "Name");
		cp.label_date_s = Wire(Label(t, "DateS").gameObject, cp, "OnTimeStart").GetComponent<UILabel>();
		cp.label_date_e = Wire(Label(t, "DateE").gameObject, cp, "OnTimeEnd").GetComponent<UILabel>();
		cp.label_host = Label(t, "Host");
		// The address parts come in a fixed order: province label, city label, then the address
		// input's label.
		cp.label_address = new[]
		{
			Wire(Label(t, "Province").gameObject, cp, "OnProvince").GetComponent<UILabel>(),
			Wire(Label(t, "City").gameObject, cp, "OnCity").GetComponent<UILabel>(),
			Field(t, "Address").label
		};
		cp.m_info = Section(t, "Info");
		cp.input_content = Field(cp.m_info.gameObject, "Content");
		cp.m_need = Section(t, "Need");
		cp.input_recruit = Field(cp.m_need.gameObject, "Recruit");
		// The tag inputs array is left empty.
		cp.input_tags = new UIInput[0];
		cp.input_main_contact = new[] { Field(t, "MainTitle"), Field(t, "MainInfo") };
		// Each change to the MainInfo input calls cp.OnMainContact.
		EventDelegate.Add(cp.input_main_contact[1].onChange, cp.OnMainContact);
		// Indices 0 to 5 make ContactTitle0, ContactInfo0 up to ContactInfo2: three pairs, not the
		// goods editor's six.
		cp.input_contacts = Enumerable.Range(0, 6).Select(i => Field(t, (i % 2 == 0 ? "ContactTitle" : "ContactInfo") + i / 2)).ToArray();
		cp.tex_post = Wire(Tex(t, "Poster").gameObject, cp, "OnPost").GetComponent<UITexture>();
		cp.tex_icon = Wire(Tex(t, "Icon").gameObject, cp, "OnIcon").GetComponent<UITexture>();
		// OnGetImage is a separate button from the poster and icon taps.
		Buttons(t, cp, "OnGetImage");
		return cp;
	}

	static AssociationPost ClubPostForm(GameObject panel)
	{
		AssociationPost ap = Add<AssociationPost>(panel, "Form");
		GameObject t = (ap.table_root = Add<UITable>(ap.gameObject, "Table")).gameObject;
		ap.pic_Image = Wire(Tex(t, "Image").gameObject, ap, "OnImage").GetComponent<UITexture>();
		ap.input_name = Field(t, "Name");
		ap.PopupList_type = Add<UIPopupList>(t, "Type");
		ap.label_area = Field(t, "Area").label;
		ap.label_address = new[]
		{
			Wire(Label(t, "Province").gameObject, ap, "OnProvince").GetComponent<UILabel>(),
			Wire(Label(t, "City").gameObject, ap, "OnCity").GetComponent<UILabel>(),
			Field(t, "Address").label
		};
		ap.input_declare = Field(t, "Declare");
		ap.input_info = Field(t, "Info");
		ap.label_tag = Enumerable.Range(0, 6).Select(i => Field(t, "Tag" + i).label).ToArray(); // a new club's six default tags (TextPrase.DefaultTag)
		// These are the same three title and info pairs as the comic form, but only their labels
		// are kept.
		ap.label_contact = Enumerable.Range(0, 6).Select(i => Field(t, (i % 2 == 0 ? "ContactTitle" : "ContactInfo") + i / 2).label).ToArray();
		// InfoSec is built as InfoSec/Holder/Frame under the table, and frameInfo keeps the Frame
		// sprite.
		ap.frameInfo = Frame(t, "InfoSec");
		return ap;
	}

	static MessageInfo MessageView(GameObject panel)
	{
		MessageInfo mi = Add<MessageInfo>(panel, "View");
		mi.root_title = Go(mi.gameObject, "RootTitle");
		// Title and Tips sit in TitleTable, with the Type, Date and Hot labels under Tips.
		mi.table_title = Add<UITable>(mi.root_title, "TitleTable");
		mi.Label_title = Label(mi.table_title.gameObject, "Title");
		mi.root_tips = Go(mi.table_title.gameObject, "Tips");
		UILabel[] l = Labels(mi.root_tips, "Type", "Date", "Hot");
		mi.Label_type = l[0]; mi.Label_date = l[1]; mi.Label_hot = l[2];
		mi.Sprite_title = Sprite(mi.root_title, "TitleBak");
		mi.root_content = Go(mi.gameObject, "RootContent");
		// Content is a scroll page, so it has a UIPanel and a vertical scroll view. panel_content
		// takes that UIPanel.
		GameObject c = Page(mi.root_content, "Content");
		mi.panel_content = c.GetComponent<UIPanel>();
		mi.table_content = Add<UITable>(c, "Table");
		mi.Sprite_content = Sprite(mi.root_content, "ContentBak");
		mi.root_reply = Go(mi.gameObject, "RootReply");
		mi.input_reply = Field(mi.root_reply, "Reply");
		// Submitting the reply input and tapping the OnDoReply button both call OnDoReply.
		EventDelegate.Add(mi.input_reply.onSubmit, mi.OnDoReply);
		mi.Label_reply_tips = Label(Go(mi.root_reply, "ReplyTips"), "Tips");
		Buttons(mi.root_reply, mi, "OnDoReply", "OnQuickReply");
		return mi;
	}

	// The ad article's comment bar; submitting its input posts the text (MessagePostBar.OnReply).
	static MessagePostBar PostBar(GameObject page)
	{
		MessagePostBar pb = page.AddComponent<MessagePostBar>();
		pb.infoType = EInfoType.ADBar;
		GameObject head = Go(page, "Head");
		pb.Label_title = Label(Go(head, "TitleRow"), "Title");
		pb.Label_type = Label(head, "Type");
		pb.Sprite_type = Sprite(head, "TypeBak");
		pb.root_content = Go(page, "RootContent");
		GameObject c = Page(pb.root_content, "Content");
		pb.panel_content = c.GetComponent<UIPanel>();
		pb.table_content = Add<UITable>(c, "Table");
		pb.Sprite_content = Sprite(pb.root_content, "ContentBak");
		GameObject foot = Go(Go(page, "Foot"), "ReplyRow");
		pb.input_reply = Field(foot, "Reply");
		// The lambda reads input_reply.value at submit time, not when it is wired, so OnReply gets
		// the text as typed.
		EventDelegate.Add(pb.input_reply.onSubmit, () => pb.OnReply(pb.input_reply.value));
		// OnQuickReply sits beside the input in Foot/ReplyRow.
		Buttons(foot, pb, "OnQuickReply");
		return pb;
	}
}
