using UnityEngine;

// One slot of the paw menu. Text is the label shown on the slot's button, and WindowPlam picks the
// action by it, so what the user sees is what the tap does.
public class PlamSwitch : MonoBehaviour
{
    public UILabel label;

    public string Text
    {
        get { return GetLabel().text; }
        set { GetLabel().text = value; }
    }

    private UILabel GetLabel()
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }
        return label;
    }
}
