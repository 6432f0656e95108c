/*
 * Shows one goods entry. UpdateInfo sets the panel to placeholders, pauses for download and loads
 * the entry whose ID is SoftGlobal.curGoodsID. LoadGoodsOver picks the loaded data or the default
 * data, and ResetInfo fills the labels, contacts and editor link. ResetFrame relays out the table
 * and, once curID is above zero, reports a view and loads the owner face and the album. The album
 * reply fills albumList, which drives a strip of ImageList objects placed one screen width apart;
 * when the album has more pictures than objects, Recenter and RecycleList move objects between the
 * strip's ends and renumber the three-digit name prefixes that OnViewImage and Recenter read as
 * album indexes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 物品信息界面数据
/// </summary>
public class InfoGoods : InfoBasePanel
{
    #region UI 状态
    /// <summary>
    /// 物品类型.
    /// </summary>
    public UILabel label_type;
    /// <summary>
    /// 物品信息.
    /// </summary>
    public UILabel label_info;
    public UILabel label_price;
    public UISprite sp_info;
    public UISprite sp_info_line;
    /// <summary>
    /// 物品信息.
    /// </summary>
    public UILabel label_owner;
    public UILabel label_time;
    public UILabel label_describe;
    public UITexture tex_owner;
    public UISprite sp_describe;
    public UILabel[] label_contacts;
    public UISprite sp_contact;

    public UITable table_root;

    public UITexture[] ImageList;

    public UIScrollView panelTexture;
    #endregion

    #region 数据变量
    /// <summary>
    /// Entry being shown; it is set only in LoadGoodsOver, so any ResetFrame call with curID above
    /// zero must come after a load has finished.
    /// </summary>
    GoodsData data;

    SoftManager manager;

    /// <summary>
    /// Album of the current entry, filled by LoadAlbumOver; index i matches the three-digit prefix
    /// a strip object is named with, and after any album reply it holds at least one entry.
    /// </summary>
    public List<AlbumData> albumList = new List<AlbumData>();
    #endregion

    #region 
    /// <summary>
    /// Album index the strip was last arranged around; RecycleList steps it toward the centred
    /// index one picture at a time, and MoveOut sets it back to 0.
    /// </summary>
    int picIndex;

    GameObject centerObj;
    /// <summary>
    /// Strip objects in left-to-right order; built from ImageList in Init and rotated by
    /// RecycleList, so after scrolling Texture_Obj[i] need not be ImageList[i].gameObject.
    /// </summary>
    GameObject[] Texture_Obj;

    public UICenterOnChild centerChild;
    /// <summary>
    /// Objects with an album picture are parented here, while unused ones are parked under
    /// centerHide.
    /// </summary>
    public GameObject centerShow;
    public GameObject centerHide;
    #endregion

    public UILabel label_check;

    public override void Init()
    {
        // manager and Texture_Obj are set only on the first call, so a later Init keeps the
        // current strip order.
        if (manager == null)
        {
            manager = SoftManager.Singleton();
        }

        base.Init();

        if (Texture_Obj == null)
        {
            Texture_Obj = new GameObject[ImageList.Length];
            for (int i = 0; i < ImageList.Length; i++)
            {
                Texture_Obj[i] = ImageList[i].gameObject;
            }
        }

        // The picture panel stays hidden until MoveInLate shows it and resets its scroll position.
        panelTexture.gameObject.SetActive(false);
    }

    public override void UpdateInfo()
    {
        // ResetNull sets curID to 0, so the ResetFrame it calls only relays out the frames; curID
        // takes the entry ID right after.
        ResetNull();

        curID = SoftGlobal.curGoodsID;

        // The DownLoad pause is lifted in LoadGoodsOver, whatever the result code.
        manager.GetPause().SetPause(PauseType.DownLoad);
        LoadingManager.LoadGoodsInfo(LoadGoodsOver, SoftGlobal.curGoodsID);
    }

    void LoadGoodsOver(int code)
    {
        manager.GetPause().CancelPause(PauseType.DownLoad);

        // Code 1 is the only success; any other code shows SoftDefault.defaultGoods instead.
        if (code == 1)
        {
            data = SoftGlobal.curGoods;
            SoftGlobal.SetGoodsData(SoftGlobal.curGoods);

            // The club named by the entry's address becomes the current club only when it is
            // found; otherwise the previous curClub stays.
            AssociationData club_data = SoftGlobal.GetClubData(SoftGlobal.curGoods.address);
            if(club_data != null)
            {
                SoftGlobal.curClub = club_data;
            }
        }
        else
        {
            data = SoftDefault.defaultGoods;
        }

        ResetInfo();
    }

    public override void ResetNull()
    {
        curID = 0;

        label_check.text = string.Empty;

        label_type.text = string.Format(SoftString.DefaultGoods.Kind, SoftString.DefaultGoods.Kind_selector[1]);
        label_info.text = "Loading...";
        label_price.text = string.Empty;
        label_owner.text = "Loading...";
        label_time.text = string.Empty;
        label_describe.text = "Loading...";

        // Contact rows are hidden through their parent objects until ResetInfo knows how many
        // contacts there are.
        for (int i = 0; i < label_contacts.Length; i++)
        {
            label_contacts[i].transform.parent.gameObject.SetActive(false);
        }

        tex_owner.mainTexture = SoftDefault.GetDefaultFace();
        for (int i = 0; i < ImageList.Length; i++)
        {
            ImageList[i].mainTexture = SoftDefault.GetComicPoster();
        }
        albumList.Clear();

        ResetFrame();
    }

    public void ResetInfo()
    {
        // NULL and CHECK both show the checking notice; any status not listed here clears the
        // notice.
        if (data.status == EGoodsStatus.NULL)
        {
            label_check.text = SoftString.DefaultMarket.Checking;
        }
        else if (data.status == EGoodsStatus.CHECK)
        {
            label_check.text = SoftString.DefaultMarket.Checking;
        }
        else if (data.status == EGoodsStatus.REJECT)
        {
            label_check.text = SoftString.DefaultMarket.Reject;
        }
        else if(data.status == EGoodsStatus.Obsolete)
        {
            label_check.text = SoftString.DefaultMarket.Obsolete;
        }
        else
        {
            label_check.text = string.Empty;
        }

        // The type's enum value indexes Kind_selector directly, so the array needs an entry for
        // every EGoodsType value.
        label_type.text = string.Format(SoftString.DefaultGoods.Kind, SoftString.DefaultGoods.Kind_selector[(int)data.type]);
        label_info.text = data.title;
        label_price.text = string.Format(SoftString.DefaultGoods.Price, data.price);
        label_owner.text = data.owner;
        label_time.text = data.time;
        label_describe.text = data.describe;

        // Fills one label per parsed contact; contacts beyond label_contacts are dropped.
        ContactData[] contacts = TextPrase.PraseContact(data.contacts);
        for (int i = 0; i < contacts.Length && i < label_contacts.Length; i++)
        {
            label_contacts[i].text = string.Format(SoftString.DefaultGoods.Contact, contacts[i].title, contacts[i].info);
        }
        // A second pass shows one row per parsed contact and hides the rest; for example, 2
        // contacts and 4 labels show rows 0 and 1 and hide rows 2 and 3.
        for (int i = 0; i < label_contacts.Length; i++)
        {
            if (i < contacts.Length)
            {
                label_contacts[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                label_contacts[i].transform.parent.gameObject.SetActive(false);
            }
        }

        // The editor link is offered to the entry's owner or to the master of the club named by
        // the entry's address.
        if (data.owner.Equals(SoftGlobal.userInfo.name) || SoftGlobal.IsClubMaster(SoftGlobal.userInfo.name, data.address))
        {
            manager.GetLink().ShowEditor(true);
        }
        else
        {
            manager.GetLink().ShowEditor(false);
        }

        // With curID above zero, this relayout also starts the view report and the image loads.
        ResetFrame();
    }

    private void ResetFrame()
    {
        // Both frames are resized before table_root is asked to reposition, so the table lays out
        // their new sizes.
        SoftGlobal.ResetFrame(sp_contact.transform, sp_contact.transform.parent.parent, 30, 100, 0);
        SoftGlobal.ResetFrame(sp_describe.transform, sp_describe.transform.parent.parent, 30, 100, 0);
        table_root.repositionNow = true;

        if (curID > 0)
        {
            // The view report's reply is only logged.
            manager.net.UpdateGoodsHot(data.ID, UpdateGoodHotOver);
            LoadImage();
        }
    }

    void UpdateGoodHotOver(string txt)
    {
        Debuger.Log("Updata Good Hot Over: " + txt);
    }

    /// <summary>
    /// 只加载头像.
    /// </summary>
    private void LoadImage()
    {
        if (tex_owner != null)
        {
            GameObject pic = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            // The face is loaded by the owner's name rather than by a path.
            pic.GetComponent<ImageLoaderWT>().LoadImageByName(data.owner, tex_owner, null);
        }
        // The album for curID is requested with EInfoType.GoodsEditor, and the reply goes to
        // LoadAlbumOver.
        manager.net.AlbumGetImage(LoadAlbumOver, curID, EInfoType.GoodsEditor);
    }

    /// <summary>
    /// 响应查看图片.
    /// </summary>
    /// <param name="go"></param>
    public void OnViewImage(GameObject go)
    {
        // The first three characters of the clicked object's name are its album index, as set by
        // MoveOut and RecycleList; for example, "004_ImageAlbum" gives 4.
        int index = int.Parse(go.name.Substring(0, 3));
        // An index past the album is clamped to the last picture; with an empty album it becomes
        // -1 and the click is ignored.
        if (index >= albumList.Count)
        {
            index = albumList.Count - 1;
        }
        if (index < 0)
        {
            return;
        }

        // The viewer gets the info type of the open window; from any other window it is not reset,
        // though the window still switches to ViewImage.
        if (manager.curWindowType == WindowType.GoodsPost)
        {
            manager.panelViewImage.info.ResetData(EInfoType.GoodsPost, index, albumList);
        }
        else if (manager.curWindowType == WindowType.GoodsEditor)
        {
            manager.panelViewImage.info.ResetData(EInfoType.GoodsEditor, index, albumList);
        }
        else if (manager.curWindowType == WindowType.GoodsInfo)
        {
            manager.panelViewImage.info.ResetData(EInfoType.GoodsInfo, index, albumList);
        }
        manager.curWindowType = WindowType.ViewImage;
    }

    /// <summary>
    /// 加载图片相册结束.
    /// </summary>
    /// <param name="txt"></param>
    private void LoadAlbumOver(string txt)
    {
        Debuger.Log("  Load  Image  Billboard  Over   : " + txt);

        albumList.Clear();

        // A reply shorter than 10 characters counts as no album: one entry with an empty path
        // keeps albumList non-empty, so one strip object stays shown with the poster placeholder.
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

        // Objects with an album entry go under centerShow and the rest under centerHide, each
        // placed i screen widths to the right; if SoftWidth were 720, the third object would sit
        // at x 1440.
        for (int i = 0; i < Texture_Obj.Length; i++)
        {
            if (i < albumList.Count)
            {
                Texture_Obj[i].SetActive(true);
                Texture_Obj[i].transform.parent = centerShow.transform;
            }
            else
            {
                Texture_Obj[i].SetActive(false);
                Texture_Obj[i].transform.parent = centerHide.transform;
            }

            Texture_Obj[i].transform.localPosition = new Vector3(i * SoftGlobal.SoftWidth, 0, 0);
        }
        // The first object's picture is loaded directly, and SetImage then fills every ImageList
        // texture from albumList by position.
        SetSingleImage(Texture_Obj[0], 0);

        SetImage();
    }

    /// <summary>
    /// 设置图片.
    /// </summary>
    private void SetImage()
    {
        for (int i = 0; i < ImageList.Length; i++)
        {
            if (albumList.Count > i)
            {
                // Only paths containing ".png" are loaded; any other path, or a slot past the
                // album's end, gets the poster placeholder.
                if (albumList[i].ImagePath.Contains(".png") && ImageList[i] != null)
                {
                    GameObject pic = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
                    pic.GetComponent<ImageLoaderWT>().LoadImage(albumList[i].ImagePath, ImageList[i], EImageType.GoodAlbumThumb, null);
                }
                else
                {
                    ImageList[i].mainTexture = SoftDefault.GetComicPoster();
                }
            }
            else
            {
                ImageList[i].mainTexture = SoftDefault.GetComicPoster();
            }
        }
    }

    /// <summary>
    /// 超过三张图片进行复用.
    /// </summary>
    public void Recenter()
    {
        centerObj = centerChild.centeredObject;
        // The centred object's name prefix gives the album index now in the centre.
        int index = int.Parse(centerObj.name.Substring(0, 3));
        // Objects are recycled only when the album has more pictures than the strip has objects;
        // otherwise every picture already has its own object.
        if (albumList.Count > Texture_Obj.Length)
        {
            //选择中心发生变化的时候，才选择重排图片组
            RecycleList(index);
        }

        // The centred picture is reloaded into a strip slot: the last shown object for the last
        // picture, the first object for the first picture, and the object at index 1 for any other
        // picture.
        if (index >= albumList.Count - 1)
        {
            SetSingleImage(Texture_Obj[centerShow.transform.childCount - 1], index);
        }
        else if (index <= 0)
        {
            SetSingleImage(Texture_Obj[0], index);
        }
        else
        {
            SetSingleImage(Texture_Obj[1], index);
        }
    }

    /// <summary>
    /// 是否需要复用图片.
    /// </summary>
    /// <param name="centerIndex"></param>
    /// <returns></returns>
    private bool CheckRecycleList(int centerIndex)
    {
        int albumCount = albumList.Count;
        // Returns false for a step beside either end of the album, where the strip must not move:
        // going right from 0 or from count-2, or going left from count-1 or from 1. For example,
        // with 5 pictures and 3 objects, centring 1 after 0 only advances picIndex, while centring
        // 2 after 1 recycles an object.
        if ((centerIndex > picIndex && picIndex == albumCount - 2) ||
            (centerIndex > picIndex && picIndex == 0) ||
            (centerIndex < picIndex && picIndex == albumCount - 1) ||
            (centerIndex < picIndex && picIndex == 1))
        {
            //PicIndex的变化为标记是否对图片节点进行回收利用
            return false;
        }
        return true;
    }

    /// <summary>
    /// 重设图片排布.
    /// </summary>
    /// <param name="centerIndex"></param>
    private void RecycleList(int centerIndex)
    {
        int index = 0;
        GameObject curGo;
        int maxLen = Texture_Obj.Length;
        // Moving right, each recycling step takes the leftmost object, moves it maxLen widths to
        // the right, adds maxLen to its name prefix and rotates Texture_Obj left so it becomes the
        // last; with 3 objects, "000" at x 0 becomes "003" at 3 widths.
        while (picIndex < centerIndex)
        {
            if (!CheckRecycleList(centerIndex))
            {
                picIndex++;
                continue;
            }
            picIndex++;
            curGo = Texture_Obj[0];
            curGo.transform.localPosition += new Vector3(maxLen * SoftGlobal.SoftWidth, 0, 0);
            index = int.Parse(curGo.name.Substring(0, 3));

            // The new prefix is written with three digits, matching the Substring(0, 3) reads
            // elsewhere.
            curGo.name = curGo.name.Replace(curGo.name.Substring(0, 3), string.Format("{0:D3}", (index + maxLen)));
            for (int i = 0; i < Texture_Obj.Length; i++)
            {
                if (i != Texture_Obj.Length - 1)
                {
                    Texture_Obj[i] = Texture_Obj[i + 1];
                }
                else
                {
                    Texture_Obj[i] = curGo;
                }
            }
            // The moved object shows the poster until Recenter loads its picture.
            curGo.GetComponentInChildren<UITexture>().mainTexture = SoftDefault.GetComicPoster();
        }

        // Moving left mirrors this: the rightmost object moves maxLen widths to the left, its
        // prefix drops by maxLen, and Texture_Obj rotates right so it becomes the first.
        while (picIndex > centerIndex)
        {
            if (!CheckRecycleList(centerIndex))
            {
                picIndex--;
                continue;
            }
            picIndex--;
            curGo = Texture_Obj[maxLen - 1];
            curGo.transform.localPosition -= new Vector3(maxLen * SoftGlobal.SoftWidth, 0, 0);
            index = int.Parse(curGo.name.Substring(0, 3));
            curGo.name = curGo.name.Replace(curGo.name.Substring(0, 3), string.Format("{0:D3}", (index - maxLen)));
            for (int i = 0; i < Texture_Obj.Length; i++)
            {
                if (maxLen - i - 1 > 0)
                {
                    Texture_Obj[maxLen - i - 1] = Texture_Obj[maxLen - i - 2];
                }
                else
                {
                    Texture_Obj[maxLen - i - 1] = curGo;
                }
            }
            curGo.GetComponentInChildren<UITexture>().mainTexture = SoftDefault.GetComicPoster();
        }
    }

    /// <summary>
    /// 加载单个图片.
    /// </summary>
    /// <param name="target"></param>
    /// <param name="index"></param>
    private void SetSingleImage(GameObject target, int index)
    {
        // GetComponentInChildren also checks the target itself, and the Texture_Obj entries are
        // the ImageList objects.
        UITexture tex = target.GetComponentInChildren<UITexture>();
        if (albumList.Count > index)
        {
            if (albumList[index].ImagePath.Contains(".png"))
            {
                GameObject pic = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
                pic.GetComponent<ImageLoaderWT>().LoadImage(albumList[index].ImagePath, tex, EImageType.GoodAlbumThumb, null);
            }
            else
            {
                tex.mainTexture = SoftDefault.GetComicPoster();
            }
        }
        else
        {
            tex.mainTexture = SoftDefault.GetComicPoster();
        }
    }

    public override void MoveOut()
    {
        // Puts the strip back in the starting order and names that Recenter and OnViewImage
        // expect: each ImageList object goes under centerShow at i screen widths, named with its
        // index as three digits, for example "001_ImageAlbum".
        picIndex = 0;
        for (int i = 0; i < Texture_Obj.Length; i++)
        {
            Texture_Obj[i] = ImageList[i].gameObject;
            Texture_Obj[i].transform.parent = centerShow.transform;
            Texture_Obj[i].transform.localPosition = new Vector3(i * SoftGlobal.SoftWidth, 0, 0);
            Texture_Obj[i].name = string.Format("{0:D3}", i) + "_ImageAlbum";
        }

        base.MoveOut();
    }

    public override void MoveInLate()
    {
        panelTexture.gameObject.SetActive(true);
        // The scroll view is shown and returned to its origin, with zero clip offset and zero
        // position, so the object at x 0 is in view first.
        manager.GetScrollAdaptor().ResetScrollViewX(panelTexture);
        panelTexture.panel.clipOffset = Vector2.zero;
        panelTexture.transform.localPosition = Vector3.zero;

        base.MoveInLate();
    }

    /// <summary>
    /// 将联系方式复制到剪切板.
    /// </summary>
    /// <param name="go"></param>
    public void SaveContactToClipboard(GameObject go)
    {
        string info = string.Empty;
        //按钮的名字就是Label的序列，直接通过名字查找信息
        int num = int.Parse(go.name.Substring(0, 1));
        info = label_contacts[num - 1].text;

        // Only the text between the first ':' and any second ':' is copied, with spaces removed; a
        // label without ':' copies nothing and shows no toast.
        string[] str = info.Split(':');
        if (str.Length >= 2)
        {
            //剪切板
            info = str[1];
            TextPrase.Clipboard(info.Replace(" ", string.Empty));

            //提示框
            string tip = string.Format(SoftString.FormatClipboard, info);
            manager.GetWindowTips().ShowToast(tip);
        }
    }

    /// <summary>
    /// 打开个人信息界面.
    /// </summary>
    public void OnUserInfoOpen()
    {
        // The other user is given only by name, with the ID reset to 0, before the window switches
        // to the user view.
        SoftGlobal.otherUser.ID = 0;
        SoftGlobal.otherUser.name = data.owner;
        manager.curWindowType = WindowType.UserView;
    }
}
