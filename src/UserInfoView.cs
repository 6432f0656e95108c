using UnityEngine;

// The signed-in user's own page, Main tab 0 (the user centre): shows SoftGlobal.userInfo (a guest
// has ID 0) and is the way to the login, profile edit and message centre windows and to the
// feedback pop-up.
public class UserInfoView : MonoBehaviour
{
    public UITexture tex_face;
    public UILabel label_name;
    public UILabel label_career;
    public UILabel label_sign;

    private SoftManager manager;

    public void Init()
    {
        manager = SoftManager.Singleton();
    }

    // Run by PanelMain when updataList[EInfoType.UserInfo] is raised (start-up, login, profile edit).
    public void ResetInfo()
    {
        UserInfo user = SoftGlobal.userInfo;
        label_name.text = user.name;
        label_career.text = string.Format(SoftString.DefaultEx.FormatRole, user.grade, user.career);
        label_sign.text = user.declare;

        // The stock face shows until a stored face (a name containing ".png") has loaded.
        tex_face.mainTexture = user.ID == 0 ? SoftDefault.GetGuestFace() : SoftDefault.GetDefaultFace();
        if (user.ID != 0 && !string.IsNullOrEmpty(user.face) && user.face.Contains(".png"))
        {
            GameObject loader = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            loader.GetComponent<ImageLoaderWT>().LoadImage(user.face, tex_face, EImageType.UserImage, null);
        }
    }

    // Open to guests too, so that another account can sign in.
    public void OnUserLogin()
    {
        manager.curWindowType = WindowType.UserLogin;
    }

    public void OnUserEdit()
    {
        if (CheckUser())
        {
            manager.curWindowType = WindowType.UserInfoEdit;
        }
    }

    public void OnMessageCenter()
    {
        if (CheckUser())
        {
            manager.curWindowType = WindowType.MessageCenter;
        }
    }

    // Feedback: the read-only contact text (SoftString.Advise).
    public void OnAdvise()
    {
        manager.GetWindowTips().ShowFliter(EGameProps.FliterPostAdvise);
    }

    // Guests (ID 0) get the login toast, as on the paw menu.
    private bool CheckUser()
    {
        if (SoftGlobal.userInfo.ID == 0)
        {
            manager.GetWindowTips().ShowToast(SoftString.GuestLogin);
            return false;
        }
        return true;
    }
}
