/*
 * Decides which membership prompt to show for the current comic or club. UpdateMember records the
 * target ID and list type in SoftGlobal, then refreshes info. Its callback calls ShowPaw only when
 * the manager's current panel index is 0, and ShowPawLater calls ShowPaw after 0.2 seconds.
 * ShowPaw combines membership with the user's matching hobby entry to pick one prompt. OnDate and
 * OnUnDate send hobby updates through LoadingManager, and DateOver flags the list for this member
 * type for an update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserMember : MonoBehaviour {
    /// <summary>
    /// ID of the comic or club being shown; ResetNull sets it to -1.
    /// </summary>
    public int curID;
    public EInfoType memberType;

    public UserInfoExList info;

    private SoftManager manager;

    public UIScrollView scrollView;
	
	public void Init() {
        if (manager == null) {
            manager = SoftManager.Singleton();
        }

        info.Init();

        if (scrollView == null) {
            scrollView = this.GetComponentInChildren<UIScrollView>();
        }
    }

    public void ResetNull() {
        curID = -1;
        info.ResetNull();
    }

    public void UpdateMember() {
        scrollView.restrictWithinPanel = true;

        if (memberType == EInfoType.ComicMember) {
            curID = SoftGlobal.curComic.ID;
            SoftGlobal.userListType = EInfoType.ComicMember;
        }
        else if(memberType == EInfoType.ClubMember) {
            curID = SoftGlobal.curClub.ID;
            SoftGlobal.userListType = EInfoType.ClubMember;
        }

        // With NONE, curID and userListType keep their previous values and no refresh happens.
        if (memberType == EInfoType.NONE) {
            Debug.LogWarning("Error Info Type.");
            return;
        }

        info.UpdateInfo(this.UpdateOver);
    }

    void UpdateOver(int state) {
        if (manager.curPanel.curPanelIndex == 0) {
            ShowPaw();
        }
    }

    public void ShowPawLater() {
        StartCoroutine(WaitPaw());
    }

    IEnumerator WaitPaw() {
        yield return new WaitForSeconds(0.2f);
        ShowPaw();
    }

    void ShowPaw() {

        // Flag values: 0 shows nothing, 1 shows plamFoucsMember, 2 plamJoinMember, 3
        // plamDateMember, 4 plamUnDateMember.
        int flag = 0;

        //Common State.
        if (memberType == EInfoType.ComicMember) {
            if (!SoftGlobal.IsComicMember(SoftGlobal.curComic.ID)) {
                flag = 1;
            }
        }
        else if(memberType == EInfoType.ClubMember) {
            if (!SoftGlobal.IsClubMember(SoftGlobal.curClub.ID)) {
                flag = 2;
            }
        }
        else {
            Debug.LogWarning("Error Info Type.");
        }

        //UserHobby State
        UserInfoEx userInfoEx = SoftGlobal.GetUserInfoEx(SoftGlobal.userInfo.ID);
        UserHobby userHobby = null;

        if (userInfoEx != null) {
            if (userInfoEx.userHobbies != null) {
                // Takes the first hobby whose ID equals curID and whose hobbyType matches the
                // member type: 1 for comic, 2 for club.
                foreach (UserHobby hobby in userInfoEx.userHobbies) {
                    if (hobby.hobbyID == curID) {
                        if ((memberType == EInfoType.ComicMember && hobby.hobbyType == 1)
                            || (memberType == EInfoType.ClubMember && hobby.hobbyType == 2)) {

                            userHobby = hobby;
                            break;
                        }
                    }
                }
            }
        }

        
        // A matching hobby overrides the membership flag. infoState 1 gives 4, infoState 2 gives
        // 3, and any other state keeps the flag set above. Example: a comic non-member (flag 1)
        // with a matching hobby in state 1 ends on flag 4.
        if (userHobby != null) {
            if (userHobby.infoState == 1) {
                flag = 4;
            }
            else if (userHobby.infoState == 2) {
                flag = 3;
            }
        }
        else { //userhobby is null.
            // Without a hobby, a member (flag 0) gets flag 3, while non-members keep 1 or 2.
            if (flag == 0) {
                flag = 3;
            }
        }

        //Show Window
        if (flag == 0) {
        }
        else if(flag == 1) {
            manager.GetWindowPlam().SetWindowPlam(SoftString.plamButton.plamFoucsMember);
        }
        else if(flag == 2) {
            manager.GetWindowPlam().SetWindowPlam(SoftString.plamButton.plamJoinMember);
        }
        else if(flag == 3) {
            manager.GetWindowPlam().SetWindowPlam(SoftString.plamButton.plamDateMember);
        }
        else if (flag == 4) {
            manager.GetWindowPlam().SetWindowPlam(SoftString.plamButton.plamUnDateMember);
        } 
    }

    public void OnDate() {
        manager.GetWindowTips().ShowFliter(EGameProps.FliterPostYue, this.DateOK);
    }

    void DateOK(System.Object obj) {
        string text = obj as string;
        manager.GetPause().SetPause(PauseType.DownLoad);

        // A null or empty filter result is sent with state 2, the same state UnDateOK sends.
        // Non-empty text is sent with state 1.
        if (string.IsNullOrEmpty(text)) {
            LoadingManager.UpdateUserHobby(this.DateOver, memberType, 2,text);
        }
        else {
            LoadingManager.UpdateUserHobby(this.DateOver, memberType, 1, text);
        }
    }

    public void OnUnDate() {
        manager.GetWindowTips().ShowTips(ENoticeType.Check, SoftString.AskClubExit, this.UnDateOK);
    }

    void UnDateOK(System.Object obj) {
        manager.GetPause().SetPause(PauseType.DownLoad);
        LoadingManager.UpdateUserHobby(this.DateOver, memberType, 2, string.Empty);
    }

    /// <summary>
    /// The result code is not checked. The pause is lifted and the list flagged for update either
    /// way.
    /// </summary>
    void DateOver(int code) {
        manager.GetPause().CancelPause(PauseType.DownLoad);

        if (memberType != EInfoType.NONE) {
            SoftGlobal.updataList[memberType] = true;
        }
    }


}
