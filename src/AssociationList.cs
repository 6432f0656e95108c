/*
 * Builds the club list screen from global club data. Init makes four groups: index 0 holds top
 * clubs, 1 all listed clubs, 2 the user's clubs, and 3 a derived view filled by the near, type,
 * hot and new handlers. PreMoveIn downloads club data under a pause, and LoadList waits for global
 * initialisation before refilling groups 0 to 2. ResetTable then shows the group or groups chosen
 * by listIndex and stacks the tables vertically. Mode 0 shows the user's clubs, mode 1 the top and
 * full lists, and mode 2 the derived group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssociationList : MonoBehaviour
{
    public UITexture textureAD;
    public AssociationTable[] tableList; //2个Table
    public List<AssociationData>[] groupList;

    private SoftManager manager;
    public int listIndex;

    public UIScrollView scrollView;

    public void Init()
    {
        if (SoftGlobal.userInfo.ID == 0)
        {
            // Users with ID 0 start on the top and full lists; others start on their own clubs.
            this.listIndex = 1;
        }
        else
        {
            this.listIndex = 0;
        }
        this.manager = SoftManager.Singleton();
        groupList = new List<AssociationData>[4];
        for (int i = 0; i < groupList.Length; i++)
        {
            groupList[i] = new List<AssociationData>();
        }

        if (scrollView == null)
        {
            scrollView = GetComponentInChildren<UIScrollView>();
        }
    }

    //ADImage
    void Update()
    {

    }
    public void OnAD()
    {
        SoftGlobal.curADName = SoftGlobal.writingHead.name[1];
        // Keeps only the text after the last "/". With no "/", LastIndexOf gives -1, so the whole
        // name is kept.
        SoftGlobal.curADName = SoftGlobal.curADName.Substring(SoftGlobal.curADName.LastIndexOf("/") + 1);
        SoftGlobal.curADType = EInfoType.Club;
        manager.curWindowType = WindowType.Writing;
    }


    //外界调用 
    public void PreMoveIn()
    {
        // Mode 2 falls back to mode 1 before a reload, because LoadList does not keep group 3's
        // contents.
        listIndex = listIndex <= 1 ? listIndex : 1;
        this.manager.GetPause().SetPause(PauseType.DownLoad);
        LoadingManager.LoadAssociationData(LoadAssociationOver);
    }
    private void LoadAssociationOver(int code)
    {
        this.manager.GetPause().CancelPause(PauseType.DownLoad);
        if (code != 1)
        {
            manager.GetWindowTips().ShowError(code);
        }
        else
        {
            StartCoroutine(LoadList());
        }
    }

    public IEnumerator LoadList()
    {
        // Polls every 0.1 seconds until SoftGlobal.initFirst is cleared, so the club ID lists and
        // clubData are read only after that.
        while (SoftGlobal.initFirst)
        {
            yield return new WaitForSeconds(0.1f);
        }
        groupList[0].Clear();
        groupList[1].Clear();
        groupList[2].Clear();
        groupList[3].Clear();
        for (int i = 0; i < SoftGlobal.clubListID.Count; i++)
        {
            groupList[1].Add(SoftGlobal.clubData[SoftGlobal.clubListID[i]]); 
        }
        for (int i = 0; i < SoftGlobal.clubTopID.Count; i++)
        {
            groupList[0].Add(SoftGlobal.clubData[SoftGlobal.clubTopID[i]]);
        }
        for (int i = 0; i < SoftGlobal.clubUserID.Count; i++)
        {
            groupList[2].Add(SoftGlobal.clubData[SoftGlobal.clubUserID[i]]);
        }
        ResetTable();
    }

    public void ResetTable()
    {
        this.scrollView.restrictWithinPanel = true;

        tableList[0].Clear();
        tableList[1].Clear();
        // The top table is shown only in mode 1; in other modes the second table shows the chosen
        // group.
        tableList[0].gameObject.SetActive(listIndex == 1 ? true : false);
        tableList[1].gameObject.SetActive(true);
        if (listIndex == 0)
        {
            tableList[1].lableTitle.text = SoftString.DefaultClub.ListLabel[2];
            tableList[1].Create(groupList[2]);
        }
        else if (listIndex == 1)
        {
            tableList[0].Create(groupList[0]);
            tableList[0].lableTitle.text = SoftString.DefaultClub.ListLabel[0];
            tableList[1].Create(groupList[1]);
            tableList[1].lableTitle.text = SoftString.DefaultClub.ListLabel[1];
        }
        else
        {
            tableList[1].Create(groupList[3]);
            tableList[1].lableTitle.text = SoftString.DefaultClub.ListLabel[3];
        }
        // Tables are stacked downwards by their widget heights. In mode 1 any table shorter than
        // 300 gets 300 more spacing.
        float deltaY = 0f;
        float deltaH = 0f;
        for (int i = 0; i < tableList.Length; i++)
        {
            tableList[i].transform.localPosition = new Vector3(0, deltaY, 0);
            deltaH = SoftGlobal.WidgetSize(tableList[i].transform).y;
            if (deltaH < 300 && listIndex == 1)
            {
                deltaH += 300;
            }
            deltaY -= deltaH;
        }

        // Clears the pause set by PreMoveIn; the call has no effect when no pause is pending.
        this.manager.GetPause().CancelPause(PauseType.DownLoad);

        manager.panelMain.dragPanelY[2].Press(false);
    }


    #region 按钮响应
    public void ChangeList()
    {
        // Switches between modes 0 and 1, and mode 2 returns to 1.
        listIndex = listIndex <= 1 ? 1 - listIndex : 1;
        ResetTable();
    }

    public void ChangeNear()
    {
        listIndex = 2;
        GetNearDistance();
        SearchNear();
        ResetTable();
    }
    //计算各社团与你的距离
    private void GetNearDistance()
    {
        for (int i = 0; i < groupList[1].Count; i++)
        {
            // A negative coordinate on either side marks the distance as MaxDistance, which
            // AssociationBrief shows as " ?km".
            if (groupList[1][i].coordinate[0] < 0 || SoftGlobal.locationCoordinate[0] < 0)
            {
                groupList[1][i].distance = SoftGlobal.MaxDistance;
            }
            else
            {
                groupList[1][i].distance = SoftGlobal.GetDistance(SoftGlobal.locationCoordinate[0], SoftGlobal.locationCoordinate[1], groupList[1][i].coordinate[0], groupList[1][i].coordinate[1]);
            }
        }
    }

    //距离远近排序
    private void SearchNear()
    {
        List<AssociationData> nearList = groupList[3];
        AssociationData farthest;
        nearList.Clear();
        for (int i = 0; i < groupList[1].Count; i++)
        {
            nearList.Add(groupList[1][i]);
        }
        // Each pass takes the farthest entry from position i onward and moves it to the front. For
        // example, distances [1,3,2] become [3,1,2], then [2,3,1], then [1,2,3].
        for (int i = 0; i < nearList.Count; i++)
        {
            farthest = nearList[i];
            for (int j = i + 1; j < nearList.Count; j++)
            {
                if (i + 1 >= nearList.Count)
                {
                    break;
                }
                if (farthest.distance < nearList[j].distance)
                {
                    farthest = nearList[j];
                }
            }
            nearList.Remove(farthest);
            nearList.Insert(0, farthest);
        }
    }

    //按类型筛选
    public void ChangeType(int type)
    {
        listIndex = 2;
        List<AssociationData> typeList = groupList[3];
        typeList.Clear();
        for (int i = 0; i < groupList[1].Count; i++)
        {
            if (groupList[1][i].type == type)
            {
                typeList.Add(groupList[1][i]);
            }
        }
        ResetTable();
    }

    //根据战力排序
    public void ChangeHot()
    {
        listIndex = 2;
        AssociationData node;
        List<AssociationData> hotList = groupList[3];
        hotList.Clear();
        for (int i = 0; i < groupList[1].Count; i++)
        {
            hotList.Add(groupList[1][i]);
        }
        // Exchange sort in descending ATK. Whenever a later entry is stronger, it swaps into
        // position i. For example, [5,9,7] becomes [9,5,7] and then [9,7,5].
        for (int i = 0; i < hotList.Count - 1; i++)
        {
            node = hotList[i];
            for (int j = i + 1; j < hotList.Count; j++)
            {
                if (node.ATK < hotList[j].ATK)
                {
                    node = hotList[j];
                    hotList[j] = hotList[i];
                    hotList[i] = node;
                }
            }
        }
        ResetTable();
    }

    public void ChangeNew()
    {
        listIndex = 2;
        // Copies the full list into group 3 in its received order.
        List<AssociationData> newList = groupList[3];
        newList.Clear();
        for (int i = 0; i < groupList[1].Count; i++)
        {
            newList.Add(groupList[1][i]);
        }
        ResetTable();
    }
    #endregion

}
