/*
 * Shows a download indicator and disables scroll dragging while a pause is set. SetPause forces
 * lastType to Null, so the next Update sees a change and runs RunPause. CancelPause hides the
 * indicator and re-enables dragging. Init must run first, because it fetches the drag adaptor from
 * SoftManager.
 */
using UnityEngine;


public class SoftPause : MonoBehaviour
{

    public PauseType curType;
    public PauseType lastType;
    public DownLoad download;
    private DragScrollAdaptor drag;
    private bool isPause;
    SoftManager manager;

    public bool IsPause()
    {
        return isPause;
    }
    public void Init()
    {
        manager = SoftManager.Singleton();
        drag = manager.GetScrollAdaptor();
        if (download != null)
        {
            download.Init();
        }
    }



    void Update()
    {
        if (lastType != curType)
        {
            RunPause();
            lastType = curType;
        }
    }

    void RunPause()
    {
        if (download != null)
        {
            download.Show();
        }
        RunLoadPause();
        isPause = true;
    }

    public void SetPause(PauseType type)
    {
        curType = type;
        lastType = PauseType.Null;
    }
    public void CancelPause(PauseType type)
    {
        if (download != null)
        {
            download.Hide();
        }
        drag.enabled = true;
        lastType = PauseType.Null;
        curType = PauseType.Null;
        isPause = false;
    }

    void RunLoadPause()
    {
        drag.enabled = false;
    }
}
