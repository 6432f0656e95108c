/*
 * Loads and shows the article named in SoftGlobal. LoadWriting fetches its config text through
 * manager.net, LoadTxtOver parses it into a WritingConfig, and Show instantiates image cells and
 * then text cells under the table. A DownLoad pause is set before each fetch, and Update lifts it
 * once no image cell is waiting on its placeholder. Init must run first because it supplies the
 * manager and prefabs, and ResetNull destroys the cells and forgets the article so it reloads.
 */
using UnityEngine;
using System.Collections;

public class WritingInfo : MonoBehaviour
{
    private EInfoType infoType;//like the image type

    public string fileName = string.Empty;
    /// <summary>
    /// For example, article abc gives File/AD/abc/abc, and the saved copy is that path under
    /// SaveDataPath with .txt appended.
    /// </summary>
    private string ADPath = string.Empty;//file (folder add name)full path
    public UISprite background;
    public UITable tableRoot;
    public GameObject error;

    //static object folder
    private Object prefabImage;
    private Object prefabTxt;

    public WritingConfig data;
    private SoftManager manager;

    private System.Collections.ArrayList prefabList = new System.Collections.ArrayList();

    /// <summary>
    /// Set after Show or after a failed load, and while it is true, Update polls the image cells.
    /// </summary>
    private bool loading = false;
    private float timeCounter = 0f;
    private float timeTick = 0.7f;

    public void Init()
    {
        manager = SoftManager.Singleton();

        if (prefabImage == null)
        {
            prefabImage = Resources.Load("Prefab/W_PrefabImage");
        }

        if (prefabTxt == null)
        {
            prefabTxt = Resources.Load("Prefab/W_PrefabTxt");
        }
    }

    private void Update()
    {
        if (loading)
        {
            if (timeCounter < timeTick)
            {
                timeCounter += Time.deltaTime;
            }
            else
            {
                timeCounter = 0f;

                WriteImage curImage;
                bool noLoader = true;
                string defaultName = SoftDefault.GetWhite().name;

                // Text cells have no WriteImage and are skipped. An image counts as busy only
                // while it is loading and still shows the white placeholder, so cells that were
                // never made visible do not hold the pause.
                for (int i = 0; i < prefabList.Count; i++)
                {
                    curImage = (prefabList[i] as GameObject).GetComponent<WriteImage>();

                    if (curImage != null && curImage.loading && curImage.image.mainTexture.name.Equals(defaultName))
                    {
                        noLoader = false;
                        break;
                    }
                }

                if (noLoader)
                {
                    loading = false;
                    manager.GetPause().CancelPause(PauseType.DownLoad);
                }
            }
        }
    }

    public void ResetNull()
    {
        error.SetActive(false);

        for (int i = 0; i < prefabList.Count; i++)
        {
            Destroy(prefabList[i] as GameObject);
        }

        prefabList.Clear();
        fileName = string.Empty;
    }

    public void LoadWriting()
    {
        // The article currently shown is not rebuilt (ResetNull and a failed load forget it).
        if (fileName.Equals(SoftGlobal.curADName))
        {
            return;
        }

        //record
        infoType = SoftGlobal.curADType;
        fileName = SoftGlobal.curADName;
        ADPath = "File/AD/" + fileName + "/" + fileName;

        string saveFile = SoftPath.SaveDataPath + ADPath + ".txt";
        manager.GetPause().SetPause(PauseType.DownLoad);

        // With a saved copy on disk, the request passes 1 and replies straight to LoadTxtOver.
        // Otherwise it passes 0 and replies to LoadWritingOver, which then fetches the .txt.
        if (System.IO.File.Exists(saveFile))
        {
            manager.net.GetWriting(LoadTxtOver, ADPath, infoType, 1);
            return;
        }

        manager.net.GetWriting(LoadWritingOver, ADPath, infoType, 0);
    }

    private void LoadWritingOver(string txt)
    {
        Debuger.Log("Load Writing config Over: " + txt);

        // Replies under ten characters are treated as error messages. Passing an empty string into
        // LoadTxtOver reuses its failure path, which forgets the article and sets loading.
        if (txt.Length < 10)
        {
            ShowErrorWriting();
            manager.GetWindowTips().ShowError(txt);

            LoadTxtOver(string.Empty);
            return;
        }

        StartCoroutine(manager.net.LoadTxt(LoadTxtOver, ADPath + ".txt"));
    }

    private void LoadTxtOver(string txt)
    {
        Debuger.Log("Load Writing Txt Over: " + txt);

        // A failed article is forgotten, so opening it again reloads it, and Update lifts the
        // download pause as no cell is loading.
        if (txt.Length < 10)
        {
            ShowErrorWriting();
            manager.GetWindowTips().ShowError(txt);
            fileName = string.Empty;
            loading = true;
            return;
        }

        NetWritingConfig net = ConfigLoader<NetWritingConfig>.Load(txt);
        data = NetConvert.ToWritingConfig(net);
        // Publishes the loaded article's ID through SoftGlobal.
        SoftGlobal.curADID = data.ID;

        Show();
    }

    private void Show()
    {
        GameObject cell;

        //images
        for (int i = 0; i < data.images.Length; i++)
        {
            cell = Instantiate(prefabImage) as GameObject;
            cell.transform.parent = tableRoot.transform;
            cell.transform.localScale = Vector3.one;
            cell.transform.localPosition = Vector3.zero;
            // Cell names start with the two-digit index, so index 3 gives 03_image.
            cell.name = data.images[i].index.ToString("d2") + "_image";
            cell.GetComponent<WriteImage>().Init(ref data.images[i], i);
            prefabList.Add(cell);
        }

        for (int i = 0; i < data.txts.Length; i++)
        {
            cell = Instantiate(prefabTxt) as GameObject;
            cell.transform.parent = tableRoot.transform;
            cell.transform.localScale = Vector3.one;
            cell.transform.localPosition = Vector3.zero;
            cell.name = data.txts[i].index.ToString("d2") + "_txt";
            cell.GetComponent<WriteTxt>().Init(data.txts[i]);
            prefabList.Add(cell);
        }

        // Starts the Update polling and makes the table lay out the new cells again.
        loading = true;
        tableRoot.repositionNow = true;
    }

    private void ShowErrorWriting()
    {
        error.SetActive(true);
    }
}
