using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// List of users: the members of an event or club, or the nearby players of Summon, chosen by
// SoftGlobal.userListType when a load starts. Loads go through LoadingManager.LoadUserExList into
// SoftGlobal.userInfoExList; each user is shown as a clone of the row template item, one line of
// text in its UILabel, stacked downwards under this object.
public class UserInfoExList : MonoBehaviour
{
    public GameObject item;
    public int itemHeight = 100;

    //对象池
    private SoftManager manager;
    private EInfoType listType = EInfoType.Null;
    //0 normal, 1 easy: no pause and at most 4 rows
    private int mode;
    private Action<int> onLoadDataOver;
    private float m_listHeight;
    private const int offset = 2;

    private List<GameObject> itemList = new List<GameObject>();

    public void Init()
    {
        mode = 0;
        manager = SoftManager.Singleton();
        item.SetActive(false);
    }

    public void ResetNull()
    {
        Clear();
        m_listHeight = 0;
    }

    public void UpdateInfo(Action<int> act)
    {
        mode = 0;
        LoadData(act, 0);
    }

    // 加载用户列表，简易方式（无暂停，最多4条）
    public void UpdateEasy(Action<int> act)
    {
        mode = 1;
        LoadData(act, 0);
    }

    public void UpdateSearchInfo(Action<int> act, int roleID)
    {
        mode = 0;
        LoadData(act, roleID);
    }

    // The list comes already sorted by the caller; the rows show every sort key.
    public void SortInfo(List<UserInfoEx> list, ESortType type)
    {
        ShowList(list);
    }

    // 0 in a field of the selector means any value.
    public void SetInfo(List<UserInfoEx> list, SelectFliter selector)
    {
        List<UserInfoEx> result = new List<UserInfoEx>();
        foreach (UserInfoEx ex in list)
        {
            if (selector.gender != 0 && ex.userInfo.gender != selector.gender)
                continue;
            string career = ex.userInfo.career;
            if (selector.roleType != 0 && SoftGlobal.GetRoleType(career) != selector.roleType)
                continue;
            if (selector.roleIndex != 0 && SoftGlobal.GetRoleID(career) != selector.roleIndex)
                continue;
            result.Add(ex);
        }
        ShowList(result);
    }

    public float GetListHeight()
    {
        return m_listHeight;
    }

    // userDateFindByType: dataType 0 = members of (hobbyID, hobbyType 1 event / 2 club), 1 = nearby
    // users by distance, 2 = by level, 3 = users of role roleID.
    private void LoadData(Action<int> act, int roleID)
    {
        int hobbyID = 0;
        int hobbyType = 0;
        int dataType = 0;
        switch (SoftGlobal.userListType)
        {
            case EInfoType.ComicMember:
                hobbyID = SoftGlobal.curComic.ID;
                hobbyType = 1;
                break;
            case EInfoType.ClubMember:
                hobbyID = SoftGlobal.curClub.ID;
                hobbyType = 2;
                break;
            case EInfoType.Summon:
                dataType = 1;
                break;
            case EInfoType.SummonLv:
                dataType = 2;
                break;
            case EInfoType.SummonUser:
                dataType = 3;
                break;
            default:
                Debuger.LogWarning("Error Info Type.");
                return;
        }
        listType = SoftGlobal.userListType;
        onLoadDataOver = act;
        if (mode != 1)
        {
            manager.GetPause().SetPause(PauseType.DownLoad);
        }
        LoadingManager.LoadUserExList(LoadOver, SoftGlobal.userInfo.ID, hobbyID, hobbyType, roleID, dataType);
    }

    private void LoadOver(int code)
    {
        if (mode != 1)
        {
            manager.GetPause().CancelPause(PauseType.DownLoad);
        }
        ShowList(SoftGlobal.userInfoExList);
        if (onLoadDataOver != null)
        {
            onLoadDataOver(code);
        }
    }

    private void Clear()
    {
        foreach (GameObject go in itemList)
        {
            go.SetActive(false);
            Destroy(go);
        }
        itemList.Clear();
    }

    private void ShowList(List<UserInfoEx> list)
    {
        Clear();
        int floor = 0;
        int height = 0;
        foreach (UserInfoEx ex in list)
        {
            GameObject go = Instantiate(item) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0f, -height, 0f);
            // Number prefix keeps the rows in list order.
            go.name = floor++ + "_" + item.name;
            go.SetActive(true);
            go.GetComponentInChildren<UILabel>().text = GetRowText(ex);
            itemList.Add(go);
            height += itemHeight + offset;

            if (mode == 1 && floor > 3)
                break;
        }
        m_listHeight = floor > 0 ? height - offset : 0;
    }

    // Members: name, career and their words for this event or club. Summon: name, career, level,
    // distance and liveness.
    private string GetRowText(UserInfoEx ex)
    {
        UserInfo user = ex.userInfo;
        StringBuilder buffer = new StringBuilder();
        buffer.Append(user.name).Append("  ").Append(user.career);
        if (listType == EInfoType.ComicMember || listType == EInfoType.ClubMember)
        {
            string words = GetWords(ex);
            if (!string.IsNullOrEmpty(words))
                buffer.Append("  ").Append(words);
        }
        else
        {
            buffer.AppendFormat("  {0}:{1}  {2}:{3}  {4}:{5}", SoftString.Level, GetLevel(ex),
                SoftString.Distance, GetDistance(user), SoftString.Liveness, user.HP);
        }
        return buffer.ToString();
    }

    private string GetWords(UserInfoEx ex)
    {
        int hobbyType = listType == EInfoType.ComicMember ? 1 : 2;
        int hobbyID = listType == EInfoType.ComicMember ? SoftGlobal.curComic.ID : SoftGlobal.curClub.ID;
        foreach (UserHobby hobby in ex.userHobbies)
        {
            if (hobby.hobbyID == hobbyID && hobby.hobbyType == hobbyType)
                return hobby.words;
        }
        return string.Empty;
    }

    // The level of the role named by the career, as UserExComparer sorts it.
    private string GetLevel(UserInfoEx ex)
    {
        int roleID = SoftGlobal.GetRoleID(ex.userInfo.career);
        foreach (RoleInfo role in ex.userRoles)
        {
            if (role.roleID == roleID)
                return role.roleLevel.ToString();
        }
        return "0";
    }

    // Same rule as the event and club cards: " ?km" without a position on either side, capped at 99.
    private string GetDistance(UserInfo user)
    {
        if (user.coordinate[0] < 0 || SoftGlobal.locationCoordinate[0] < 0)
            return " ?km";
        double distance = SoftGlobal.GetDistance(SoftGlobal.locationCoordinate[0], SoftGlobal.locationCoordinate[1],
            user.coordinate[0], user.coordinate[1]);
        if (distance > 99)
            return ">99km";
        return distance.ToString("f1") + "km";
    }
}
