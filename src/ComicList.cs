/*
 * Builds the comic list panel from the global comic data loaded by LoadingManager. comicGroupList
 * holds four lists: 0 top comics, 1 all listed comics, 2 comics the user joined, and 3 a derived
 * view built by the near, type, hot and new buttons. listIndex picks what ResetTable shows: 1
 * shows top and full lists, 0 shows joined comics, 2 shows the derived list. PreMoveIn sets a
 * download pause, and ResetTable cancels it after layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComicList : MonoBehaviour {
	public UITexture textureAD;
	
	public ComicTable[] tableList;
	public List<ComicData>[] comicGroupList;
	private SoftManager manager;
	
	public int listIndex = 0;
	public UIScrollView scrollView;
	
	/// <summary>
	/// Starts on the combined view. The four group lists must exist before LoadList or any Change
	/// method runs.
	/// </summary>
	public void Init() {
		listIndex = 1;
		manager = SoftManager.Singleton();
		comicGroupList = new List<ComicData>[4];
		for (int i = 0; i < comicGroupList.Length; i++) {
			comicGroupList[i] = new List<ComicData>(); 
		}
		if (scrollView == null) {
			scrollView = GetComponentInChildren<UIScrollView>();
		}
	}
	
	private void Update() {
	}
	
	public void OnAD() {
		SoftGlobal.curADName = SoftGlobal.writingHead.name[0];
		// Keeps only the part after the last "/", so "a/b/c" becomes "c"; without a slash the
		// whole name is kept.
		SoftGlobal.curADName = SoftGlobal.curADName.Substring(SoftGlobal.curADName.LastIndexOf("/") + 1);
		SoftGlobal.curADType = EInfoType.Comic;
		manager.curWindowType = WindowType.Writing;
	}
	
	public void PreMoveIn() {
		// View 2 falls back to 1 on reload, while 0 is kept.
		listIndex = listIndex <= 1 ? listIndex : 1;
		manager.GetPause().SetPause(PauseType.DownLoad);
        LoadingManager.LoadComicData(LoadComicDataOver);
	}
	
	private void LoadComicDataOver(int code) {
		manager.GetPause().CancelPause(PauseType.DownLoad);
		if (code != 1) {
			manager.GetWindowTips().ShowError(code);
		} else {
			StartCoroutine(LoadList());
		}
	}
	
	public IEnumerator LoadList(){
		// Polls every 0.1 seconds until the first global initialisation finishes, so the ID lists
		// and comicData are ready.
		while (SoftGlobal.initFirst) {
			yield return new WaitForSeconds(0.1f);
		}
		// Groups 0-2 are rebuilt from their ID lists by dictionary lookup. Group 3 is left as it
		// was and is refilled by the Change methods.
		comicGroupList[0].Clear();
		comicGroupList[1].Clear();
		comicGroupList[2].Clear();
		comicGroupList[3].Clear();
        for (int i = 0; i < SoftGlobal.comicTopID.Count; i++ ) {
			comicGroupList[0].Add( SoftGlobal.comicData[SoftGlobal.comicTopID[i]] );
		}
		for (int i = 0; i < SoftGlobal.comicListID.Count; i++ ) {
			comicGroupList[1].Add( SoftGlobal.comicData[SoftGlobal.comicListID[i]] );
		}
		for (int i = 0; i < SoftGlobal.comicUserID.Count; i++ ) {
			comicGroupList[2].Add( SoftGlobal.comicData[SoftGlobal.comicUserID[i]] );
		}
        ResetTable();
    }
    
    public void ResetTable(){
		scrollView.restrictWithinPanel = true;
		tableList[0].Clear();
		tableList[1].Clear();
		// Table 0 is visible only in the combined view; table 1 always shows the selected group.
		tableList[0].gameObject.SetActive(listIndex == 1 ? true:false);
		tableList[1].gameObject.SetActive(true);
		
		if (listIndex == 0) {
			tableList[1].lableTitle.text = SoftString.DefaultComic.ListLabel[2];
			tableList[1].Create(comicGroupList[2]);
		} else if (listIndex == 1) {
			tableList[0].Create(comicGroupList[0]);
			tableList[0].lableTitle.text = SoftString.DefaultComic.ListLabel[0];
			tableList[1].Create(comicGroupList[1]);
			tableList[1].lableTitle.text = SoftString.DefaultComic.ListLabel[1];
		} else {
			tableList[1].Create(comicGroupList[3]);
			tableList[1].lableTitle.text = SoftString.DefaultComic.ListLabel[3];
		}
		
		float height = 0f;
		float posY = 0f;
		for (int i = 0; i < tableList.Length; i++) {
			tableList[i].transform.localPosition = new Vector3(0f, posY, 0f);
			height = SoftGlobal.WidgetSize(tableList[i].transform).y;
			// In the combined view a table shorter than 300 gets 300 added, so a 120-high top
			// table takes 420 and table 1 starts at -420.
			if (height < 300f && listIndex == 1) {
				height += 300f;
			}
			posY -= height;
		}
		// This ends the pause set in PreMoveIn; the Change methods also call it, which is harmless
		// when no pause is active.
		manager.GetPause().CancelPause(PauseType.DownLoad);
		manager.panelMain.dragPanelY[1].Press(false);
    }
    
    public void ChangeList() {
		// Toggles between 0 and 1; from view 2 it returns to 1.
		listIndex = listIndex <= 1 ? 1 - listIndex : 1;
		ResetTable();
    }
    
    public void ChangeNear() {
		listIndex = 2;
		GetNearDistance();
		SearchNear();
		ResetTable();
	}
	
	private void GetNearDistance(){
		foreach (KeyValuePair<int, ComicData> pair in SoftGlobal.comicData) {
			// A negative first coordinate, on the comic or on the device, marks the position as
			// unknown, and the comic gets SoftGlobal.MaxDistance.
			if (pair.Value.coordinate[0] < 0 ||
				SoftGlobal.locationCoordinate[0] < 0)
			{
				pair.Value.distance = SoftGlobal.MaxDistance;
			} else {
				pair.Value.distance = SoftGlobal.GetDistance(SoftGlobal.locationCoordinate[0], SoftGlobal.locationCoordinate[1],
																pair.Value.coordinate[0], pair.Value.coordinate[1]);
			}
		}
	}
	
	/// <summary>
	/// Each pass finds the largest distance among positions after i, then moves it to the front.
	/// When the loop ends, the nearest comics come first. Distances are not recomputed here;
	/// ChangeNear sets them first with GetNearDistance.
	/// </summary>
	private void SearchNear() {
		List<ComicData> nearList = comicGroupList[3];
		nearList.Clear();
		for (int i = 0; i < comicGroupList[1].Count; i++) {
			nearList.Add(comicGroupList[1][i]);
		}
		
		ComicData farthest;
		for (int i = 0;i < nearList.Count;i++){
			farthest = nearList[i];
			for (int j = i + 1; j < nearList.Count; j++) {
				if (i + 1 >= nearList.Count) {
					break;
				}
				if (farthest.distance < nearList[j].distance) {
					farthest = nearList[j];
				}
			}
			nearList.Remove(farthest);
			nearList.Insert(0, farthest);
		}
	}
	
	public void ChangeType1() {
		listIndex = 2;
		
		List<ComicData> typeList = comicGroupList[3];
		typeList.Clear();
		for (int i = 0; i < comicGroupList[1].Count; i++) {
			// ChangeType1 keeps type 1 and ChangeType2 keeps every other type, both in group 1
			// order.
			if (comicGroupList[1][i].type == 1) {
				typeList.Add(comicGroupList[1][i]);
			}
		}
		ResetTable();
	}
	
	public void ChangeType2() {
		listIndex = 2;
		
		List<ComicData> typeList = comicGroupList[3];
		typeList.Clear();
		for (int i = 0; i < comicGroupList[1].Count; i++) {
			if (comicGroupList[1][i].type != 1) {
				typeList.Add(comicGroupList[1][i]);
			}
		}
		ResetTable();
	}
	
	public void ChangeHot() {
		listIndex = 2;
		List<ComicData> hotList = comicGroupList[3];
		hotList.Clear();
		for (int i = 0; i < comicGroupList[1].Count; i++) {
			hotList.Add(comicGroupList[1][i]);
		}
		
		ComicData tmpComic;
		// Swaps whenever a later comic has more attention, which sorts by attention from high to
		// low: [3,7,5] becomes [7,3,5] and then [7,5,3].
		for (int i=0;i<hotList.Count-1;i++){
			tmpComic = hotList[i];
			for (int j=i+1;j < hotList.Count;j++){
				if (tmpComic.attention < hotList[j].attention)
				{
					tmpComic = hotList[j];
					hotList[j] = hotList[i];
					hotList[i] = tmpComic;
				}
			}
		};
		ResetTable();
	}
	
	public void ChangeNew() {
		listIndex = 2;
		List<ComicData> newList = comicGroupList[3];
		newList.Clear();
		// Copies group 1 in its existing order; no sort is applied.
		for (int i = 0; i < comicGroupList[1].Count; i++) {
			newList.Add(comicGroupList[1][i]);
		}
		
		ResetTable();
	}
}
