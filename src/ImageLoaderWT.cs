/*
 * Loads a remote image into a UITexture, using copies cached on disk first, then a resized variant
 * from the URL_WT_Base server, then the original from the URL_Base server. LoadImage,
 * LoadGlobalImage and LoadImageByName record the target texture, type and callback. LoadPic then
 * resolves a local path or downloads and caches the bytes, and hands that path to LoadImageOver.
 * LoadImageOver starts LoadFile, which reads the path into a texture. The window recorded in
 * OnEnable is checked every frame and again when LoadFile finishes; if it has changed, the load is
 * dropped and the object goes back to the pool, unless LoadGlobalImage set it to WindowType.Null.
 * Thumbnail types are cached in a "thumb/" folder next to the file.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 全新的加载图片类.
/// 加载过程进行优化：
/// 服务器缩略图：直接向服务器请求缩略图，减少流量。
/// 本地缓存缩略图：本地也进行缓存。
/// </summary>
public class ImageLoaderWT : MonoBehaviour {
    //需要加载的UITexture
    public UITexture image;
    //图片资源路径，相对于域名
    public string filePath = string.Empty;
    //图片类型，不同类型使用不同的默认图片
    EImageType imageType;

    //加载图片成功后的回调
    private Action<int> loadOver;
    private SoftManager manager;
    // 记录本图片对象启动的界面，如果界面发生变化，则该图片对象不显示。
    WindowType startType;
    /// <summary>
    /// Looked up with (int)imageType to build the suffix after "@!" in the resized-image URL. The
    /// order must follow the enum's numeric values, and an enum value at or past the array length
    /// throws.
    /// </summary>
    public static string[] ImageUrlModify = {
        string.Empty,
        "comicimage",
        "comicposter",
        "comicalbum",
        "comicalbumthumb",
        "clubimage",
        "clubalbum",
        "clubalbumthumb",
        "goodimage",
        "goodalbum",
        "goodalbumthumb",
        "userimage",
        string.Empty
    };
    void OnEnable() {
        if (manager == null) {
            manager = SoftManager.Singleton();
        }
        // A pooled object that is enabled again takes the window that is current at that moment;
        // LoadGlobalImage overrides this afterwards with WindowType.Null.
        startType = manager.curWindowType;
    }
    void OnDisable() {
    }
    void Update() {
        // WindowType.Null marks a global image that is never cancelled. For any other image, a
        // window change reports 0 to the callback and returns the object to the pool.
        if (startType != manager.curWindowType && startType != WindowType.Null) {
            if (loadOver != null) {
                loadOver(0);
            }
            RestNull();
        }
    }
    /// <summary>
    /// 图片对象释放
    /// </summary>
    public void RestNull()
    {
        // Clearing loadOver and image means a LoadFile still running later assigns no texture and
        // calls no callback for this released use.
        loadOver = null;
        filePath = string.Empty;
        image = null;
        GamePoolManager.GetInstance().ReduceObject(EGameProps.PicLoaderWT, gameObject);
    }
    /// <summary>
    /// 获得对应类型的默认图片
    /// </summary>
    /// <returns>The default image.</returns>
    Texture GetDefaultImage() {
        Texture tex = null;
        // Types without their own case fall to the white default.
        switch (imageType) {
            case EImageType.ComicImage:
                tex = SoftDefault.GetComicImage();
                break;
            case EImageType.ComicPoster:
                tex = SoftDefault.GetComicPoster();
                break;
            case EImageType.ComicAlbum:
            case EImageType.ClubAlbum:
            case EImageType.GoodAlbum:
                tex = SoftDefault.GetBlack();
                break;
            case EImageType.ComicAlbumThumb:
            case EImageType.ClubAlbumThumb:
                tex = SoftDefault.GetThumb();
                break;
            case EImageType.ClubImage:
                tex = SoftDefault.GetClubImage();
                break;
            case EImageType.GoodImage:
                tex = SoftDefault.GetGoodsImage();
                break;
            case EImageType.GoodAlbumThumb:
                tex = SoftDefault.GetWhite();
                break;
            case EImageType.UserImage:
                tex = SoftDefault.GetDefaultFace();
                break;
            default:
                tex = SoftDefault.GetWhite();
                break;
        }
        return tex;
    }
    /// <summary>
    /// 加载指定对象的图片
    /// 如果图片对象已经进入另外一个界面，则加载的图片对象直接被释放
    /// </summary>
    /// <param name="path">文件资源路径</param>
    /// <param name="texture">图片对象，用于显示图片</param>
    /// <param name="loadType">加载图片资源的类型</param>
    /// <param name="callback">加载成功后的回调</param>
    public void LoadImage(string path, UITexture texture, EImageType loadType, Action<int> callback = null)
    {
        filePath = path;
        image = texture;
        imageType = loadType;
        loadOver = callback;
        // The coroutine runs up to its first yield during StartCoroutine and reads imageType to
        // build URLs, so the fields must be set before this call.
        StartCoroutine(LoadPic(LoadImageOver, filePath));
    }

    /// <summary>
    /// Loads the image.
    /// 如果图片对象已经进入另外一个界面，还是显示该图片
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="texture">Texture.</param>
    /// <param name="loadType">Load type.</param>
    /// <param name="act">Act.</param>
    public void LoadGlobalImage(string path, UITexture texture, EImageType loadType, Action<int> act = null)
    {
        // Runs after OnEnable has set startType, so neither Update nor LoadFile cancels this load
        // when the window changes.
        startType = WindowType.Null;
        LoadImage(path, texture, loadType, act);
    }
    /// <summary>
    /// Loads the user face.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="texture">Texture.</param>
    /// <param name="callback">Callback.</param>
    public void LoadImageByName(string name, UITexture texture, Action<int> callback = null)
    {
        image = texture;
        loadOver = callback;
        // Relies on manager having been set in OnEnable. imageType is only set once the reply
        // arrives.
        manager.net.GetUserFace(LoadImageByNameOver, name);
    }
    //根据名称请求用户图像数据
    void LoadImageByNameOver(string txt)
    {
        // The object was released while the request was pending.
        if(image==null)
        {
            return;
        }
        // A reply of 4 characters or fewer is treated as a failure and gets the default face.
        if (txt.Length > 4)
        {
            NetShortData data = ConfigLoader<NetShortData>.Load(txt);
            if (!string.IsNullOrEmpty(data.data)) {
                imageType = EImageType.UserImage;
                // A coroutine cannot start on an inactive object, so in that case no image,
                // default or otherwise, is shown and loadOver is not called.
                if (gameObject.activeSelf) {
                    StartCoroutine(LoadPic(LoadImageOver, data.data));
                }
                return;
            }
        }
        //加载用户头像失败或者头像为空，均使用默认头像
        image.mainTexture = GetDefaultImage();
    }
    //图片加载成功，开始去读取绝对路径下的图片
    private void LoadImageOver(string path)
    {
        // The path is a readable location or an empty string; an empty string leads LoadFile to
        // show the default image.
        StartCoroutine(LoadFile(path));
    }
    //判断图片是否属于缩略图。属于缩略图，那么从磁盘查有没缩略图缓存，没有再下载且切割图片
    bool isImageThumb()
    {
        return imageType == EImageType.ClubAlbumThumb || imageType == EImageType.ComicAlbumThumb || imageType == EImageType.GoodAlbumThumb;
    }

    //判断相对路径拼接后是否仍位于缓存目录之内
    private static bool IsInsideSaveDataPath(string relative) {
        try {
            // basePath is normalised to end in exactly one separator, so a sibling folder such as
            // "cache2" does not pass the prefix test for "cache". Exceptions from GetFullPath,
            // such as those for invalid characters, give false.
            string root = string.IsNullOrEmpty(SoftPath.SaveDataPath) ? "." : SoftPath.SaveDataPath;
            string basePath = System.IO.Path.GetFullPath(root).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                + System.IO.Path.DirectorySeparatorChar;
            // The relative part is appended without a separator, so it is expected to start with
            // "/". For example, with SaveDataPath "/data/cache", "/../x.png" resolves to
            // "/data/x.png" and is rejected.
            string fullPath = System.IO.Path.GetFullPath(SoftPath.SaveDataPath + relative);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal);
        } catch (Exception) {
            return false;
        }
    }

    //判断本地是否有缓存数据下载。
    IEnumerator LoadPic(ImageCallBack callback, string file) {
        // localPath is the location WWW reads, and it matches the file written at savePath; the
        // cache checks below test savePath but return localPath.
        string localPath = SoftPath.DownLoadDataPath + file;
        string urlPath = NetWorkInterface.URL_Base + file;
        string wtPath = NetWorkInterface.URL_WT_Base + file + "@!" + ImageUrlModify[(int)imageType];
        string savePath = SoftPath.SaveDataPath + file;
        string dir = savePath.Substring(0, savePath.LastIndexOf("/"));
        // For example, "a/b/c.jpg" becomes "a/b/thumb/c.jpg", and "c.jpg" (no slash) becomes
        // "thumb/c.jpg".
        string thumbPath = file == null ? file : file.Insert(file.LastIndexOf("/") + 1, "thumb/");
        bool needLoad = true;
        // An empty path, the literal "null" or a path that escapes the cache folder is not
        // downloaded, and the empty result makes LoadFile show the default image.
        if (string.IsNullOrEmpty(file) || file.Equals("null")
            || !IsInsideSaveDataPath(file) || !IsInsideSaveDataPath(thumbPath)) {
            needLoad = false;
            if (callback != null) {
                callback(string.Empty);
            }
        }
        // Thumbnail types only use a cached thumbnail, even if the full image is cached.
        if (needLoad && isImageThumb() && System.IO.File.Exists(SoftPath.SaveDataPath + thumbPath)) {
            needLoad = false;
            if (callback != null) {
                callback(SoftPath.DownLoadDataPath + thumbPath);
            }
        }
        if (needLoad && !isImageThumb() && System.IO.File.Exists(savePath)) {
            //如果图片不是缩略图，该图片已经缓存在本地
            needLoad = false;
            if (callback != null) {
                callback(localPath);
            }
        }
        if (needLoad) {
            byte[] data = null;
            WWW www_wt = null;
            WWW www_old = null;
            // Asks for the server-side resized variant named by the type's suffix.
            www_wt = new WWW(wtPath);
            yield return www_wt;
            if (www_wt.error == null) {
                data = www_wt.bytes;
            } else {
                //如果从WT获取不成功，尝试从65服务器下回原图
                www_old = new WWW(urlPath);
                // Falls back to the original file when the resized request fails.
                yield return www_old;
                if (www_old.error == null) {
                    data = www_old.bytes;
                } else {
                    Debuger.Log("get url error : " + file);
                }
            }
            //加载图片数据
            if (data != null) {
                Debuger.Log(" Load  Pic by Url. Pic Size: " + data.Length);
                string retPath = string.Empty;
                if (isImageThumb()) {
                    string saveThumbPath = SoftPath.SaveDataPath + thumbPath;
                    string dirThumb = saveThumbPath.Substring(0, saveThumbPath.LastIndexOf("/"));
                    retPath = SoftPath.DownLoadDataPath + thumbPath;
                    // A successful WT reply is already the small image, so it is stored as the
                    // thumbnail as is. The original is stored as the full image, and a 128x128 PNG
                    // made from it is written as the thumbnail, replacing any existing one.
                    if (www_wt.error == null) {
                        if (!System.IO.Directory.Exists(dirThumb)) {
                            System.IO.Directory.CreateDirectory(dirThumb);
                        }
                        if (!System.IO.File.Exists(saveThumbPath)) {
                            System.IO.File.WriteAllBytes(saveThumbPath, data);
                        }
                    } else {
                        if (!System.IO.Directory.Exists(dir)) {
                            System.IO.Directory.CreateDirectory(dir);
                        }
                        if (!System.IO.File.Exists(savePath)) {
                            System.IO.File.WriteAllBytes(savePath, data);
                        }
                        if (!System.IO.Directory.Exists(dirThumb)) {
                            System.IO.Directory.CreateDirectory(dirThumb);
                        }
                        // Scales a copy so that www_old.texture is not changed; the copy is
                        // destroyed once it is encoded.
                        Texture2D texture = Texture2D.Instantiate(www_old.texture) as Texture2D;
                        TextureScale.Bilinear(texture, 128, 128);
                        System.IO.File.WriteAllBytes(saveThumbPath, texture.EncodeToPNG());
                        Destroy(texture);
                    }
                } else {
                    if (!System.IO.Directory.Exists(dir)) {
                        System.IO.Directory.CreateDirectory(dir);
                    }
                    if (!System.IO.File.Exists(savePath)) {
                        System.IO.File.WriteAllBytes(savePath, data);
                    }
                    retPath = localPath;
                }
                if (callback != null) {
                    callback(retPath);
                }
            } else {
                if (callback != null) {
                    callback(string.Empty);
                }
            }
        }
    }
    //图片加载成功后，开始下载绝对路径图片
    IEnumerator LoadFile(string url) {
        int loadSuccess = 0;
        // Polls every 10 ms while SoftGlobal.wraping is true, and again after the download, so a
        // texture is only assigned while the flag is clear.
        while (SoftGlobal.wraping) {
            yield return new WaitForSeconds(0.01f);
        }
        // An empty url shows the default image and still reports 1.
        if (string.IsNullOrEmpty(url)) {
            if (image != null) {
                loadSuccess = 1;
                image.mainTexture = GetDefaultImage();
            }
        } else {
            var www = new WWW(url);
            yield return www;
            while (SoftGlobal.wraping) {
                yield return new WaitForSeconds(0.01f);
            }
            // A failed or zero-size read shows the default image and reports 0.
            if (www.error != null) {
                Debug.Log("Load Image Resource fail: " + www.error + "\n" + url);
                if (image != null) {
                    image.mainTexture = GetDefaultImage();
                }
            } else if (www.size == 0) {
                if (image != null) {
                    image.mainTexture = GetDefaultImage();
                }
            } else if (startType == manager.curWindowType || startType == WindowType.Null) {
                if (image != null) {
                    loadSuccess = 1;
                    //将图片整张显示
                    image.mainTexture = www.texture;
                    // Resizing depends on context: full view in the ViewImage window, 690x920 for
                    // "ImageAlbum" names, 518x920 for "ComicBoard" names.
                    if (manager.curWindowType == WindowType.ViewImage) {
                        image.transform.parent.GetComponent<ResizeImage>().OnImageFull();
                    }
                    else if (image.name.Contains("ImageAlbum")) {
                        image.GetComponent<ResizeImage>().OnImageSize(690, 920);
                    }
                    else if (image.name.Contains("ComicBoard")) {
                        image.GetComponent<ResizeImage>().OnImageSize(518, 920);
                    }
                }
            }
        }
        // Runs on every exit from LoadFile unless RestNull has already cleared the callback.
        if (loadOver != null) {
            loadOver(loadSuccess);
        }
        yield return new WaitForSeconds(0.5f);
        // Returns the object to the pool half a second after the result is reported.
        GamePoolManager.GetInstance().ReduceObject(EGameProps.PicLoaderWT, gameObject);
    }
}
