/*
 * Edits a goods entry for posting or changing it. UpdateInfo reads the open window to set
 * modifyType: 0 posts a new entry and 1 edits SoftGlobal.curGoods. ResetInfo then builds the data,
 * SetDataUI fills the inputs, contact pairs and type popup, and ResetTable relays out and loads
 * the images. PostData checks that the title and description differ from their defaults, copies
 * the inputs into data with SaveGoodsData and posts it; delete and approve go through confirmation
 * tips. Post, delete and approve replies all end in OnPostFinish, which flags the market and info
 * lists for refresh and returns to the market that matches SoftGlobal.curClub.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoGoodsEditor : InfoBasePanel
{
    #region UI 状态
    /// <summary>
    /// 物品类型.
    /// </summary>
    public UILabel label_title;
    public UILabel label_price;
    public UIPopupList PopupList_type;
    public UISprite sp_info;
    public UITexture tex_image;
    public UILabel label_describe;
    public UISprite sp_describe;
    public UILabel[] label_contacts;
    public UISprite sp_contact;

    public UITable table_root;

    public UITexture[] ImageList;
    #endregion

    #region 数据变量
    GoodsData data;

    SoftManager manager;

    /// <summary>
    /// 0: 发布  1： 编辑
    /// </summary>
    public int modifyType = -1;

    /// <summary>
    /// Album shown in ImageList; it is reset to one empty entry before each album load.
    /// </summary>
    public List<AlbumData> albumList = new List<AlbumData>();
    #endregion

    /// <summary>
    /// 上传图片缓存路径.
    /// </summary>
    string pathImage = string.Empty;

    public override void Init()
    {
        manager = SoftManager.Singleton();
        base.Init();
    }

    public override void UpdateInfo()
    {
        // Only the post and edit windows set the mode, and a new entry uses curID 0; any other
        // window leaves the previous mode.
        if (manager.curWindowType == WindowType.GoodsPost)
        {
            modifyType = 0;
            curID = 0;
        }
        else if (manager.curWindowType == WindowType.GoodsEditor)
        {
            modifyType = 1;
            curID = SoftGlobal.curGoods.ID;
        }

        ResetInfo();
    }

    private void PanelReturn()
    {
        // No current club means the open market; otherwise the panel returns to the club's market.
        if (SoftGlobal.curClub == null)
        {
            manager.curWindowType = WindowType.MarketBlack;
        }
        else
        {
            manager.curWindowType = WindowType.MarketWhite;
        }
    }
    private void ResetInfo()
    {
        // Any previously picked image path is dropped, so it cannot carry over into another entry.
        pathImage = string.Empty;
        if (modifyType == 0)
        {
            data = new GoodsData();
            data.ID = 0;
            data.type = EGoodsType.Goods;
            data.title = SoftString.DefaultGoodsEditor.Title_default;
            data.image = string.Empty;
            // A new entry is placed in the current club by name, so SoftGlobal.curClub must be set
            // before posting.
            data.address = SoftGlobal.curClub.name;
            data.price = string.Empty;
            data.owner = SoftGlobal.userInfo.name;
            data.time = string.Empty;
            data.describe = SoftString.DefaultGoodsEditor.Describe_default;
            data.contacts = TextPrase.DefaultContact();

            for (int i = 0; i < ImageList.Length; i++)
            {
                // New entries show the lock image in each album slot; edited entries show
                // thumbnails until LoadAlbumOver replaces them.
                ImageList[i].mainTexture = SoftDefault.GetLock();
            }

        }
        else if (modifyType == 1)
        {
            data = SoftGlobal.curGoods;
            if (data == null)
            {
                modifyType = 0;
                ResetInfo();
            }

            for (int i = 0; i < ImageList.Length; i++)
            {
                ImageList[i].mainTexture = SoftDefault.GetThumb();
            }
        }

        //如果物品没有图片的话，就用透明图片盖住
        tex_image.mainTexture = SoftDefault.GetClubImage();

        // One empty entry keeps albumList non-empty until the album reply arrives.
        albumList.Clear();
        AlbumData album = new AlbumData();
        album.ImagePath = string.Empty;
        albumList.Add(album);
        SetDataUI();
    }

    private void SetDataUI()
    {
        label_title.text = data.title;
        label_price.text = data.price;
        // Blank Kind_selector entries are left out of the popup, and SaveGoodsData maps popup
        // position i back to type i + 1.
        PopupList_type.items.Clear();
        for (int i = 0; i < SoftString.DefaultGoodsEditor.Kind_selector.Length; i++)
        {
            if (!SoftString.DefaultGoodsEditor.Kind_selector[i].Equals(string.Empty))
            {
                PopupList_type.items.Add(SoftString.DefaultGoodsEditor.Kind_selector[i]);
            }
        }
        // The type popup starts on the item's own type (物品 for a new item).
        PopupList_type.value = SoftString.DefaultGoodsEditor.Kind_selector[(int)data.type];
        label_describe.text = data.describe;

        List<string> list = new List<string>();
        for (int i = 0; i < SoftString.OrderContact.Length; i++)
        {
            list.Add(SoftString.OrderContact[i]);
        }

        ContactData[] contacts = TextPrase.PraseContact(data.contacts);
        // A new item's default contacts begin with the ticket entry, which is skipped; a saved
        // item's contacts are kept as far as there are label pairs. Each contact fills a title/info
        // label pair from label 0 on. Titles already used are removed from the list of spare names.
        int first = modifyType == 0 ? 1 : 0;
        for (int i = first; i < contacts.Length && (i - first) * 2 < label_contacts.Length; i++)
        {
            label_contacts[(i - first) * 2].text = contacts[i].title;
            label_contacts[(i - first) * 2 + 1].text = contacts[i].info;

            //去除list存在的字段
            if (list.Contains(contacts[i].title))
            {
                list.Remove(contacts[i].title);
            }
        }
        // Spare label pairs after the last contact take the next unused title from OrderContact,
        // with empty info; for a saved entry with 1 contact and 6 labels, pairs 2-3 and 4-5 get
        // the next two unused titles.
        for (int i = (contacts.Length - first) * 2; i < label_contacts.Length; i += 2)
        {
            label_contacts[i].text = list[0];
            label_contacts[i + 1].text = string.Empty;
            list.RemoveAt(0);
        }

        // The defaults are recorded only after the texts are set, because SaveLabelDefault
        // compares the current label texts.
        SaveLabelDefault();

        ResetTable();
    }

    /// <summary>
    /// 记录Label的Text.
    /// </summary>
    void SaveLabelDefault()
    {
        //标题不能是没有填写的状态，如果没填写，就用默认值
        UIInput input = label_title.transform.parent.GetComponent<UIInput>();
        if (input.label.text.Equals(SoftString.DefaultGoodsEditor.Title_default))
        {
            input.defaultText = SoftString.DefaultGoodsEditor.Title_default;
        }

        //内容简介同理
        input = label_describe.transform.parent.GetComponent<UIInput>();
        if (input.label.text.Equals(SoftString.DefaultGoodsEditor.Describe_default))
        {
            input.defaultText = SoftString.DefaultGoodsEditor.Describe_default;
        }

        //对于没有填值的Label，默认置为空
        for (int i = 0; i < label_contacts.Length; i++)
        {
            input = label_contacts[i].transform.parent.GetComponent<UIInput>();
            // Inputs left empty get an empty default text, so an emptied input shows nothing.
            if (string.IsNullOrEmpty(input.label.text))
            {
                input.defaultText = string.Empty;
            }
        }
    }

    private void ResetTable()
    {
        SoftGlobal.ResetFrame(sp_describe.transform, sp_describe.transform.parent.parent, 30, 100, 0);
        SoftGlobal.ResetFrame(sp_contact.transform, sp_contact.transform.parent.parent, 30, 100, 0);
        table_root.repositionNow = true;

        // The images load after the frames are sized.
        LoadImage();
    }

    /// <summary>
    /// 加载图片.
    /// </summary>
    private void LoadImage()
    {
        // The poster loads only for paths containing ".png"; the album request uses data.ID, which
        // is 0 for a new entry.
        if (data.image.Contains(".png") && tex_image != null)
        {
            GameObject pic = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            pic.GetComponent<ImageLoaderWT>().LoadImage(data.image, tex_image, EImageType.GoodImage, null);
        }
        manager.net.AlbumGetImage(LoadAlbumOver, data.ID, EInfoType.GoodsEditor);
    }

    /// <summary>
    /// 检测是否可以发布
    /// </summary>
    /// <returns></returns>
    public bool IsUseable()
    {
        // Publishing is refused while the title or description still equals its default text, with
        // a toast for the first one found; the title is checked first.
        if (label_title.text.Equals(SoftString.DefaultGoodsEditor.Title_default))
        {
            manager.GetWindowTips().ShowToast(SoftString.DefaultGoodsEditor.ErrorTitle);
            return false;
        }
        if (label_describe.text.Equals(SoftString.DefaultGoodsEditor.Describe_default))
        {
            manager.GetWindowTips().ShowToast(SoftString.DefaultGoodsEditor.ErrorDescribe);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveGoodsData()
    {
        // An image picked with OnImage replaces the stored path; otherwise the old path stays.
        if (!string.IsNullOrEmpty(pathImage))
        {
            data.image = pathImage;
        }

        data.title = label_title.text;
        // An empty price is saved as "0".
        if (label_price.text.Equals(string.Empty))
        {
            data.price = "0";
        }
        else
        {
            data.price = label_price.text;
        }
        // The popup value is matched against its items, and position i becomes type i + 1, so the
        // second item gives (EGoodsType)2; if nothing matches, the type stays Null.
        data.type = EGoodsType.Null;
        for (int i = 0; i < PopupList_type.items.Count; i++)
        {
            if (PopupList_type.items[i].Equals(PopupList_type.value))
            {
                data.type = (EGoodsType)(i + 1);
            }
        }
        data.owner = SoftGlobal.userInfo.name;
        // Every save, including an edit, sends the entry back to CHECK status.
        data.status = EGoodsStatus.CHECK;
        data.describe = label_describe.text;
        data.contacts = TextPrase.CombineContact(label_contacts);
    }

    /// <summary>
    /// 打开相册选择海报.
    /// </summary>
    public void OnImage()
    {
        PhotoReceiver receiver = manager.GetPhoto();
        receiver.receiver = tex_image.gameObject;
        receiver.OpenImage();

        // pathImage takes receiver.filePath as it stands when OpenImage returns.
        pathImage = receiver.filePath;
    }

    public override void PostData()
    {
        if (!IsUseable())
        {
            return;
        }

        // The pause set here is lifted in OnPostFinish.
        manager.GetPause().SetPause(PauseType.DownLoad);
        SaveGoodsData();
        LoadingManager.PostGoodsInfo(OnPostFinish, data);

        base.PostData();
    }

    /// <summary>
    /// 发布物品信息成功.
    /// </summary>
    /// <param name="code"></param>
    void OnPostFinish(int code)
    {
        manager.GetPause().CancelPause(PauseType.DownLoad);
        // The result code indexes SoftString.NetError directly, so it must fall within that array.
        manager.GetWindowTips().ShowToast(SoftString.NetError[code]);

        // The three lists are flagged for refresh whatever the result, and the panel then returns
        // to the market.
        SoftGlobal.updataList[EInfoType.MarketWhite] = true;
        SoftGlobal.updataList[EInfoType.MarketBlack] = true;
        SoftGlobal.updataList[EInfoType.GoodsInfo] = true;
        PanelReturn();
    }

    /// <summary>
    /// 响应查看图片.
    /// </summary>
    /// <param name="go"></param>
    public void OnViewImage(GameObject go)
    {
        // A new entry has no album to view, so clicks are ignored in post mode; below, only
        // modifyType 1 resets the viewer.
        if (modifyType == 0)
        {
            return;
        }

        // The album index is the first character of the parent object's name, so only indexes 0 to
        // 9 can be read.
        int index = int.Parse(go.transform.parent.name.Substring(0, 1));

        if (index >= albumList.Count)
        {
            index = albumList.Count - 1;
        }

        if (modifyType == 0)
        {
            manager.panelViewImage.info.ResetData(EInfoType.GoodsPost, index, albumList);
        }
        else if (modifyType == 1)
        {
            manager.panelViewImage.info.ResetData(EInfoType.GoodsEditor, index, albumList);
        }
        manager.curWindowType = WindowType.ViewImage;
    }


    /// <summary>
    /// 加载图片相册结束.
    /// </summary>
    /// <param name="txt"></param>
    void LoadAlbumOver(string txt)
    {
        albumList.Clear();
        // A reply shorter than 10 characters leaves a single empty entry; otherwise each parsed
        // image is converted in order.
        if (txt.Length < 10)
        {
            albumList.Clear();
            AlbumData imageData = new AlbumData();
            imageData.ImagePath = string.Empty;
            albumList.Add(imageData);

            Debuger.Log("Receive data length to short. Set default Null.");
        }
        else
        {
            NetGoodsImage[] album_net = ConfigLoader<NetGoodsImage>.LoadArray(txt);

            for (int i = 0; i < album_net.Length; i++)
            {
                albumList.Add(NetConvert.ToAlbumData(album_net[i]));
            }
        }
        SetImage();
    }

    private void SetImage()
    {
        for (int i = 0; i < ImageList.Length; i++)
        {
            // Slots without a ".png" album entry keep the lock image or thumbnail set in
            // ResetInfo.
            if ((albumList.Count > i) && albumList[i].ImagePath.Contains(".png") && ImageList[i] != null)
            {
                GameObject pic = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
                pic.GetComponent<ImageLoaderWT>().LoadImage(albumList[i].ImagePath, ImageList[i], EImageType.GoodAlbumThumb, null);
            }
        }
    }

    #region 删除
    public override void OnDelInfo()
    {
        // Deletion runs only after the tip is confirmed; cancelling does nothing.
        manager.GetWindowTips().ShowTips(ENoticeType.Check, SoftString.AskDel, DelOK, DelCancel);
    }

    void DelOK(object obj)
    {
        manager.GetPause().SetPause(PauseType.DownLoad);
        // The delete reply also goes to OnPostFinish, which shows its code and returns to the
        // market.
        LoadingManager.DelGoodsInfo(OnPostFinish, data.ID);

        base.OnDelInfo();
    }

    void DelCancel(object obj)
    {

    }
    #endregion

    #region 审核
    public void OnCheck()
    {
        manager.GetWindowTips().ShowTips(ENoticeType.Check, SoftString.AskCheck, CheckOK, CheckCancel);
    }

    void CheckOK(object obj)
    {
        manager.GetPause().SetPause(PauseType.DownLoad);
        // Approval acts on SoftGlobal.curGoods with PASS and reports the code the reply holds.
        manager.net.CheckGoods(SoftGlobal.curGoods, EGoodsStatus.PASS, OnPostOver);
    }

    void CheckCancel(object obj)
    {

    }

    void OnPostOver(string text)
    {
        // A reply that is not a number gives code 0.
        int code = 0;
        int.TryParse(text, out code);
        OnPostFinish(code);
    }
    #endregion
}
