/*
 * Drives a form for creating or editing a comic event. PreMoveIn picks create or edit mode from
 * the manager's current window type, and ResetData either builds a default ComicData or takes
 * SoftGlobal.curComic. PreMoveIn then copies that data into the inputs, labels and textures. The
 * button handlers send the photo, date and address pickers through the manager and point each
 * picker at the control that receives its result. IsUseable checks the entered name and
 * introduction, and SaveData copies the fields back into data; Init must run first because every
 * handler uses the manager it sets.
 */
using UnityEngine;
using System.Collections.Generic;

/* 事件功能范畴：
 * ①frame范围显示
 * ②choose图片选择 - 获取path
 * ③choose时间选择 - 获取string
 */
public class ComicPost : MonoBehaviour
{
    public GameObject m_post;
    public GameObject m_icon;
    public DoInputChange m_info;
    public DoInputChange m_need;
    public UITable table_root;
	
	public UIInput input_name;
	public UILabel label_date_s;
	public UILabel label_date_e;
	public UILabel label_host;
    public UILabel[] label_address = new UILabel[3];
    public UIInput[] input_tags;
	public UIInput input_content;
    public UIInput input_recruit;
    public UIInput[] input_contacts;
    public UIInput[] input_main_contact = new UIInput[2];
    public UITexture tex_post;
    public UITexture tex_icon;

    /// <summary>
    /// Paths of images picked in this session; ResetData clears them, and SaveData only replaces
    /// cover or poster when the matching path is non-empty, so editing without picking keeps the
    /// stored images.
    /// </summary>
    private string path_icon = string.Empty;
    private string path_post = string.Empty;

    /// <summary>
    /// Set by PreMoveIn; a value other than 0 or 1 makes ResetData keep whatever data already
    /// holds.
    /// </summary>
    public int modifyType = 0;  // 0 - 创建 1 - 编辑
    public ComicData data;
    private SoftManager manager;
   
    /// <summary>
    /// Must run before any other method here, since all of them reach the pickers and tips through
    /// manager.
    /// </summary>
    public void Init()
    {
        manager = SoftManager.Singleton();
    }

    public void OnPost()
    {
        // The receiver is assigned before the album opens so the picked image is delivered to the
        // poster texture rather than to a previous target.
        manager.GetPhoto().receiver = tex_post.gameObject;
        manager.GetPhoto().OpenAlbums();
        path_post = manager.GetPhoto().filePath;
    }

    public void OnIcon()
    {
        manager.GetPhoto().receiver = tex_icon.gameObject;
        manager.GetPhoto().OpenIcon();
        path_icon = manager.GetPhoto().filePath;
    }

    public void OnTimeStart()
    {
        // Both date buttons share one date picker, and only the receiver decides whether the start
        // or end label gets the result.
        manager.GetDate().receiver = label_date_s.gameObject;
        manager.GetDate().GetAndroidDate();
    }
    
    public void OnTimeEnd()
    {
        manager.GetDate().receiver = label_date_e.gameObject;
        manager.GetDate().GetAndroidDate();
    }

    /// <summary>
    /// Copies the main contact's title and info into the first contact row, so it becomes the first
    /// pair that SaveData combines.
    /// </summary>
    public void OnMainContact()
    {
        input_contacts[0].value = input_main_contact[0].value;
        input_contacts[1].value = input_main_contact[1].value;
    }

    /// <summary>
    /// Returns false at the first failed check after showing its toast: the name must differ from
    /// the default placeholder, and the introduction needs at least 8 characters, so a 7-character
    /// intro fails.
    /// </summary>
    public bool IsUseable()
    {
        if (input_name.value.Equals(SoftString.DefaultComic.Name))
        {
            manager.GetWindowTips().ShowToast(SoftString.DefaultComic.ErrorNameNull);
            return false;
        }
        else if (input_content.value.Length < 8)
        {
            manager.GetWindowTips().ShowToast(SoftString.DefaultComic.ErrorInfoNull);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Labels still showing the province, city or address placeholder are saved as empty strings
    /// instead of the placeholder text.
    /// </summary>
    public void SaveData()
    {
        data.name = input_name.value;
        data.startDate = label_date_s.text;
        data.endDate = label_date_e.text;
        data.hosterName = label_host.text;
        if (label_address[0].text.Equals(SoftString.DefaultComic.Province))
            data.province = string.Empty;
        else
            data.province = label_address[0].text;
        if (label_address[1].text.Equals(SoftString.DefaultComic.City))
            data.city = string.Empty;
        else
            data.city = label_address[1].text;
        if (label_address[2].text.Equals(SoftString.DefaultComic.Address))
            data.location = string.Empty;
        else
            data.location = label_address[2].text; 
        // Tags are joined with single spaces after stripping spaces inside each one, because
        // PreMoveIn splits on spaces. For example, inputs "a b", the placeholder, "  " and "cd"
        // give "ab cd ", then "ab cd".
        string tags = string.Empty;
        #region 印象标签
        for (int i = 0; i < input_tags.Length; i++)
        {
            if (input_tags[i].value.Equals(SoftString.DefaultTag))
                continue;
            else if (string.IsNullOrEmpty(input_tags[i].value.Replace(" ", string.Empty)))
                continue;
            tags = tags + input_tags[i].value.Replace(" ",string.Empty) + " ";
        }
        // Drops the trailing separator; with no tags the string stays empty, and one tag "x"
        // becomes "x " and then "x".
        if (tags.Length > 1)
            tags = tags.Substring(0, tags.Length - 1);
        data.tag = tags;
        #endregion
        #region 介绍和需求
        data.intro = input_content.value;
        data.recruit = input_recruit.value;
		data.contact = TextPrase.CombineContact(input_contacts);
        #endregion
        // Images are only replaced when a new path was picked in this session.
        if (!string.IsNullOrEmpty(path_icon))
            data.cover = path_icon;
        if (!string.IsNullOrEmpty(path_post))
            data.poster = path_post;
    }

    /// <summary>
    /// Create mode fills a new ComicData with placeholders and the global location and post
    /// settings, and leaves the name editable. Edit mode uses SoftGlobal.curComic and locks the
    /// name. In both modes the host is the current user.
    /// </summary>
    private void ResetData()
    {
        path_icon = string.Empty;
        path_post = string.Empty;

        if (modifyType == 0)
        {
			data = new ComicData();
            data.ID = 0;
			data.name = SoftString.DefaultComic.Name;
	        data.startDate = SoftString.DefaultComic.TimeStart;
	        data.endDate = SoftString.DefaultComic.TimeEnd;
			data.province = SoftGlobal.locationProvince;
			data.city = SoftGlobal.locationCity;
			data.location = SoftString.DefaultComic.Address;
	        data.status = SoftGlobal.postComicTag;
	        data.type = (int)SoftGlobal.postComicType;
	        data.tag = TextPrase.DefaultTag(SoftString.DefaultTag);
	        data.contact = TextPrase.DefaultContact();
	        data.coordinate[0] = 0;
	        data.coordinate[1] = 0;
	        data.intro = SoftString.DefaultComic.Introduction;
	        data.recruit = SoftString.DefaultComic.Recruit;
	        data.cover = string.Empty;
	        data.poster = string.Empty;
            input_name.enabled = true;
        }
        else if (modifyType == 1)
        {
            data = SoftGlobal.curComic;
            input_name.enabled = false;
        }
		data.hosterName = SoftGlobal.userInfo.name;

        #region 国内省市
        // Normalises province and city to entries of cityList. The first list entry whose name is
        // contained in the province replaces it. Before that, the first sub-entry whose name is
        // contained in the city replaces the city, so "XProvince" with list name "X" becomes "X".
        // With no match both strings stay as they were.
        for (int i = 0; i < SoftGlobal.cityList.Count; i++)
        {
            if (data.province.Contains(SoftGlobal.cityList[i].name))
            {
                for (int j = 0; j < SoftGlobal.cityList[i].sub.Length; j++)
                {
                    if (data.city.Contains(SoftGlobal.cityList[i].sub[j].name))
                    {
                        data.city = SoftGlobal.cityList[i].sub[j].name;
                        break;
                    }
                }
            }
            if (data.province.Contains(SoftGlobal.cityList[i].name))
            {
                data.province = SoftGlobal.cityList[i].name;
                break;
            }
        }
        #endregion
    }

    /// <summary>
    /// Runs after PreMoveIn has filled the inputs. Any input still showing its placeholder gets
    /// that placeholder as defaultText, and empty contact labels get an empty default. The main
    /// contact defaults are then mirrored into the first contact row.
    /// </summary>
    private void SaveLabelDefault()
    {
        UIInput input = input_name;
        if (input.label.text.Equals(SoftString.DefaultComic.Name))
            input.defaultText = SoftString.DefaultComic.Name;

        // The address input is found by walking up from the third address label, since only the
        // label is referenced.
        input = NGUITools.FindInParents<UIInput>(label_address[2].transform);
        if (input.label.text.Equals(SoftString.DefaultComic.Address))
            input.defaultText = SoftString.DefaultComic.Address;

        input = input_content;
        if (input.label.text.Equals(SoftString.DefaultComic.Introduction))
            input.defaultText = SoftString.DefaultComic.Introduction;

        input = input_recruit;
        if (input.label.text.Equals(SoftString.DefaultComic.Recruit))
            input.defaultText = SoftString.DefaultComic.Recruit;

        for (int i = 0; i < input_tags.Length; i++)
        {
            input = input_tags[i];
            if (input.label.text.Equals(SoftString.DefaultTag))
                input.defaultText = SoftString.DefaultTag;
        }

        for (int i = 0; i < input_contacts.Length; i++)
        {
            input = input_contacts[i];
            if (string.IsNullOrEmpty(input.label.text))
                input.defaultText = string.Empty;
        }

        input_main_contact[0].defaultText = SoftString.OrderContact[0];
        input_main_contact[1].defaultText = "...";
        input_contacts[0].defaultText = input_main_contact[0].defaultText;
        input_contacts[1].defaultText = input_main_contact[1].defaultText;
    }

    /// <summary>
    /// The order matters: modifyType must be set before ResetData chooses the source data, and
    /// SaveLabelDefault and LoadImage run last because they read the values just filled in.
    /// </summary>
    public void PreMoveIn()
    {
        if (manager.curWindowType == WindowType.ComicPost)
        {
            modifyType = 0;
        }
        else if (manager.curWindowType == WindowType.ComicEditor)
        {
            modifyType = 1;
        }
        ResetData();

        // 准备数据
        string[] tags = new string[0];

        input_name.value = data.name;
        label_address[0].text = data.province;
        label_address[1].text = data.city;
        label_address[2].text = data.location;
        label_host.text = data.hosterName;
        label_date_s.text = data.startDate;
        label_date_e.text = data.endDate;
		
		// 处理tag
        tags = data.tag.Split(new char[] { ' ' });
        for (int i = 0; i < input_tags.Length; i++)
        {
            if (i < tags.Length)
                input_tags[i].value = tags[i];
            else
                input_tags[i].value = SoftString.DefaultTag;
        }
		
		input_content.value = data.intro;
		input_recruit.value = data.recruit;

        // 处理contact
        List<string> list = new List<string>();
        for (int i = 1; i < SoftString.OrderContact.Length; i++)
        {
            list.Add(SoftString.OrderContact[i]);
        }
        ContactData[] contact = TextPrase.PraseContact(data.contact);
        int n = 0;

        // local
        for (int i = 0; i < contact.Length; i++)
        {
            if (input_contacts.Length > n * 2)
            {
                input_contacts[n * 2].value = contact[i].title;
                input_contacts[n * 2 + 1].value = contact[i].info;
                if (list.Contains(contact[i].title))
                    list.Remove(contact[i].title);
                n++;
            }
        }

        // default
        for (int i = n * 2; i < input_contacts.Length; i += 2)
        {
            input_contacts[i].value = list[0];
            input_contacts[i + 1].value = string.Empty;
            list.RemoveAt(0);
        }

        // mian
        if (modifyType != 0 && contact.Length > 0)
        {
            input_main_contact[0].value = contact[0].title;
            input_main_contact[1].value = contact[0].info;
        }
        else
        {
            input_main_contact[0].value = SoftString.DefaultComic.MainContactTitle;
            input_main_contact[1].value = SoftString.DefaultComic.MainContactInfo;
        }

        // Default images are shown first; LoadImage replaces them only for stored paths containing
        // ".png".
        tex_icon.mainTexture = SoftDefault.GetComicImage();
        tex_post.mainTexture = SoftDefault.GetComicPoster();

        m_info.ResetFrame();
        m_need.ResetFrame();
        table_root.Reposition();

        SaveLabelDefault();

        LoadImage();
    }

    private void LoadImage()
    { 
        // Each image is loaded by its own pooled loader object, and a path is loaded only if it
        // contains ".png" and the target texture exists.
        if (data.poster.Contains(".png") && tex_post != null)
        {
            GameObject unitLoader = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            unitLoader.GetComponent<ImageLoaderWT>().LoadImage(data.poster, tex_post, EImageType.ComicPoster, null);
        }
        if (data.cover.Contains(".png") && tex_icon != null)
        {
            GameObject unitLoader = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            unitLoader.GetComponent<ImageLoaderWT>().LoadImage(data.cover, tex_icon, EImageType.ComicImage, null);
        }
    }

    public void OnProvince()
    {
        manager.GetWindowTips().ShowFliter(EGameProps.FliterProvince, SelectProvinceOver);
    }

    /// <summary>
    /// Picking a province resets city and address to their placeholders, since both depend on the
    /// province.
    /// </summary>
    private void SelectProvinceOver(object obj)
    {
        MicroData selected = obj as MicroData;
        label_address[0].text = selected.data;
        label_address[1].text = SoftString.DefaultComic.City;
        label_address[2].text = SoftString.DefaultComic.Address;
    }

    public void OnCity()
    {
        // The city picker stays closed until a province is chosen, and it reads the chosen
        // province from SoftGlobal.targetProvince.
        if (label_address[0].text.Equals(SoftString.DefaultComic.Province))
            return;
        SoftGlobal.targetProvince = label_address[0].text;
        manager.GetWindowTips().ShowFliter(EGameProps.FliterCity, SelectCityOver);
    }

    private void SelectCityOver(object obj)
    {
        MicroData selected = obj as MicroData;
        label_address[1].text = selected.data;
        label_address[2].text = SoftString.DefaultComic.Address;
    }

    public void OnGetImage()
    {
		PhotoReceiver photoReceiver = manager.GetPhoto();
        // Here the receiver is this form's own object, not a texture, and the recorded path is
        // what OnReceiveOver checks.
        photoReceiver.receiver = gameObject;
        photoReceiver.PostPhoto();
		path_post = photoReceiver.filePath;
    }

    /// <summary>
    /// When the recorded poster path contains ".png", loads "Photo.png" into the poster texture
    /// through a pooled loader.
    /// </summary>
    private void OnReceiveOver()
    { 
        if (path_post.Contains(".png") && tex_post != null)
        {
            GameObject unitLoader = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            unitLoader.GetComponent<ImageLoaderWT>().LoadImage("Photo.png", tex_post, EImageType.ComicPoster, null);
        }
    }
}
