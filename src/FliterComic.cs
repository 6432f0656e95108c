/*
 * Comic filter popup that slides in like the other filters. The first option opens a nested
 * province picker whose choice is stored globally before the comic list reloads. The other two
 * options switch the comic list type and return to the main window's panel 1.
 */
using UnityEngine;

public class FliterComic : FliterBase {

    // Use this for initialization
    void Start()
    {
        if (manager == null)
            manager = SoftManager.Singleton();
    }

    // Update is called once per frame
    void Update()
    {

    }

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

    public void OnComicFliter1() 
    {
        manager.GetWindowTips().ShowFliter(EGameProps.FliterChina, SelectProvinceOver);
    }

    /// <summary>
    /// Stores the picked province in SoftGlobal.fliterProvince, which the comic list reload relies
    /// on; this popup is not hidden here.
    /// </summary>
    private void SelectProvinceOver(object obj)
    {
        SoftGlobal.fliterProvince = (obj as MicroData).data;
        manager.panelMain.m_comicList.PreMoveIn();
    }

    public void OnComicFliter2() 
    {
        manager.panelMain.m_comicList.ChangeType1();
        manager.curWindowType = WindowType.Main;
        manager.panelMain.curPanelIndex = 1;
        OnCancel();
    }

    public void OnComicFliter3() 
    {
        manager.panelMain.m_comicList.ChangeType2();
        manager.curWindowType = WindowType.Main;
        manager.panelMain.curPanelIndex = 1;
        OnCancel();
    }

    public void OnCancel()
    {
        manager.GetWindowTips().HideTips();
    }

}
