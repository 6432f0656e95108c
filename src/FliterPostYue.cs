/*
 * Popup that slides in, shows the user's grade and career, and ends with one of two buttons. Both
 * hide the popup and call the callback stored by Run, passing the info label's text or null.
 */
using UnityEngine;
using System;

public class FliterPostYue : FliterBase {

    public UILabel label_career;
    public UILabel label_info;

    private Action<object> onFinished;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The callback is kept for OnPostYue and OnPostSlient; the role line is built from
    /// SoftGlobal.userInfo.
    /// </summary>
    public override void Run(Action<object> act)
    {
        onFinished = act;
        manager = SoftManager.Singleton();
        if (m_spriteGray != null)
        {
            m_spriteGray.width = SoftGlobal.SoftWidth;
            m_spriteGray.height = SoftGlobal.SoftHeight;
        }
        tweenRoot.transform.localPosition = new Vector3(0, -800, 0);
        TweenPosition.Begin(tweenRoot, 0.2f, Vector3.zero);

        label_career.text = string.Format(SoftString.DefaultEx.FormatRole, SoftGlobal.userInfo.grade, SoftGlobal.userInfo.career);
    }

    public  void OnCancel()
    {
        manager.GetWindowTips().HideTips();
    }

    /// <summary>
    /// The callback gets the info label's text, so the receiver can tell this choice from
    /// OnPostSlient's null.
    /// </summary>
    public  void OnPostYue()
    {
        manager.GetWindowTips().HideTips();
        if (onFinished != null)
            onFinished(label_info.text);
    }

    public  void OnPostSlient()
    {
        manager.GetWindowTips().HideTips();
        if (onFinished != null)
            onFinished(null);
    }
}
