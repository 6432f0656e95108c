/*
 * Panel for the writing editor that returns through its manager on Escape and otherwise defers to
 * PanelBase.
 */
using UnityEngine;

public class PanelWritingEditor : PanelBase 
{
   public WritingEditor info;

    public override void Init()
    {
 	    base.Init();
    }

    public override void Update()
    {
        if (!IsEnable())
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            manager.ReturnPanel();
        }

        base.Update();
    }

    /// <summary>
    /// The index argument is ignored, and the panel always moves in at its own curPanelIndex.
    /// </summary>
    public override void PanelMoveIn(int index = 0)
    {
        base.PanelMoveIn(curPanelIndex);
    }

    public override void OnPanelMoveOver()
    {
        base.OnPanelMoveOver();
    }
}
