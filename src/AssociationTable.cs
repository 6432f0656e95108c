/*
 * Shows a list of clubs through a fixed set of AssociationBrief items. When there are more clubs
 * than items, UIWrapContent recycles the items and OnResetBrief refills each one with the club at
 * its new position.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssociationTable : MonoBehaviour {
	public UILabel lableTitle;
	public UIWrapContent wrapRoot;
	public AssociationBrief[] wrapList;
	
	List<AssociationData> wrapData;

	void Start () {
		if (wrapRoot != null) {
			wrapRoot.onInitializeItem=OnResetBrief;
			wrapRoot.wrapEnable=false;
		}
		foreach (AssociationBrief brief in wrapList) {
			brief.gameObject.SetActive(false);
		}
	}

	public void Create (List<AssociationData> dataList) {
		wrapData = dataList;
		for (int i=0; i<wrapList.Length; i++) {
			if(i<wrapData.Count){
				wrapList[i].gameObject.SetActive(true);
				wrapList[i].Init(wrapData[i]);
			}else{
				wrapList[i].gameObject.SetActive(false);
			}
		}
		if (wrapRoot != null) {
			// Wrapping is turned on only when the data outnumbers the items. maxIndex bounds the
			// scroll range to the data, and becomes -1 for an empty list.
			if(wrapData.Count>wrapList.Length){
				wrapRoot.wrapEnable=true;
			}else{
				wrapRoot.wrapEnable=false;
			}
			wrapRoot.minIndex=0;
			wrapRoot.maxIndex=wrapData.Count-1;
			wrapRoot.SortAlphabetically();
		}
	}

	public void Clear () {
		foreach (AssociationBrief brief in wrapList) {
			brief.gameObject.SetActive(false);
		}
	}

	//相邻可视项刷新 调用回调
	void OnResetBrief (GameObject go, int wrapIndex, int realIndex){
		// Real indexes past the end of the data leave the item unchanged.
		if (realIndex < wrapData.Count) {
			wrapList[wrapIndex].Init(wrapData[realIndex]);
		}
	}
}
