using UnityEngine;

// Transparent full-screen layer that hands presses and drags on to the current window's scroll
// views: mostly sideways drags move the horizontal one, the rest the vertical one. SoftPause
// disables it while loading.
public class DragScrollAdaptor : MonoBehaviour
{
    private UIScrollView scrollX;
    private UIScrollView scrollY;

    public void ResetScrollView(UIScrollView horizontal, UIScrollView vertical)
    {
        scrollX = horizontal;
        scrollY = vertical;
    }

    public void ResetScrollViewX(UIScrollView horizontal)
    {
        scrollX = horizontal;
    }

    public void ResetScrollViewY(UIScrollView vertical)
    {
        scrollY = vertical;
    }

    // NGUI event: a release ends the drag on both views (pull-to-refresh reads it).
    void OnPress(bool pressed)
    {
        if (!enabled)
            return;
        if (scrollX != null)
            scrollX.Press(pressed);
        if (scrollY != null)
            scrollY.Press(pressed);
    }

    // NGUI event.
    void OnDrag(Vector2 delta)
    {
        if (!enabled)
            return;
        if (System.Math.Abs(delta.x) > System.Math.Abs(delta.y))
        {
            if (scrollX != null)
                scrollX.MoveRelative(new Vector3(delta.x, 0, 0));
        }
        else if (scrollY != null)
        {
            scrollY.MoveRelative(new Vector3(0, delta.y, 0));
        }
    }
}
