/*
 * Lists market entries in two columns. UpdateInfo picks the open market or the current club's
 * market from the open window, clears the cards and loads the list, and GetMarketDataOver shows
 * SoftGlobal.goodsData through ResetInfo. ChangeMy and ChangeType rebuild the cards from a
 * filtered copy of that list. Cards are taken from GamePoolManager and returned through
 * prefabList, so ClearTable runs before each rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoMarket : InfoBasePanel
{
    #region UI 状态
    public UITexture tex_AD;
    #endregion

    #region 数据变量
    SoftManager manager;

    List<GoodsData> marketData;
    #endregion
    public GameObject goodsRoot1;
    public GameObject goodsRoot2;
    List<GameObject> prefabList = new List<GameObject>();


    public override void Init()
    {
        // The ad stays unclickable until LoadImage starts loading its picture.
        tex_AD.GetComponent<Collider>().enabled = false;
        manager = SoftManager.Singleton();
        base.Init();
    }

    public override void UpdateInfo()
    {
        // The open market uses ID 0, and a club market uses the current club's ID.
        if (manager.curWindowType == WindowType.MarketBlack)
        {
            curID = 0;
            SoftGlobal.curMarketType = EInfoType.MarketBlack;
        }
        else if (manager.curWindowType == WindowType.MarketWhite)
        {
            curID = SoftGlobal.curClub.ID;
            SoftGlobal.curMarketType = EInfoType.MarketWhite;
        }

        ClearTable();
        manager.GetPause().SetPause(PauseType.DownLoad);
        GetMarketData();
    }

    private void GetMarketData()
    {
        if (manager.curWindowType == WindowType.MarketWhite)
        {
            LoadingManager.LoadMarketList(GetMarketDataOver, SoftGlobal.curClub.name);
        }
        else if (manager.curWindowType == WindowType.MarketBlack)
        {
            LoadingManager.LoadMarketList(GetMarketDataOver, string.Empty);
        }
    }

    private void GetMarketDataOver(int code)
    {
        // The result code is not checked; whatever SoftGlobal.goodsData holds is shown.
        manager.GetPause().CancelPause(PauseType.DownLoad);
        marketData = SoftGlobal.goodsData;
        ResetInfo();
    }

    public override void ResetNull()
    {
        ClearTable();

        base.ResetNull();
    }

    private void ClearTable()
    {
        for (int i = 0; i < prefabList.Count; i++)
        {
            GamePoolManager.GetInstance().ReduceObject(EGameProps.MarkGoods, prefabList[i]);
        }
        prefabList.Clear();
    }

    /// <summary>
    /// 根据数据重置UI.
    /// </summary>
    private void ResetInfo()
    {
        // After a load this is the shared list, so the default entry added when it is empty goes
        // into the global data too. The filters below show a copy of their own.
        if (marketData.Count <= 0)
        {
            marketData.Add(SoftDefault.defaultGoods);
        }

        ClearTable();

        GameObject Obj;
        int rowHeight = 630;

        for (int i = 0; i < marketData.Count; i++)
        {
            Obj = GamePoolManager.GetInstance().AddObject(EGameProps.MarkGoods, Vector3.one, Vector3.zero);
            // Even indexes go to goodsRoot2 and odd ones to goodsRoot1, and every two cards start
            // a new row 630 units lower; card 5 goes to goodsRoot1 at y -1260.
            if (i%2 == 0)
            {
                Obj.transform.parent = goodsRoot2.transform;
            }
            else
            {
                 Obj.transform.parent = goodsRoot1.transform;
            }    

            Obj.transform.localScale = Vector3.one;
            Obj.transform.localPosition = new Vector3(0, -(i/2) * rowHeight, 0);

            // The index prefix keeps card names distinct and in list order.
            Obj.name = i + "_" + Obj.name;

            prefabList.Add(Obj);
            Obj.GetComponent<GoodsBrief>().Init(marketData[i]);

        }
    }

    /// <summary>
    /// 加载图片数据.
    /// </summary>
    private void LoadImage()
    {
        // The ad path is the third writingHead name with ".png" appended, so only the tex_AD null
        // check can skip loading.
        string adImagePath = SoftGlobal.writingHead.name[2] + ".png";

        if (adImagePath.Contains(".png") && tex_AD != null)
        {
            tex_AD.GetComponent<Collider>().enabled = true;
            GameObject pic = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            pic.GetComponent<ImageLoaderWT>().LoadImage(adImagePath, tex_AD, EImageType.GoodImage, null);
        }
    }

    /// <summary>
    /// 修改为我发布的信息.
    /// </summary>
    public void ChangeMy()
    {
        //实例一个新的内存地址，防止Clear之后覆盖原始数据存储
        marketData = new List<GoodsData>();

        //将所有的个人信息提取出来
        for (int i = 0; i < SoftGlobal.goodsData.Count; i++)
        {
            // Entries are matched against the logged-in user by owner name; with no match,
            // ResetInfo shows the default entry in this copy.
            if (SoftGlobal.goodsData[i].owner.Equals(SoftGlobal.userInfo.name))
            {
                marketData.Add(SoftGlobal.goodsData[i]);
            }
        }

        ResetInfo();
    }

    /// <summary>
    /// 修改为只显示某类物品.
    /// </summary>
    /// <param name="type"></param>
    public void ChangeType(EGoodsType type)
    {
        //实例一个新的内存地址，防止Clear之后覆盖原始数据存储
        marketData = new List<GoodsData>();

        for (int i = 0; i < SoftGlobal.goodsData.Count; i++)
        {
            // Only entries of the given type are kept; with none, the default entry is added to
            // this copy and shown.
            if (SoftGlobal.goodsData[i].type == type)
            {
                marketData.Add(SoftGlobal.goodsData[i]);
            }
        }

        ResetInfo();
    }


    public void OnAD()
    {
        SoftGlobal.curADName = SoftGlobal.writingHead.name[2];
        // Only the part after the last '/' is kept as the ad name; a name without '/' stays whole,
        // since LastIndexOf returns -1.
        SoftGlobal.curADName = SoftGlobal.curADName.Substring(SoftGlobal.curADName.LastIndexOf("/") + 1);
        SoftGlobal.curADType = EInfoType.MarketBlack;
        manager.curWindowType = WindowType.Writing;
    }
}
