/*
 * Shows a paged list of names in a pop-up and returns the clicked one. Run fills nameList
 * according to type: provinces, cities of SoftGlobal.targetProvince, provinces headed by the
 * whole-country entry, or genders. ResetFliter then builds one button per name on the current
 * page. The page buttons move through pages of 15, and a click on a name passes that item's md to
 * the Run callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FliterSelector : FliterBase
{
	public UISprite sprite_bak;
	public UITable tableFliter;
	public UITable tableSelector;

	private UnityEngine.Object prefabObj;
	private int page;
	private Action<object> onFinished;

	/// <summary>
	/// Names for the current type. Run clears it before each fill.
	/// </summary>
	public List<string> nameList = new List<string> ();
	private List<GameObject> ObjList = new List<GameObject> ();
	/// <summary>
	/// Items per page. For example, 31 names give pages 0 to 2, showing items 0–14, 15–29 and 30.
	/// </summary>
	private int pageSize = 15;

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
		nameList.Clear ();
		switch (type)
		{
		case EGameProps.FliterProvince:
			SelectProvince ();
			break;
		case EGameProps.FliterCity:
			SelectCity ();
			break;
		case EGameProps.FliterChina:
			SelectChina ();
			break;
		case EGameProps.FliterGender:
			SelectGender ();
			break;
		}

		page = 0;
		ResetFliter ();
		tweenRoot.transform.localPosition = new Vector3 (0, -800, 0);
		TweenPosition.Begin (tweenRoot, 0.2f, Vector3.zero);
	}

	#endregion

	#region Unity
	void Update ()
	{

	}

	void LateUpdate ()
	{

	}
	#endregion

	#region 选择器选择对应的数据
	/// <summary>
	/// Adds every province name except those containing the IgnoreCity or Other default-address
	/// text.
	/// </summary>
	private void SelectProvince ()
	{
		foreach (JsonCity province in SoftGlobal.cityList)
		{
			if (!(province.name.Contains (SoftString.DefaultAddress.IgnoreCity) || province.name.Contains (SoftString.DefaultAddress.Other)))
			{
				nameList.Add (province.name);
			}
		}
	}

	/// <summary>
	/// Uses only the first province whose name contains targetProvince. Its sub-entries are
	/// filtered the same way as provinces. If no province matches, nameList stays empty.
	/// </summary>
	private void SelectCity ()
	{
		foreach (JsonCity province in SoftGlobal.cityList)
		{
			if (province.name.Contains (SoftGlobal.targetProvince))
			{
				foreach (JsonCity city in province.sub)
				{
					if (!(city.name.Contains (SoftString.DefaultAddress.IgnoreCity) || city.name.Contains (SoftString.DefaultAddress.Other)))
					{
						nameList.Add (city.name);
					}
				}
				break;
			}
		}
	}

	private void SelectChina ()
	{
		SelectProvince ();
		// Adds the China entry as item 0, ahead of the filtered provinces.
		nameList.Insert (0, SoftString.DefaultAddress.China);
	}

	private void SelectGender ()
	{
		for (int i = 0; i < SoftString.Gender.Length; i++)
		{
			nameList.Add (SoftString.Gender [i]);
		}
	}

	#endregion

	#region 选择器UI刷新
	public void ResetFliter ()
	{
		for (int i = 0; i < ObjList.Count; i++)
		{
			ObjList [i].SetActive (false);
			Destroy (ObjList [i]);
		}
		ObjList.Clear ();

		GameObject obj;
		// The loop covers only indices in [page*15, (page+1)*15) and stops early at the end of
		// nameList.
		for (int i = page * pageSize; i < nameList.Count && i < (page + 1) * pageSize; i++)
		{
			obj = Instantiate (prefabObj) as GameObject;
			obj.transform.parent = tableSelector.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i + "_" + obj.name;
			SelectorItem item = obj.GetComponent<SelectorItem> ();
			item.Init (nameList [i], GetTargetName);
			ObjList.Add (obj);
		}
		tableSelector.Reposition ();
		tableFliter.Reposition ();
		SoftGlobal.ResetFrame (sprite_bak.transform, tweenRoot.transform);
	}


	#endregion

	#region UI 事件


	public void OnPageUp ()
	{
		// Goes back one page and stops at page 0.
		page = page - 1 > 0 ? page - 1 : 0;
		ResetFliter ();
	}

	public void OnPageDown ()
	{
		// The last page is (Count − 1) / pageSize, or 0 when the list is empty. Paging down stops
		// there, so 31 names stop at page 2.
		int lastPage = nameList.Count > 0 ? (nameList.Count - 1) / pageSize : 0;
		page = page + 1 > lastPage ? lastPage : page + 1;
		ResetFliter ();
	}

	/// <summary>
	/// Returns the clicked item's md to the caller, then closes the tips window.
	/// </summary>
	public void GetTargetName (object obj)
	{
		Transform tf = obj as Transform;
		SelectorItem item = tf.GetComponent<SelectorItem> ();
		if (onFinished != null)
		{
			onFinished (item.md);
		}
		manager.GetWindowTips ().HideTips ();
	}

	public void OnCancel ()
	{
		manager.GetWindowTips ().HideTips ();
	}
	#endregion
}
