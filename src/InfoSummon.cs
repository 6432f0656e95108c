/*
 * Fetches a list of summon users through info, keeps a local copy in fliterList, and lets header
 * buttons reload it by mode while list buttons sort or filter that copy. Every reload goes through
 * info.UpdateInfo or UpdateSearchInfo with UpdateOver as the callback, and UpdateOver copies
 * SoftGlobal.userInfoExList into fliterList. Sorting and filtering only work on that copy, so they
 * reflect the last completed load. SoftGlobal.needInitSummon gates the reload in UpdateInfo, while
 * the Findby methods always reload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfoSummon : InfoBasePanel
{
    //内容模块  
    public UserInfoExList info;//召唤信息列表 
    //对象池
    private SoftManager manager;
    //控制滑动条（刷新过程中要禁用）  
    public UIScrollView scrollView;
    //召唤筛选结果 
    private List<UserInfoEx> fliterList = new List<UserInfoEx>();

    void Start()
    {
    }

    void Update()
    {
    }

    public override void Init()
    {
        // Falls back to the first UIScrollView under this panel when none was assigned.
        if (scrollView == null)
        {
            scrollView = this.GetComponentInChildren<UIScrollView>();
        }
        //对象池
        manager = SoftManager.Singleton();
        info.Init();
    }

    public override void ResetNull()
    {
        curID = -1;

        // The list is cleared only when a fresh load is pending; otherwise the earlier results
        // stay for the next UpdateInfo.
        if (SoftGlobal.needInitSummon == true)
        {
            info.ResetNull();
        }
    }

    /**
     <summary> 更新信息列表  </summary>
    */
    public override void UpdateInfo()
    {
        scrollView.restrictWithinPanel = true;
        //左上角类型置为Summon
        SoftGlobal.userListType = EInfoType.Summon;
        //current ID置为-1 
        curID = -1;

        // When the flag is false the panel keeps what was loaded before, and fliterList is left as
        // it is.
        if (SoftGlobal.needInitSummon == true)
        {
            info.UpdateInfo(UpdateOver);
        }
    }

    ///<summary> 更新召唤表完成  </summary>
    private void UpdateOver(int state)
    {
        // Clearing the flag makes later UpdateInfo calls skip reloading until other code sets it
        // again.
        if (SoftGlobal.needInitSummon == true)
        {
            SoftGlobal.needInitSummon = false;
        }

        // Rebuilt as a separate list, so the Sort calls below reorder this panel's copy and not
        // SoftGlobal.userInfoExList.
        fliterList.Clear();
        foreach (UserInfoEx exInfo in SoftGlobal.userInfoExList)
        {
            fliterList.Add(exInfo);
        }
    }

    /*-------------Header Listener---------------*/
    //默认？的距离排序
    public void FindbyDistance()
    {
        SoftGlobal.userListType = EInfoType.Summon;
        curID = -1;
        // Unlike UpdateInfo, each Findby method reloads whatever needInitSummon is.
        info.UpdateInfo(UpdateOver);
    }

    ///<summary> 按照等级排序并显示  </summary>
    public void FindbyLv()
    {
        SoftGlobal.userListType = EInfoType.SummonLv;
        curID = -1;
        info.UpdateInfo(UpdateOver);
    }

    ///<summary> 按照职业排序并显示 </summary>
    public void FindbyRole(int roleID)
    {
        SoftGlobal.userListType = EInfoType.SummonUser;
        curID = -1;
        // roleID goes to the search request, and the results still reach fliterList through
        // UpdateOver.
        info.UpdateSearchInfo(UpdateOver, roleID);
    }

    /*-------------Header Listener END---------------*/

    /*-------------INFO Listener---------------*/
    ///<summary> 排序---等级 </summary>
    public void SortLv()
    {
        // The second comparer argument is true here and for liveness but false for distance. The
        // sorted list is then handed to info for display.
        UserExComparer comparer = new UserExComparer(UserExComparer.UserExSortType.Lv, true);
        fliterList.Sort(comparer);
        info.SortInfo(fliterList, ESortType.Lv);
    }

    ///<summary> 排序---距离 </summary>
    public void SortNear()
    {
        UserExComparer comparer = new UserExComparer(UserExComparer.UserExSortType.Near, false);
        fliterList.Sort(comparer);
        info.SortInfo(fliterList, ESortType.Distance);
    }

    ///<summary> 排序---活跃度 </summary>
    public void SortLiveness()
    {
        UserExComparer comparer = new UserExComparer(UserExComparer.UserExSortType.Liveness, true);
        fliterList.Sort(comparer);
        info.SortInfo(fliterList, ESortType.Liveness);
    }

    //筛选卡片
    public void Fliter(SelectFliter selector)
    {
        // The whole fliterList is passed along with the selector; the list is not reduced here.
        info.SetInfo(fliterList, selector);
    }
}
