/*
 * Base for sliding full-screen panels with optional horizontal paging. Init finds each child
 * page's scroll view and clip panel and parks the panel off to the side. PanelMoveIn springs the
 * panel in from the right with MoveState 1, and OnPanelMoveOver resets MoveState to 0 and
 * activates every page. IsEnable blocks subclass input until that finishes. Subclasses switch
 * pages by setting curPanelIndex, which Update turns into a CenterOn call.
 */
using UnityEngine;

public class PanelBase : MonoBehaviour 
{
	public bool isRunning;
	public int curPanelIndex;
	public int lastPanelIndex;
	public GameObject[] childPanel;
	public UIScrollView[] dragPanelY;
	public UIScrollView DragHorizontal;
	public UIScrollView DragVertical;
	public UICenterOnChild centerHorizontal;
	protected SoftManager manager;
	
	protected int MoveState;
	float panelSleep;
	Vector4 clipRange;

	void Start()
	{

	}

	public virtual void Update()
	{
		if(curPanelIndex!=lastPanelIndex)
		{
			centerHorizontal.CenterOn(childPanel[curPanelIndex].transform);
			lastPanelIndex=curPanelIndex;
		}
	}

	public virtual void Init()
	{
		manager=SoftManager.Singleton();

		// There is one slot per child page, and a page without a scroll view keeps null; the
		// fallback to DragVertical applies only when there are no child pages.
		dragPanelY=new UIScrollView[childPanel.Length];
		for(int i=0;i<childPanel.Length;i++)
		{
			dragPanelY[i]=childPanel[i].GetComponentInChildren<UIScrollView>();
			UIPanel panel=childPanel[i].GetComponentInChildren<UIPanel>();
			if(panel!=null)
			{
				panel.baseClipRegion=new Vector4(0,0,SoftGlobal.SoftWidth,SoftGlobal.SoftHeight);
			}
		}
		if(dragPanelY.Length==0)
		{
			dragPanelY=new UIScrollView[1];
			dragPanelY[0]=DragVertical;
		}
		transform.localPosition=new Vector3(1000,0,0);
	}

	public virtual void DragMoveOver(Vector2 delta)
	{
	}

	public virtual void OnCenterChild(GameObject centeredObject)
	{		
		curPanelIndex=TextPrase.GetHeadNum(centeredObject.name);
		// A page with no scroll view is refused by swapping current and last. Moving from page 1
		// onto such a page 2 makes cur 1 and last 2, so Update centres back on page 1.
		if(dragPanelY[curPanelIndex]==null)
		{
			int cache=curPanelIndex;
			curPanelIndex=lastPanelIndex;
			lastPanelIndex=cache;
			return;
		}
		lastPanelIndex=curPanelIndex;
		DragVertical=dragPanelY[curPanelIndex];
		manager.GetScrollAdaptor().ResetScrollViewY(dragPanelY[curPanelIndex]);
	}

	public virtual void OnDragMoveOver()
	{
	}

	public virtual void PanelMoveOut()
	{
		if(DragHorizontal!=null)
		{
			DragHorizontal.panel.depth=0;
		}
		if(DragVertical!=null)
		{
			DragVertical.panel.depth=0;
		}
		MoveState=2;
		isRunning=false;

		ShowOtherPanelY(false);
		transform.localPosition=SoftGlobal.ScreenOutLeft;

		if(manager.GetWindowTips().IsShowing())
		{
			manager.GetWindowTips().HideTips();
		}
	}

	public virtual void PanelMoveIn(int defaultPanelIndex=0)
	{
		if(DragHorizontal!=null)
		{
			DragHorizontal.panel.depth=5;
		}
		if(DragVertical!=null)
		{
			DragVertical.panel.depth=6;
		}
		MoveState=1;
		isRunning=true;

		transform.localPosition=SoftGlobal.ScreenOutRight;
		SpringPosition.Begin(gameObject,Vector3.zero,12).onFinished=OnPanelMoveOver;

		ShowOtherPanelY(false);
		for(int i=0;i<childPanel.Length;i++)
		{
			childPanel[i].transform.localPosition=new Vector3(i*SoftGlobal.SoftWidth,0,0);
		}
		if(DragHorizontal!=null)
		{
			// Offsetting position and clip by the same page distance shows page defaultPanelIndex:
			// index 2 at a width of 720 gives x=-1440 and clipOffset 1440.
			DragHorizontal.transform.localPosition=
				-defaultPanelIndex*new Vector3(SoftGlobal.SoftWidth,0,0);
			DragHorizontal.GetComponent<UIPanel>().clipOffset=
				defaultPanelIndex*new Vector2(SoftGlobal.SoftWidth,0);
		}

		if(DragVertical!=null)
		{
			SpringPanel sp=DragVertical.GetComponent<SpringPanel>();
			if(sp!=null)
			{
				sp.enabled=false;
			}
		}
	}

	public virtual void OnPanelMoveOver()
	{
		SoftGlobal.wraping=false;
		if(MoveState==1)
		{
			ShowOtherPanelY(true);
		}
		else if(MoveState==2)
		{			
		}
		MoveState=0;
	}

	/// <summary>
	/// With false, only the current page stays active, and while the panel is running with no next
	/// panel node each scroll view goes back to its top. With true, every page is activated.
	/// </summary>
	void ShowOtherPanelY(bool isShow)
	{
		for(int i=0;i<childPanel.Length;i++)
		{
			if(dragPanelY[i]==null)continue;
			if(isShow)
			{
				dragPanelY[i].gameObject.SetActive(true);
			}
			else
			{
				if(i!=curPanelIndex)
				{
					dragPanelY[i].gameObject.SetActive(false);
				}
				else
				{
					dragPanelY[i].gameObject.SetActive(true);
				}
				if(isRunning)
				{
					if(manager.GetPanelNode().next==WindowType.Null)
					{
						dragPanelY[i].transform.localPosition=Vector3.zero;
						dragPanelY[i].GetComponent<UIPanel>().clipOffset=Vector2.zero;
					}
				}
			}
		}
	}

	protected bool IsEnable()
	{
		if(SoftGlobal.initFirst)
		{
			return false;
		}
		if(!isRunning)
		{
			return false;
		}
		if(MoveState!=0)
		{
			return false;
		}
		return true;
	}
}
