using UnityEngine;

/// <summary>
/// Base for info panels. Subclasses override the virtual hooks; MoveIn records the panel index.
/// </summary>
public class InfoBasePanel : MonoBehaviour
{
	public int CurPanelIndex;
	public EGameProps propType;	//对应PropType
	/// <summary>
	/// -1 means no item is bound.
	/// </summary>
	public int curID = -1;
	#region API

	public virtual void Init ()
	{

	}

	#endregion

	#region Unity

	void Update ()
	{

	}

	#endregion

	#region Show & Hide
	public void Show ()
	{

	}

	public void Hide ()
	{

	}

	/// <summary>
	/// 刷新内容（需要时）
	/// </summary>
	public virtual void UpdateInfo ()
	{

	}

	/// <summary>
	/// 刷新空
	/// </summary>
	public virtual void ResetNull ()
	{
		
	}

	/// <summary>
	/// 进场
	/// </summary>
	public virtual void MoveIn (int index, PanelFlexible root)
	{
		CurPanelIndex = index;
	}

	/// <summary>
	/// 进场尾调用
	/// </summary>
	public virtual void MoveInLate ()
	{

	}

	/// <summary>
	/// 出场
	/// </summary>
	public virtual void MoveOut ()
	{

	}

	/// <summary>
	/// 提交信息
	/// </summary>
	public virtual void PostData ()
	{

	}

	/// <summary>
	/// 删除
	/// </summary>
	public virtual void OnDelInfo ()
	{
	}

	#endregion

}
