/*
 * Runs the startup screen. It initialises the SDK, sharing, screen and default data, then fetches
 * a text config from the server that names a set of login background pictures. StartLogin takes
 * that name, starts loading the locally saved preferences and checks whether all four pictures are
 * already saved; it downloads the missing ones, but they are not shown in this run because the
 * check happens once. When the preferences finish loading, ChangeScene waits out a three second
 * minimum from Start and then switches to the Main scene.
 */
using UnityEngine;
using System.Collections;

public class SoftLogin : MonoBehaviour
{
    public UILabel label_version;
    public NetWorkInterface m_net;
    public ScreenAdapter m_screenAdapter;
    public ShareSDKApi m_share;
    public GameObject back_default;
    public GameObject back_net;
    public UITexture[] back_images;

    /// <summary>
    /// Only the first instance to run Awake is stored here; later instances leave it unchanged.
    /// </summary>
    private static SoftLogin m_instance;
    private float startTime;
    private string loginImageName = string.Empty;
    /// <summary>
    /// The arguments are a base path, the image set name and the picture index. For index 2 this
    /// gives base + File/Login/&lt;name&gt;/2.png. The same pattern builds the download URL, the
    /// save path and the loader path.
    /// </summary>
    private string imagePathFormat = "{0}File/Login/{1}/{2}.png";

    public static SoftLogin Singleton()
    {
        return m_instance;
    }


    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        if (m_net == null)
        {
            m_net = GetComponent<NetWorkInterface>();
        }
        Debuger.EnableLog = true;
        SDKSoftTool.InitSDK();
        m_share.InitShare();
        m_screenAdapter.InitScreen(); 

        if (SoftDefault.inited == false)
        {
            SoftDefault.Init();
        }
    }

    void Start()
    {
        this.label_version.text = "Version: " + SoftGlobal.versionName;
        LoadingManager.SetNetInterface(m_net);
        back_default.SetActive(false);
        back_net.SetActive(false);
        // This is the reference point for the three second minimum in ChangeScene.
        startTime = Time.time;

        GetLoginImage();
        StartCoroutine(baiduMapCheck());
    }

    public IEnumerator baiduMapCheck()
    {
        yield return new WaitForSeconds(1);
        GeoCodeReceiver.RequestLocation();
    }

    void GetLoginImage()
    {
        loginImageName = string.Empty;
        //鍥剧墖
        StartCoroutine(LoadImageSet(StartLogin));
    }

    void StartLogin(string txt)
    {
        if (!string.IsNullOrEmpty(txt))
        {
            // An empty or null response leaves loginImageName empty.
            loginImageName = ConfigLoader<NetShortData>.Load(txt).data;
        }
        //load
        SoftGlobal.LoadLocalPre(LoadOver);
        //pic
        CheckPic();
    }

    void LoadOver(object obj)
    {
        StartCoroutine(ChangeScene());
    }

    void Update()
    {
    }

    /// <summary>
    /// Polls every 0.1 s until SoftGlobal.initFirst is false and three seconds have passed since
    /// Start. For example, if loading ends at 1.2 s, the scene still changes at about 3 s.
    /// </summary>
    IEnumerator ChangeScene()
    {
        while (SoftGlobal.initFirst)
        {
            yield return new WaitForSeconds(0.1f);
        }
        while (Time.time - startTime < 3)
        {
            yield return new WaitForSeconds(0.1f);
        }

        Resources.UnloadUnusedAssets();
        Application.LoadLevel("Main");
    }

    void CheckPic()
    {
        int count = 0;
        // Only indices 0 to 3 are checked. Each missing picture starts its own download, but the
        // default background stays up unless all four already exist.
        for (int i = 0; i < 4; i++)
        {
            string savePath = string.Format(imagePathFormat, SoftPath.SaveDataPath, loginImageName, i);
            if (System.IO.File.Exists(savePath))
            {//有鍥剧墖
                count++;
            }
            else
            {//娌＄殑璇?涓嬭浇
                StartCoroutine(LoadPic(i));
            }
        }

        //濡傛灉鍥剧墖鍏ㄩ儴瀛樺湪
        if (count == 4)
        {
            back_net.SetActive(true);
            SetNewImage();
        }
        else
        {
            back_default.SetActive(true);
        }
    }

    public IEnumerator LoadImageSet(System.Action<string> act)
    {
        string file = "File/Login/Login.txt";
        string urlPath = NetWorkInterface.URL_Base + file;
        WWW www = new WWW(urlPath);
        yield return www;
        if (www.error != null)
        {
            Debuger.Log("error is :" + www.error + "  \n" + urlPath);
        }
        if (act != null)
        {
            // The callback is invoked even after an error, with whatever text the request
            // returned.
            act(www.text);
        }
    }
    public IEnumerator LoadPic(int index)
    {
        string urlPath = string.Format(imagePathFormat, NetWorkInterface.URL_Base, loginImageName, index);
        string savePath = string.Format(imagePathFormat, SoftPath.SaveDataPath, loginImageName, index);
        WWW www = new WWW(urlPath);
        yield return www;
        if (www.error != null)
        {
            Debuger.Log("error is :" + www.error + " \n" + urlPath);
        }
        else
        {
            // Takes everything before the last slash as the folder and creates it before writing
            // the bytes.
            string dir = savePath.Substring(0, savePath.LastIndexOf("/"));
            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }
            System.IO.File.WriteAllBytes(savePath, www.bytes);
        }
    }
    void SetNewImage()
    {
        for (int i = 0; i < back_images.Length; i++)
        {
            // Built with an empty base, so the loader receives the relative File/Login path. One
            // pooled loader is taken for each entry of back_images, whatever the length of that
            // array.
            string savePath = string.Format(imagePathFormat, string.Empty, loginImageName, i);
            GameObject loader = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoader);
            loader.GetComponent<ImageLoaderInLogin>().LoadImage(savePath, back_images[i]);
        }
    }
}
