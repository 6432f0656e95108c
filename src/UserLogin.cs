/*
 * Drives the login screen. OnLogin copies the typed mobile and password into the shared connection
 * config and checks that both have at least three characters, then pauses the UI and asks
 * LoadingManager to log in. OnTencentAuth and OnSinaAuth take the same pause-then-login path
 * through ShareSDK authorization. Both routes end in LoginOver, which lifts the pause and, on code
 * 1, logs into the IM service, resets the manager's lists and switches to the main window. Init
 * must run before any handler, because every handler uses manager.
 */
using UnityEngine;

public class UserLogin : MonoBehaviour {
	//UI
	public UIInput input_ID;
	public UIInput input_PW;

    private UserConnect userConnect;
    private SoftManager manager;

	void Start() {

	}
	

	void Update() {

	}

	public void Init() {
		manager = SoftManager.Singleton();
    }

	public void RefreshLogin() {
        input_ID.value = string.Empty;
        input_PW.value = string.Empty;
    }

    public void OnLogin() {
        // The credentials are written to the config before validation, so even rejected input
        // replaces the stored mobile and password.
        userConnect = SoftGlobal.config.connect;
        userConnect.Mobile = input_ID.value;
        userConnect.Password = input_PW.value;

        if (input_ID.value.Length < 3) {
            manager.GetWindowTips().ShowToast(SoftString.MobileNull);
        }
        else if(input_PW.value.Length < 3) {
            manager.GetWindowTips().ShowToast(SoftString.PasswordNull);
        }
        else {
            // The DownLoad pause set here is lifted only in LoginOver, so the UI stays paused
            // until LoginServer calls back.
            manager.GetPause().SetPause(PauseType.DownLoad);
            LoadingManager.LoginServer(LoginOver);
        }
    }

    public void OnRegister() {
        manager.curWindowType = WindowType.UserRegister;
    }

    void LoginOver(int code) {
        manager.GetPause().CancelPause(PauseType.DownLoad);

        // Any code other than 1 is treated as a failure and passed to ShowError.
        if (code != 1) {
            manager.GetWindowTips().ShowError(code);
        }
        else {
            TaoBaoOpenIM.Singleton().Login();
            manager.ResetList();
            manager.ResetUpdateList();
            manager.curWindowType = WindowType.Main;
        }
    }

    #region Third Auth
    public void OnTencentAuth() {
        // In the Windows editor the auth request is skipped and no pause is set.
        if(Application.platform == RuntimePlatform.WindowsEditor) {
            return;
        }

        manager.GetPause().SetPause(PauseType.DownLoad);
        ShareSDKApi.Singleton().Authorize(AuthCallBack, cn.sharesdk.unity3d.PlatformType.QZone);
    }

    public void OnSinaAuth() {
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            return;
        }

        manager.GetPause().SetPause(PauseType.DownLoad);
        ShareSDKApi.Singleton().Authorize(AuthCallBack, cn.sharesdk.unity3d.PlatformType.SinaWeibo);
    }

    void AuthCallBack(System.Object obj) {
        Debuger.Log(" AuthCallBack  " + (obj == null));

        // A null result cancels the pause here. Otherwise the pause stays until LoginOver runs
        // after the server login. The cast expects a NetShortData, and any other type throws.
        if (obj != null) {
            NetShortData data = (NetShortData)obj;
            LoadingManager.LoginServerThird(LoginOver, data.type, data.data);
        }
        else {
            manager.GetPause().CancelPause(PauseType.DownLoad);
        }
    }
    #endregion
}
