/*
 * Market filter popup that slides in without resizing a backdrop. Its first option switches the
 * current market panel to the user's own items and closes the popup. The fourth option opens the
 * club filter with no callback.
 */
using UnityEngine;

public class FliterMarket : FliterBase {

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
        tweenRoot.transform.localPosition = new Vector3(0, -800, 0);
        TweenPosition.Begin(tweenRoot, 0.2f, Vector3.zero);
    }

    public void OnMarketButton1()
    {
        ((manager.GetCurPanel() as PanelFlexible).info as InfoMarket).ChangeMy();
        OnCancel();
    }

    public void OnMarketButton2() 
    {
        Debug.Log("On  Market  Button3");
    }

    public void OnMarketButton3() 
    {
        Debug.Log("On  Market  Button3");
    }

    public void OnMarketButton4() 
    {
        manager.GetWindowTips().ShowFliter(EGameProps.FliterClub, null);
    }

    public void OnCancel()
    {
        manager.GetWindowTips().HideTips();
    }
}
