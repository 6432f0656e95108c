using UnityEngine;

// Section of a form around an input: the frame sprite is resized to the section's content, when
// asked and whenever the input's text changes.
public class DoInputChange : MonoBehaviour
{
    public UISprite frame;

    void Start()
    {
        UIInput input = GetComponentInChildren<UIInput>();
        if (input != null)
        {
            EventDelegate.Add(input.onChange, OnInputChange);
        }
    }

    public void ResetFrame()
    {
        SoftGlobal.ResetFrame(frame.transform, transform, 30, 100);
    }

    // Typing can change the section's height, so the table holding the sections is laid out again.
    void OnInputChange()
    {
        ResetFrame();
        UITable table = NGUITools.FindInParents<UITable>(transform.parent);
        if (table != null)
        {
            table.Reposition();
        }
    }
}
