/*
 * Shows a pop-up with gender, role type and role columns and passes back the user's picks. Run
 * slides the panel in and calls ResetFliter. Because loadIndex is zero, ResetFliter then starts
 * CheckData. CheckData downloads the role types if they are missing, and LoadRoleTypeByIndex then
 * downloads each type's roles in turn. When that walk ends, ResetFliter runs again with the loaded
 * data. Clicks update the shared select object. OnOK hands select to the caller only once a click
 * has set the OK label.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class FliterRoleGender : FliterBase
{
	public UISprite sprite_bak;
	public UITable tableFliter;
	public UITable tableSelector;
	public UITable tableSelector1;
	public UITable tableSelector2;
	public GameObject objInterval;
	public GameObject objInterval1;
	public GameObject objInterval2;
	public UILabel labelOK;

	/// <summary>
	/// Prefab used for every type and role button; Run loads it only on the first call.
	/// </summary>
	private UnityEngine.Object prefabObj;
	/// <summary>
	/// Callback from Run; OnOK gives it the select object.
	/// </summary>
	private Action<object> onFinished;
	/// <summary>
	/// Holds the picks. ResetFliter replaces it and sets gender, type and role to zero, and the
	/// click handlers fill it in.
	/// </summary>
	private SelectFliter select;
	/// <summary>
	/// Type buttons built by ResetType. Each rebuild destroys them first, and the role list does
	/// the same for ResetRole.
	/// </summary>
	private List<GameObject> typeObjList = new List<GameObject> ();
	private List<GameObject> roleObjList = new List<GameObject> ();

	/// <summary>
	/// Text colour of the picked button; every other button in that column goes back to white.
	/// </summary>
	private Color colorEnable = new Color (0.95F, 0.95F, 0.95F);
	/// <summary>
	/// Position in SoftGlobal.roleTypeList during the download walk. Zero means no walk has run
	/// yet, so ResetFliter starts one.
	/// </summary>
	private int loadIndex;

	#region API

	public override void Run (Action<object> act)
	{
		onFinished = act;
		if (prefabObj == null)
		{
			prefabObj = Resources.Load ("Prefab/SelectorItem");
		}
		manager = SoftManager.Singleton ();
		if (m_spriteGray != null)
		{
			m_spriteGray.width = SoftGlobal.SoftWidth;
			m_spriteGray.height = SoftGlobal.SoftHeight;
		}
		// Places the panel 800 units below its rest position, then tweens it up to zero over 0.2
		// seconds.
		tweenRoot.transform.localPosition = new Vector3 (0, -800, 0);
		TweenPosition.Begin (tweenRoot, 0.2f, Vector3.zero);
		// In FliterRole mode the gender column's parent and its spacer are hidden, leaving only
		// the type and role columns.
		if (type == EGameProps.FliterRole)
		{
			tableSelector.transform.parent.gameObject.SetActive (false);
			objInterval.SetActive (false);
		}
		labelOK.text = SoftString.QuitCancel;
		// Resetting to zero makes the ResetFliter call below start CheckData.
		loadIndex = 0;
		ResetFliter ();
	}

	#endregion

	#region Unity

	void Update ()
	{

	}

	#endregion

	#region UI 刷新

	/// <summary>
	/// Rebuilds all three columns from a blank select, so earlier picks are lost. It then
	/// repositions the outer table and refits the background frame to the new size.
	/// </summary>
	public void ResetFliter ()
	{
		select = new SelectFliter ();
		select.gender = 0;
		select.roleType = 0;
		select.roleIndex = 0;
		ResetGender ();
		ResetType ();
		ResetRole ();
		tableFliter.Reposition ();
		SoftGlobal.ResetFrame (sprite_bak.transform, tweenRoot.transform);

		if (loadIndex == 0)
		{
			CheckData ();
		}
	}

	/// <summary>
	/// Pauses with the download type and asks LoadingManager for the role types. If types already
	/// exist, it skips the download and calls LoadTypeOver straight away.
	/// </summary>
	private void CheckData ()
	{
		//如果没有数据，则进行加载
		if (SoftGlobal.roleTypeList.Count == 0)
		{
			manager.GetPause ().SetPause (PauseType.DownLoad);
			LoadingManager.LoadRoleType (LoadTypeOver);
		}
		else
		{
			LoadTypeOver (0);
		}
	}

	/// <summary>
	/// Completion handler for the type download. It ignores the code and starts the role walk at
	/// index zero.
	/// </summary>
	private void LoadTypeOver (int code)
	{
		loadIndex = 0;
		LoadRoleTypeByIndex (0);
	}

	/// <summary>
	/// Walks the role types one at a time. A type with no roles waits for its download, which calls
	/// back here. A type that already has roles goes straight on to the next type.
	/// </summary>
	private void LoadRoleTypeByIndex (int code)
	{
		if (loadIndex < SoftGlobal.roleTypeList.Count)
		{
			//如果没有数据，则进行加载
			if (!SoftGlobal.roleDic.ContainsKey (SoftGlobal.roleTypeList [loadIndex].index) || SoftGlobal.roleDic [SoftGlobal.roleTypeList [loadIndex].index].Count == 0)
			{
				manager.GetPause ().SetPause (PauseType.DownLoad);
				LoadingManager.LoadRoleByType (LoadRoleTypeByIndex, SoftGlobal.roleTypeList [loadIndex].index);
			}
			else
			{
				loadIndex++;
				LoadRoleTypeByIndex (code);
				return;
			}
		}
		else
		{
			// Past the last type: lift the download pause and rebuild the columns with the loaded
			// data; loadIndex is moved past zero first, so that an empty list starts no new load.
			manager.GetPause ().CancelPause (PauseType.DownLoad);
			loadIndex++;
			ResetFliter ();
		}
		// Runs only after a download was started. It moves the index past the type being
		// downloaded, so the callback's re-entry handles the next type.
		loadIndex++;
	}

	private void ResetGender ()
	{
		if (!tableSelector.gameObject.activeSelf)
		{
			return;
		}
		SelectorItem[] itemList = tableSelector.GetComponentsInChildren<SelectorItem> ();
		foreach (SelectorItem item in itemList)
		{
			item.Init (OnGetGender);
		}
	}

	/// <summary>
	/// Destroys the old type buttons and builds one per role type. It returns early when the
	/// column's own GameObject is inactive.
	/// </summary>
	public void ResetType ()
	{
		if (!tableSelector1.gameObject.activeSelf)
		{
			return;
		}

		for (int i = 0; i < typeObjList.Count; i++)
		{
			typeObjList [i].SetActive (false);
			Destroy (typeObjList [i]);
		}

		typeObjList.Clear ();
		//防止清空
		bool isEmpty = SoftGlobal.roleTypeList.Count == 0;
		if (isEmpty)
		{
			MicroData placeholder = new MicroData ();
			placeholder.index = 0;
			placeholder.data = "null";
			SoftGlobal.roleTypeList.Add (placeholder);
		}
		GameObject obj;
		for (int i = 0; i < SoftGlobal.roleTypeList.Count; i++)
		{
			obj = Instantiate (prefabObj) as GameObject;
			obj.transform.parent = tableSelector1.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i + "_" + obj.name;
			SelectorItem item = obj.GetComponent<SelectorItem> ();
			//首个没有角色信息
			if (SoftGlobal.roleTypeList [i].data.Equals ("null"))
			{
				item.Init (SoftGlobal.roleTypeList [i], null);
			}
			else
			{
				item.Init (SoftGlobal.roleTypeList [i], OnGetRoleType);
			}
			typeObjList.Add (obj);
		}
		// The placeholder is only shown; the list stays empty so that CheckData downloads the types.
		if (isEmpty)
		{
			SoftGlobal.roleTypeList.Clear ();
		}
		tableSelector1.Reposition ();
	}

	public void ResetRole ()
	{
		if (!tableSelector2.gameObject.activeSelf)
		{
			return;
		}

		for (int i = 0; i < roleObjList.Count; i++)
		{
			roleObjList [i].SetActive (false);
			Destroy (roleObjList [i]);
		}

		roleObjList.Clear ();
		//防止清空
		bool isEmpty = false;
		// A role type with no dictionary entry gets an empty list added. That means
		// roleDic[select.roleType] below always exists.
		if (!SoftGlobal.roleDic.ContainsKey (select.roleType))
		{
			SoftGlobal.roleDic.Add (select.roleType, new List<MicroData> ());
			isEmpty = true;
		}
		else if (SoftGlobal.roleDic [select.roleType].Count == 0)
		{
			isEmpty = true;
		}
		if (isEmpty)
		{
			MicroData placeholder = new MicroData ();
			placeholder.index = 0;
			placeholder.data = "null";
			SoftGlobal.roleDic [select.roleType].Add (placeholder);
		}

		GameObject obj;
		for (int i = 0; i < SoftGlobal.roleDic[select.roleType].Count; i++)
		{
			obj = Instantiate (prefabObj) as GameObject;
			obj.transform.parent = tableSelector2.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i + "_" + obj.name;
			SelectorItem item = obj.GetComponent<SelectorItem> ();
			//首个没有角色信息
			if (SoftGlobal.roleDic [select.roleType] [i].data.Equals ("null"))
			{
				item.Init (SoftGlobal.roleDic [select.roleType] [i], null);
			}
			else
			{
				item.Init (SoftGlobal.roleDic [select.roleType] [i], OnGetRole);
			}
			roleObjList.Add (obj);
		}
		// The placeholder is only shown; the list stays empty so that the walk downloads the roles.
		if (isEmpty)
		{
			SoftGlobal.roleDic [select.roleType].Clear ();
		}
		tableSelector2.Reposition ();
	}

	private void OnGetGender (object obj)
	{
		// The clicked item sends its Transform. The item's md.index becomes the gender, and the
		// text colours are updated to mark it.
		Transform tf = obj as Transform;
		SelectorItem item = tf.GetComponent<SelectorItem> ();
		select.gender = item.md.index;
		SelectorItem[] itemList = tableSelector.GetComponentsInChildren<SelectorItem> ();
		foreach (SelectorItem ite in itemList)
		{
			ite.sprite_text.color = Color.white;
		}
		item.sprite_text.color = colorEnable;
		if (type == EGameProps.FliterSummon)
		{
			labelOK.text = SoftString.QuitOK;
		}
	}

	private void OnGetRoleType (object obj)
	{
		Transform tf = obj as Transform;
		SelectorItem item = tf.GetComponent<SelectorItem> ();
		select.roleType = item.md.index;
		// A new type drops any earlier role pick. Then only this type's roles are rebuilt, and the
		// layout is refitted.
		select.roleIndex = 0;
		SelectorItem[] itemList = tableSelector1.GetComponentsInChildren<SelectorItem> ();
		foreach (SelectorItem ite in itemList)
		{
			ite.sprite_text.color = Color.white;
		}
		item.sprite_text.color = colorEnable;

		ResetRole ();
		tableFliter.Reposition ();
		SoftGlobal.ResetFrame (sprite_bak.transform, tweenRoot.transform);
		if (type == EGameProps.FliterSummon)
		{
			labelOK.text = SoftString.QuitOK;
		}
		// In FliterRole mode a role still has to be picked, so OK goes back to the cancel text.
		if (type == EGameProps.FliterRole)
		{
			labelOK.text = SoftString.QuitCancel;
		}
	}

	private void OnGetRole (object obj)
	{
		Transform tf = obj as Transform;
		SelectorItem item = tf.GetComponent<SelectorItem> ();
		select.roleIndex = item.md.index;
		SelectorItem[] itemList = tableSelector2.GetComponentsInChildren<SelectorItem> ();
		foreach (SelectorItem ite in itemList)
		{
			ite.sprite_text.color = Color.white;
		}
		item.sprite_text.color = colorEnable;
		if (type == EGameProps.FliterRole)
		{
			labelOK.text = SoftString.QuitOK;
		}
	}

	#endregion

	#region UI 事件

	/// <summary>
	/// Hides the tips window every time. It calls onFinished only when the label reads QuitOK. In
	/// FliterSummon mode a gender or type click sets that label, and in FliterRole mode a role
	/// click sets it.
	/// </summary>
	public void OnOK ()
	{
		manager.GetWindowTips ().HideTips ();
		if (labelOK.text.Equals (SoftString.QuitOK))
		{
			if (onFinished != null)
			{
				onFinished (select);
			}
		}
	}

	public void OnCancel ()
	{
		manager.GetWindowTips ().HideTips ();
	}

	#endregion
}
