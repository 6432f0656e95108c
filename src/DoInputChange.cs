using UnityEngine;

// Section of a form around an input: the frame sprite is resized to the section's content when asked.
public class DoInputChange : MonoBehaviour
{
    public UISprite frame;

    public void ResetFrame()
    {
        SoftGlobal.ResetFrame(frame.transform, transform, 30, 100);
    }
}
