/*
 * Drives the form for creating or editing a club. PreMoveIn picks the mode from the current window
 * type, and SetDataValue fills data with placeholder values or takes it from SoftGlobal.curClub.
 * PreMoveIn then writes data into the widgets, records placeholder texts and starts the picture
 * load. IsUseable checks the entered values, and SaveAssociation reads the widgets back into data.
 * The province and city callbacks update the address labels in between. Init must run first,
 * because every other method reaches the manager through the field it sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssociationPost : MonoBehaviour {
	public UITexture pic_Image;

	public UIInput input_name;
	public UIPopupList PopupList_type;
	public UILabel label_state;
	public UILabel label_area;
	public UILabel[] label_address=new UILabel[3];
	public UIInput input_declare;
	public UIInput input_info;
	public UILabel[] label_tag;
	public UILabel[] label_contact;
	public UITable table_root;

	//本地使用数据
	public AssociationData data;
	SoftManager manager;

	string pathImage=string.Empty;
	/// <summary>
	/// Set by PreMoveIn from the current window type; any other window type leaves the previous
	/// value.
	/// </summary>
	public int modifyType;				//0.post新建 1.edit修改
	public Transform frameInfo;
	
	public void Init(){
		manager=SoftManager.Singleton ();
	}

	/// <summary>
	/// Province and city are matched by substring. The first cityList province whose name appears
	/// in data.province has its cities searched for one whose name appears in data.city. On a
	/// match, data.city is replaced by that list name, and data.province is then replaced by the
	/// province's list name. A located province string that contains a list name plus extra
	/// characters is thus cut down to the list name, which keeps the labels in line with the filter
	/// lists.
	/// </summary>
	void SetDataValue(){
		pathImage=string.Empty;
		if (modifyType == 0) {
			//默认值
			data=new AssociationData();
			data.ID=0;
			data.name=SoftString.DefaultClub.Name;
			data.type=0;
			data.area=SoftString.DefaultClub.Area;
			data.declare=SoftString.DefaultClub.Declare;
			data.face=string.Empty;
			data.province=SoftGlobal.locationProvince;
			data.city=SoftGlobal.locationCity;
			data.location=SoftString.DefaultClub.Address;
			data.intro=SoftString.DefaultClub.Introduction;
			data.tag=TextPrase.DefaultTag(SoftString.DefaultTag);
			data.contact=TextPrase.DefaultContact();
			data.coordinate[0]=0.0d;
			data.coordinate[1]=0.0d;
			data.checkJoin=false;
			input_name.enabled=true;
		} else if (modifyType == 1) {
			data=SoftGlobal.curClub;
			input_name.enabled=false;
		}
		//省市地区显示与目录中一致
		for (int i=0;i<SoftGlobal.cityList.Count;i++) {
			if(!data.province.Contains(SoftGlobal.cityList[i].name)){
				continue;
			}
			for(int j=0;j<SoftGlobal.cityList[i].sub.Length;j++){
				if(!data.city.Contains(SoftGlobal.cityList[i].sub[j].name)){
					continue;
				}
				data.city=SoftGlobal.cityList[i].sub[j].name;
				break;
			}
			if(!data.province.Contains(SoftGlobal.cityList[i].name)){
				continue;
			}
			data.province=SoftGlobal.cityList[i].name;
			break;
		}
	}

	/// <summary>
	/// For each field still showing its placeholder text, this sets that text as the input's
	/// defaultText. Contact inputs instead take their current text, or empty when they have none.
	/// </summary>
	void SaveLabelDefault(){
		//输入框最终默认值
		UIInput input;
		input=input_name;
		if (input.label.text.Equals(SoftString.DefaultClub.Name)) {
			input.defaultText=SoftString.DefaultClub.Name;
		}
		input=label_area.transform.parent.GetComponent<UIInput>();
		if (input.label.text.Equals(SoftString.DefaultClub.Area)) {
			input.defaultText=SoftString.DefaultClub.Area;
		}
		input=label_address[2].transform.parent.GetComponent<UIInput>();
		if (input.label.text.Equals(SoftString.DefaultClub.Address)) {
			input.defaultText=SoftString.DefaultClub.Address;
		}
		input=input_declare;
		if (input.label.text.Equals(SoftString.DefaultClub.Declare)) {
			input.defaultText=SoftString.DefaultClub.Declare;
		}
		input=input_info;
		if (input.label.text.Equals(SoftString.DefaultClub.Introduction)) {
			input.defaultText=SoftString.DefaultClub.Introduction;
		}
		for (int i=0; i<label_tag.Length; i++) {
			input=label_tag[i].transform.parent.GetComponent<UIInput>();
			if (input.label.text.Equals(SoftString.DefaultTag)) {
				input.defaultText=SoftString.DefaultTag;
			}
		}
		for (int i=0; i<label_contact.Length; i++) {
			input=label_contact[i].transform.parent.GetComponent<UIInput>();
			if(string.IsNullOrEmpty(input.label.text)){
				input.defaultText=string.Empty;
			}else{
				input.defaultText=label_contact[i].text;
			}
		}
	}

	public void PreMoveIn(){
		//读取数据
		if (manager.curWindowType == WindowType.ClubPost) {
			modifyType=0;
		} else if (manager.curWindowType == WindowType.ClubEditor) {
			modifyType=1;
		}
		SetDataValue ();
		input_name.value = data.name;
		PopupList_type.items.Clear ();
		for (int i=0; i<SoftString.DefaultClub.KindDetail.Length; i++) {
			PopupList_type.items.Add (SoftString.DefaultClub.KindDetail[i]);
		}
		// The kind list starts at the club's own type (the first entry for a new club). SaveAssociation
		// reads data.type back from this selection.
		PopupList_type.value=SoftString.DefaultClub.KindDetail [data.type];
		label_area.text = data.area;
		label_address [0].text = data.province;
		label_address [1].text = data.city;
		label_address [2].text = data.location;
		input_declare.value = data.declare;
		input_info.value = data.intro;
		// Tags are split on single spaces. Slots beyond the number of tags show the DefaultTag
		// placeholder, and any extra tags are not shown.
		string[] tagArray=data.tag.Split (' ');
		for (int i=0; i<label_tag.Length; i++) {
			if(i<tagArray.Length){
				label_tag[i].text=tagArray[i];
			}else{
				label_tag[i].text=SoftString.DefaultTag;
			}
		}
		//联系我们处理
		List<string> contactTitle=new List<string>();
		for (int i=1; i<SoftString.OrderContact.Length; i++) {
			contactTitle.Add(SoftString.OrderContact[i]);
		}
		ContactData[] contacts=TextPrase.PraseContact (data.contact);
		// A JOIN entry sets checkJoin when its info contains TRUE, compared case-insensitively.
		// Its title is then blanked, so the slot loop below skips it and it never appears as a
		// visible contact.
		for (int i=0; i<contacts.Length; i++) {
			if(contacts[i].title.ToUpper().Equals("JOIN")){
				data.checkJoin=contacts[i].info.ToUpper().Contains("TRUE")?true:false;
				contacts[i].title=string.Empty;
			}
		}
		int index=0;
		for (int i=0; i<contacts.Length; i++) {
			if(contacts[i].title.Equals(string.Empty)){
				continue;
			}
			// Contacts fill slot pairs: the even label holds the title and the next odd label
			// holds the info. Contacts beyond the number of slot pairs are dropped.
			if(label_contact.Length>index*2){
				label_contact[index*2].text=contacts[i].title;
				label_contact[index*2+1].text=contacts[i].info;
				if(contactTitle.Contains(contacts[i].title)){
					contactTitle.Remove(contacts[i].title);
				}
				index++;
			}
		}
		// Filling starts at the first slot pair not used above, so no pair keeps a contact from an
		// earlier club. Each slot pair takes the next unused title, so contactTitle must hold at
		// least as many titles as there are empty pairs.
		for (int i=index*2; i<label_contact.Length; i=i+2) {
			label_contact[i].text=contactTitle[0];
			label_contact[i+1].text=string.Empty;
			contactTitle.RemoveAt(0);	//不足处理完成
		}
		//图片和界面
		pic_Image.mainTexture=SoftDefault.GetClubImage();
		UpdateFrame ();
		//提示文字保存
		SaveLabelDefault ();
		//图片
		LoadImage ();
	}

	/// <summary>
	/// A load starts only when the face path contains .png. The loader is taken from the pool and
	/// draws into pic_Image, after the default club image set by PreMoveIn.
	/// </summary>
	void LoadImage(){
		if (data.face.Contains (".png") && pic_Image != null) {
			GameObject go=GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
			ImageLoaderWT loader=go.GetComponent<ImageLoaderWT>();
			loader.LoadImage(data.face,pic_Image,EImageType.ClubImage,null);
		}
	}

	void UpdateFrame(){
		SoftGlobal.ResetFrame (frameInfo, frameInfo.parent.parent, 0, 220, 0);
		table_root.Reposition ();
	}

	/// <summary>
	/// Checks run in order, and only the first failure shows a toast. The name must differ from its
	/// placeholder, and the declaration must differ from its placeholder and be at least 8
	/// characters long.
	/// </summary>
	public bool IsUseable(){
		if (input_name.value.Equals (SoftString.DefaultClub.Name)) {
			manager.GetWindowTips().ShowToast(SoftString.DefaultClub.ErrorNameNull);
			return false;
		} else if (input_declare.value.Equals (SoftString.DefaultClub.Declare)) {
			manager.GetWindowTips().ShowToast(SoftString.DefaultClub.ErrorDeclareNull);
			return false;
		} else if (input_declare.value.Length < 8) {
			manager.GetWindowTips().ShowToast(SoftString.DefaultClub.ErrorDeclareShort);
			return false;
		}
		return true;
	}

	public void SaveAssociation(){
		//名称
		if (!string.IsNullOrEmpty (pathImage)) {
			data.face=pathImage;
		}
		data.name=input_name.value;
		data.type = 0;
		// Type becomes the index of the selected entry in the kind list. It stays 0 if no entry
		// matches.
		for (int i=0; i<PopupList_type.items.Count; i++) {
			if(PopupList_type.items[i].Equals( PopupList_type.value)){
				data.type=i;
			}
		}
		data.authentication = 0;
		data.area = label_area.text;
		//地址
		if(label_address[0].text.Equals(SoftString.DefaultClub.Province)){
			data.province=string.Empty;
		}else{
			data.province=label_address[0].text;
		}
		if(label_address[1].text.Equals(SoftString.DefaultClub.City)){
			data.city=string.Empty;
		}else{
			data.city=label_address[1].text;
		}
		if(label_address[2].text.Equals(SoftString.DefaultClub.Address)){
			data.location=string.Empty;
		}else{
			data.location=label_address[2].text;
		}
		//标签
		data.tag=string.Empty;
		// Spaces are removed inside each tag, and placeholders and blank tags are skipped. The
		// rest are joined with single spaces, and the trailing space is cut. For example, labels
		// "a b", "" and DefaultTag give "ab".
		for (int i=0; i<label_tag.Length; i++) {
			if(label_tag[i].text.Equals(SoftString.DefaultTag)){
				continue;
			}
			if(string.IsNullOrEmpty(label_tag[i].text.Replace(" ",string.Empty))){
				continue;
			}
			data.tag+=label_tag[i].text.Replace(" ",string.Empty)+" ";
		}
		if (data.tag.Length > 1) {
			data.tag=data.tag.Substring(0,data.tag.Length-1);
		}
		//声明
		data.declare=input_declare.value;
		//简介
		data.intro=input_info.value;
		data.creater = SoftGlobal.userInfo.name;
		//联系方式
		data.contact = TextPrase.CombineContact (label_contact)+(data.checkJoin?"[JOIN]TRUE[-]":string.Empty);
	}

	public void OnImage(){
		PhotoReceiver photo=manager.GetPhoto();
		photo.receiver=pic_Image.gameObject;
		photo.OpenImage ();
		// The path is read right after OpenImage returns and stays in pathImage until
		// SaveAssociation or the next PreMoveIn.
		pathImage = photo.filePath;
	}
	public void OnProvince(){
		manager.GetWindowTips().ShowFliter(EGameProps.FliterProvince,SelectProvinceOver);
	}
	/// <summary>
	/// A new province resets city and address to their placeholders, since the old city may not
	/// belong to it.
	/// </summary>
	void SelectProvinceOver(object obj){
		MicroData selected=obj as MicroData;
		label_address [0].text = selected.data;
		label_address [1].text = SoftString.DefaultClub.City;
		label_address [2].text = SoftString.DefaultClub.Address;
	}
	public void OnCity(){
		// Nothing happens until a province has been chosen. The chosen province is stored in
		// SoftGlobal.targetProvince before the city filter opens.
		if (label_address [0].text.Equals (SoftString.DefaultClub.Province)) {
			return;
		}
		SoftGlobal.targetProvince = label_address [0].text;
		manager.GetWindowTips().ShowFliter(EGameProps.FliterCity,SelectCityOver);
	}
	void SelectCityOver(object obj){
		MicroData selected=obj as MicroData;
		label_address [1].text = selected.data;
		label_address [2].text = SoftString.DefaultClub.Address;
	}
}
