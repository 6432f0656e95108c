/*
 * Runs phone registration in two steps. OnGetCode requests a code for the typed mobile. When the
 * code arrives, OnCodeOver stores it with the mobile and starts a cooldown that Update counts
 * down. OnSubmit then checks the inputs, and checks that both the typed code and the mobile match
 * the stored ones, before asking LoadingManager to register. OnSubmitOver lifts the pause and, on
 * code 1, logs into the IM service, resets the lists and switches to the main window.
 */
using UnityEngine;

public class UserRegister : MonoBehaviour {

    public UIInput input_ID;
    public UIInput input_CODE;
    public UIInput input_PW;

    public UILabel Label_CodeCounter;
    public UISprite Sprite_code;

    private string code = string.Empty;
    private string mobile = string.Empty;
    /// <summary>
    /// True during the cooldown after a code arrives; while it is set, OnGetCode returns at once.
    /// </summary>
    private bool isReceiveCode = false;
    private float codeTick = 0f;
    /// <summary>
    /// Cooldown length in seconds.
    /// </summary>
    private int codeWaitTime = 10;

    private SoftManager manager;    
    private UserConnect userConnect;
	
	void Start () {}
	
	void Update () {
        if (isReceiveCode) {
            if (Label_CodeCounter != null) {
                // The label shows whole seconds left, truncated: with codeWaitTime 10 and codeTick
                // 3.7 it shows 6. When codeTick reaches 10, the code sprite turns white again and
                // the cooldown state resets.
                if (codeTick < codeWaitTime) {
                    codeTick += Time.deltaTime;
                    Label_CodeCounter.text = string.Empty + (int)(codeWaitTime - codeTick);
                }
                else {
                    Sprite_code.color = Color.white;
                    isReceiveCode = false;
                    codeTick = 0f;
                    Label_CodeCounter.text = string.Empty;
                }
            }
        }
    }

    public void Init() {
        manager = SoftManager.Singleton();
    }

    public void RefreshRegister() {
        input_ID.value = string.Empty;
        input_CODE.value = string.Empty;
        input_PW.value = string.Empty;

        Label_CodeCounter.text = string.Empty;
    }

    public void OnGetCode(GameObject go) {
        if (isReceiveCode) {
            return;
        }

        Debuger.Log("On Get Code.");

        if (input_ID.value.Length < 3) {
            manager.GetWindowTips().ShowToast(SoftString.MobileNull);
        }
        else {
            mobile = input_ID.value;
            manager.GetPause().SetPause(PauseType.DownLoad);
            manager.net.UserRegisterCode(OnCodeOver, mobile);
        }
    }

    void OnCodeOver(string txt) {
        Debuger.Log("On Code Over.  " + txt);

        // A reply shorter than two characters is treated as an error code and shown; anything
        // longer is taken as the code itself.
        if (txt.Length < 2) {
            manager.GetWindowTips().ShowError(txt);
            manager.GetPause().CancelPause(PauseType.DownLoad);
        }
        else {
            isReceiveCode = true;
            Sprite_code.color = SoftGlobal.ColorDisable;
            code = txt;
            manager.GetPause().CancelPause(PauseType.DownLoad);
            SMSReceiver.GetRegisterCode(input_ID.value, SoftString.CodeReceive+txt);
        }
    }

    public void OnSubmit() {
        // As in login, the config receives the typed values before any check runs.
        userConnect = SoftGlobal.config.connect;
        userConnect.Mobile = input_ID.value;
        userConnect.Password = input_PW.value;

        if (userConnect.Mobile.Length < 3) {
            manager.GetWindowTips().ShowToast(SoftString.MobileNull);
        }
        else if (input_CODE.value.Length < 3) {
            manager.GetWindowTips().ShowToast(SoftString.CodeNull);
        }
        else if (input_PW.value.Length < 3) {
            manager.GetWindowTips().ShowToast(SoftString.PasswordNull);
        }
        else if (!code.Equals(input_CODE.value) || !mobile.Equals(userConnect.Mobile)) {
            manager.GetWindowTips().ShowToast(SoftString.CodeError);
        }
        else {
            manager.GetPause().SetPause(PauseType.DownLoad);
            LoadingManager.UserRegister(OnSubmitOver);
        }
    }

    void OnSubmitOver(int code) {
        manager.GetPause().CancelPause(PauseType.DownLoad);
        
        Debuger.Log("code:        "+ code);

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
}
