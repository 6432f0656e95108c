using System;
using UnityEngine;

// Another user's card on the UserView page. Init loads SoftGlobal.otherUser from the server (by ID,
// or by name when the ID is 0), shows it, and reports the result code through InitOver.
public class UserCard : MonoBehaviour
{
    public UITexture tex_face;
    public UILabel label_name;
    public UILabel label_career;
    public UILabel label_sign;

    // A copy, so callers that reset SoftGlobal.otherUser before the next load do not change the
    // card shown.
    public UserInfo data = new UserInfo();
    public Action<int> InitOver;

    private SoftManager manager;

    public void Init()
    {
        manager = SoftManager.Singleton();
        manager.GetPause().SetPause(PauseType.DownLoad);
        LoadingManager.LoadOtherUserData(LoadOver, SoftGlobal.otherUser.ID, SoftGlobal.otherUser.name);
    }

    private void LoadOver(int code)
    {
        manager.GetPause().CancelPause(PauseType.DownLoad);
        if (code == 1)
        {
            SoftGlobal.SetUserInfo(ref data, SoftGlobal.otherUser);
            ResetCard();
        }
        else
        {
            manager.GetWindowTips().ShowError(code);
        }

        if (InitOver != null)
        {
            InitOver(code);
        }
    }

    private void ResetCard()
    {
        label_name.text = data.name;
        label_career.text = string.Format(SoftString.DefaultEx.FormatRole, data.grade, data.career);
        label_sign.text = data.declare;

        // Only names containing ".png" are on the server; anything else gets the default face.
        tex_face.mainTexture = SoftDefault.GetDefaultFace();
        if (!string.IsNullOrEmpty(data.face) && data.face.Contains(".png"))
        {
            GameObject loader = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            loader.GetComponent<ImageLoaderWT>().LoadImage(data.face, tex_face, EImageType.UserImage, null);
        }
    }
}
