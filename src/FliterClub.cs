/*
 * Club filter popup. Run sizes the grey backdrop to the screen and slides the panel up from y =
 * -800 to the origin over 0.2 seconds. Each working option sets an association list type, returns
 * to the main window's panel 2 and hides the popup.
 */
using UnityEngine;

public class FliterClub : FliterBase {

	// Use this for initialization
	void Start () {
        if(manager == null)
            manager = SoftManager.Singleton();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The callback is not used; manager is fetched again so Run works even before Start.
    /// </summary>
    public override void Run(System.Action<object> act)
    {
        manager = SoftManager.Singleton();
        if (m_spriteGray != null)
        {
            m_spriteGray.width = SoftGlobal.SoftWidth;
            m_spriteGray.height = SoftGlobal.SoftHeight;
        }
        tweenRoot.transform.localPosition = new Vector3(0, -800, 0);
        TweenPosition.Begin(tweenRoot, 0.2f, Vector3.zero);
    }

    public void OnClubFliter1()
    {
        // The first option only shows a toast and closes.
        manager.GetWindowTips().ShowToast(SoftString.DevelopIng);
        OnCancel();
    }

    public void OnClubFliter2()
    {
        manager.panelMain.m_associationList.ChangeType(2);
        manager.curWindowType = WindowType.Main;
        manager.panelMain.curPanelIndex = 2;
        OnCancel();
    }

    public void OnClubFliter3()
    {
        manager.panelMain.m_associationList.ChangeType(0);
        manager.curWindowType = WindowType.Main;
        manager.panelMain.curPanelIndex = 2;
        OnCancel();
    }

    public void OnClubFliter4()
    {
        manager.panelMain.m_associationList.ChangeType(1);
        manager.curWindowType = WindowType.Main;
        manager.panelMain.curPanelIndex = 2;
        OnCancel();
    }

    public void OnCancel()
    {
        manager.GetWindowTips().HideTips();
    }
}
