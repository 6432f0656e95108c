/*
 * Starts image picking and loads the chosen picture into a UI texture. On Android or iPhone each
 * Open or Post method asks SDKSoftTool for the native picker and records the file name it expects
 * under DownLoadDataPath. On other platforms they fall back to OpenWinFile, which only acts in the
 * Windows editor or player. ReceiveMessage takes the picked path and, depending on what the
 * receiver holds, either notifies it by SendMessage or starts LoadTexture. LoadTexture reads the
 * file with WWW, shows it on the receiver's child UITexture, clears its labels and reports 0 or 1
 * through the callback set by OpenFace.
 */
using UnityEngine;
using System.IO;
using System;

/// <summary>
/// 游戏内图片查看
/// </summary>
#region 游戏内图片查看
public class PhotoReceiver : MonoBehaviour
{
    /// <summary>
    /// Assigned only in OpenFace and kept for later loads until OpenFace runs again; it gets 0 on a
    /// load error and 1 otherwise.
    /// </summary>
    Action<int> photoCallBack;

    /// <summary>
    /// Object holding the UITexture and labels to fill, and the target of the SendMessage
    /// notifications.
    /// </summary>
    public GameObject receiver;

    /// <summary>
    /// On mobile, the full path the picker is expected to write; after a desktop pick, the chosen
    /// file's path.
    /// </summary>
    public string filePath;

    void Start()
    {
    }

    void OpenWinFile()
    {
        // Only the Windows editor or player open a dialog; other desktop platforms do nothing.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            DllFileReader reader = new DllFileReader();
            if (reader.OpenFile())
            {
                filePath = reader.filePath;
                // On desktop LoadTexture uses this path as given.
                StartCoroutine(LoadTexture(filePath));
            }
        }
    }

    public void OpenAlbums()
    {
        // Frees assets that are no longer referenced before a new picture can be loaded.
        Resources.UnloadUnusedAssets();
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SDKSoftTool.OpenAlbums();
            // Only records the expected path; loading waits until ReceiveMessage is called.
            filePath = SoftPath.DownLoadDataPath + "Poster.png";
            
        }
        else
        {
            OpenWinFile();
        }
    }

    public void OpenIcon()
    {
        Resources.UnloadUnusedAssets();
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SDKSoftTool.OpenIcon();
            filePath = SoftPath.DownLoadDataPath + "Icon.png";
        }
        else
        {
            OpenWinFile();
        }        
    }

    public void OpenFace(Action<int> callback = null)
    {
        Resources.UnloadUnusedAssets();
        photoCallBack = callback;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SDKSoftTool.OpenFace();
            filePath = SoftPath.DownLoadDataPath + "Face.png";
        }
        else
        {
            OpenWinFile();
        }
    }

    public void OpenImage()
    {
        Resources.UnloadUnusedAssets();
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SDKSoftTool.OpenImage();
            filePath = SoftPath.DownLoadDataPath + "Image.png";
        }
        else
        {
            OpenWinFile();
        }
    }

    public void PostPhoto()
    {
        Resources.UnloadUnusedAssets();
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SDKSoftTool.PostPhoto();
            filePath = SoftPath.DownLoadDataPath + "Photo.png";
        }
        else
        {
            OpenWinFile();
        }
    }

    public void ViewPhoto(string path)
    {
        Resources.UnloadUnusedAssets();
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SDKSoftTool.ViewPhoto(path);
        }
        else
        {
            OpenWinFile();
        }
    }

   

    /// <summary>
    /// Any path without "png" in it clears filePath and is ignored.
    /// </summary>
    void ReceiveMessage(string path)
    {
        if (!path.Contains("png"))
        {
            filePath = string.Empty;
            return;
        }

        // A receiver with no UITexture is only told via ReceivePhotoOver, and one carrying
        // ReceivePhotoFlag gets OnReceiveOver instead of a texture load; DontRequireReceiver
        // avoids an error when no handler exists.
        if (receiver.GetComponentInChildren<UITexture>() == null)
        {
            receiver.SendMessage("ReceivePhotoOver", SendMessageOptions.DontRequireReceiver);
        }
        else if (receiver.GetComponent<ReceivePhotoFlag>() != null)
        {
            receiver.SendMessage("OnReceiveOver", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            StartCoroutine(LoadTexture(path));
        }
    }


    System.Collections.IEnumerator LoadTexture(string name)
    {
        string path = string.Empty;
        // On mobile the argument is treated as a name relative to DownLoadDataPath, e.g.
        // "Face.png"; on desktop it is already a full path.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = SoftPath.DownLoadDataPath + name;
        }
        else
        {
            path = name;
        }
        Debuger.Log("Get Picture Path: " + path);
        WWW www = new WWW(path);
        // Suspends the coroutine until the WWW read has finished.
        yield return www;
        if (www.error != null)
        {
            Debuger.Log(www.error);
            if (photoCallBack != null)
            {
                photoCallBack(0);
            }
        }
        else
        {
            // A null texture skips the display but still reports success with 1.
            if (www.texture != null)
            {
                receiver.GetComponentInChildren<UITexture>().mainTexture = www.texture;
                
                // Clears the text of every label under the receiver once the picture is shown.
                UILabel[] labels = receiver.GetComponentsInChildren<UILabel>();
                foreach(UILabel label in labels)
                {
                    label.text = string.Empty;
                }
            }
            if (photoCallBack != null)
            {
                photoCallBack(1);
            }
        }
        
    }
}
#endregion
