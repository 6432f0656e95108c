/*
 * Shows an album as a horizontal pager built from a fixed pool of image objects. Each object's
 * name starts with a three-digit album index, which Recenter, RecycleList and OnOpenImage read
 * back. When the album is larger than the pool, RecycleList moves the object at one end to the
 * other end, renames it and blanks its texture, so the pool follows the centred picture. The call
 * order is Init, ResetData, UpdateInfo, then UpdateInfoLate, with Recenter after each snap.
 * SetImage loads an image only into a texture that still shows the black default.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewImageInfo : MonoBehaviour {
    public UIPanel panel_scroll;

    public GameObject[] Texture_Image;
    public GameObject Texture_root;
    public GameObject Texture_bak_root;

    /// <summary>
    /// Path of the album entry at picIndex.
    /// </summary>
    public string curFileName;
    /// <summary>
    /// Album index of the centred picture, kept in step by RecycleList and Recenter.
    /// </summary>
    public int picIndex = 0;
    public int startIndex = 0;

    private GameObject centerObj;
    public UICenterOnChild centerChild;

    private SoftManager manager;

    public List<AlbumData> albumList;
    private UITexture[] ImageList;

	void Start () {}
	
	void Update () {}

    public void Init() {
        manager = SoftManager.Singleton();

        ImageList = new UITexture[Texture_Image.Length];

        for (int i = 0; i < Texture_Image.Length; i++) {
            ImageList[i] = Texture_Image[i].GetComponentInChildren<UITexture>();
        }
    }

    public void UpdateInfo() {
        for (int i = 0; i < Texture_Image.Length; i++) {
            // Objects beyond the album's length are hidden and moved under the backup root, so
            // Texture_root's child count equals the number of visible pictures.
            if (i < albumList.Count) {
                Texture_Image[i].SetActive(true);
                Texture_Image[i].transform.parent = Texture_root.transform;
            }
            else {
                Texture_Image[i].SetActive(false);
                Texture_Image[i].transform.parent = Texture_bak_root.transform;
            }

            ImageList[i].mainTexture = SoftDefault.GetBlack();
            Texture_Image[i].name = string.Format("{0:D3}", i) + "_image";

            // Slots are one SoftWidth apart, starting at x 460; if SoftWidth were 720, slot 2
            // would sit at 1900.
            Texture_Image[i].transform.localPosition = new Vector3(460 + (i * SoftGlobal.SoftWidth), -690, 0f);
        }

        // picIndex starts at 0 after ResetData, so this shifts the pool forward until it reaches
        // startIndex.
        this.RecycleList(startIndex);
    }

    public void UpdateInfoLate() {
        // Picks the slot that holds startIndex: the last visible slot at the album's end, the
        // first slot at its start, otherwise the middle slot.
        if (startIndex >= albumList.Count - 1) {
            this.SetImage(Texture_Image[Texture_root.transform.childCount - 1], startIndex);
        }
        else if (startIndex <= 0) {
            this.SetImage(Texture_Image[0], startIndex);
        }
        else {
            this.SetImage(Texture_Image[Texture_Image.Length / 2], startIndex);
        }
    }

    public void MoveOut() {
        for (int i = 0; i < Texture_Image.Length; i++) {
            Texture_Image[i].SetActive(false);
        }
    }

    public void Recenter() {
        centerObj = centerChild.centeredObject;
        // The first three characters of the centred object's name give its album index, for
        // example "004_image" gives 4.
        int index = int.Parse(centerObj.name.Substring(0, 3));
        if(index == picIndex) { return; }

        // Only an album larger than the pool needs recycling; otherwise the index is recorded
        // directly.
        if (albumList.Count > Texture_Image.Length) {
            RecycleList(index);
        }
        else {
            picIndex = index;
            curFileName = albumList[picIndex].ImagePath;
        }

        if (index >= albumList.Count - 1) {
            this.SetImage(Texture_Image[Texture_root.transform.childCount - 1], index);
        }
        else if (index <= 0) {
            this.SetImage(Texture_Image[0], index);
        }
        else {
            this.SetImage(Texture_Image[1], index);
        }
    }

    private bool CheckRecycleList(int centerIndex) {
        Debuger.Log("  centerIndex: " + picIndex + " - " + centerIndex + "   all: " + albumList.Count);
        int length = albumList.Count;
        // Returns false for four edge moves: forward from 0 or from length - 2, and back from
        // length - 1 or from 1. In those steps picIndex changes but the pool stays where it is.
        if (centerIndex > picIndex && picIndex == length - 2) {
            return false;
        }
        else if (centerIndex > picIndex && picIndex == 0) {
            return false;
        }

        if (centerIndex < picIndex && picIndex == length - 1) {
            return false;
        }
        else if (centerIndex < picIndex && picIndex == 1) {
            return false;
        }

        return true;
    }

    private void RecycleList(int centerIndex) {
        while (picIndex < centerIndex) {
            if (!CheckRecycleList(centerIndex)) {
                picIndex ++;
            }
            else {
                picIndex++;
                // The front object jumps one pool width past the back, and its name index grows by
                // the pool size: with a pool of 3, "002_image" becomes "005_image".
                Texture_Image[0].transform.localPosition += new Vector3(Texture_Image.Length * SoftGlobal.SoftWidth, 0f, 0f);
                int index = int.Parse(Texture_Image[0].name.Substring(0, 3));
                Texture_Image[0].name = Texture_Image[0].name.Replace(Texture_Image[0].name.Substring(0,3), string.Format("{0:D3}", index + Texture_Image.Length));

                // Rotating the array left keeps Texture_Image in on-screen order, and
                // SetAsLastSibling brings the transform order into line with it.
                GameObject endItem = Texture_Image[0];
                for (int i = 0; i < Texture_Image.Length; i++) {
                    if (i < Texture_Image.Length - 1) {
                        Texture_Image[i] = Texture_Image[i + 1];
                    }
                    else {
                        Texture_Image[i] = endItem;
                    }
                }

                endItem.GetComponentInChildren<UITexture>().mainTexture = SoftDefault.GetBlack();
                endItem.transform.SetAsLastSibling();
            }

        }

        while (picIndex > centerIndex) {
            if (!CheckRecycleList(centerIndex)) {
                picIndex--;
            }
            else {
                picIndex--;
                // Backward moves mirror the forward case with Texture_Image[2] as the back slot.
                // Its name index drops by the pool size, so "005_image" becomes "002_image".
                Texture_Image[2].transform.localPosition -= new Vector3(Texture_Image.Length * SoftGlobal.SoftWidth, 0f, 0f);

                int index = int.Parse(Texture_Image[2].name.Substring(0, 3));
                Texture_Image[2].name = Texture_Image[2].name.Replace(Texture_Image[2].name.Substring(0, 3), string.Format("{0:D3}", (index - Texture_Image.Length)));

                GameObject endItem = Texture_Image[2];
                for (int i = 0; i < Texture_Image.Length; i++) {
                    if (Texture_Image.Length - i - 1 > 0) {
                        Texture_Image[Texture_Image.Length - i - 1] = Texture_Image[Texture_Image.Length - i - 2];
                    }
                    else {
                        Texture_Image[Texture_Image.Length - i - 1] = endItem;
                    }
                }

                endItem.GetComponentInChildren<UITexture>().mainTexture = SoftDefault.GetBlack();
                endItem.transform.SetAsFirstSibling();
            }
        }

        curFileName = albumList[picIndex].ImagePath;
    }

    private void SetImage(GameObject target, int index) {
        UITexture utexture = target.GetComponentInChildren<UITexture>();

        // A texture no longer named "black" already holds a loaded image, so it is left alone.
        if (utexture.mainTexture.name.Equals("black") == false) {
            return;
        }

        Debuger.Log("do singleton" + index + "   ");

        if (albumList.Count > index) {
            // Only paths containing ".png" are loaded, through a pooled ImageLoaderWT. Any other
            // entry, or an index past the album's end, shows the black default.
            if (albumList[index].ImagePath.Contains(".png") && utexture != null) {
                GameObject go = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
                go.GetComponent<ImageLoaderWT>().LoadImage(albumList[index].ImagePath, utexture, EImageType.ComicAlbum);
            }
            else {
                utexture.mainTexture = SoftDefault.GetBlack();
            }
        }
        else {
            utexture.mainTexture = SoftDefault.GetBlack();
        }
    }

    public void OnOpenImage(GameObject go) {
        // The tapped object's name prefix picks the album entry. Non-png entries are not opened,
        // and the viewer gets the path joined to SoftPath.SaveDataPath.
        string path = albumList[int.Parse(go.name.Substring(0, 3))].ImagePath;
        Debuger.Log(path);
        if (!path.Contains(".png")) {
            return;
        }

        manager.GetPhoto().ViewPhoto(SoftPath.SaveDataPath + path);
    }

    public void ResetData(EInfoType type, int index, List<AlbumData> list) {
        // Only records the new album and resets picIndex to 0. UpdateInfo must run afterwards to
        // lay out the pool from index 0.
        SoftGlobal.curAlbumType = type;
        picIndex = 0;
        startIndex = index;
        albumList = list;
        curFileName = string.Empty;
    }

}
