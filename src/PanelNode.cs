/// <summary>
/// One entry of the window history; a value type, so an entry is changed by copying it out and back.
/// </summary>
public struct PanelNode
{
	public WindowType pre;
	public WindowType cur;
	public WindowType next;
}
