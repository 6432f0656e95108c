/*
 * Fetches an image by relative path, shows it on a UITexture, then returns the host object to a
 * pool. LoadImage stores the target and starts LoadPic, which reuses a saved copy or downloads one
 * and reports a path. LoadImageOver then runs LoadFile to put that path's texture on the stored
 * image.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Receives the path to load, or an empty string when no image is available.
/// </summary>
delegate void ImageCallBack(string file);

public class ImageLoaderInLogin : MonoBehaviour {
	
	//账户信息，玩家头像，ID
	public string filePath = string.Empty;
	public UITexture image;
	SoftLogin   manager;
	
	System.Action<string> loadOver;
	
	void OnEnable () 
	{
		// The object is kept alive across scene loads until the pool takes it back.
		DontDestroyOnLoad(gameObject);
		
		if(null == manager)
		{
			manager = SoftLogin.Singleton();
		}
	}
	
	void OnDisable()
	{
	}
	
	void Update () {
	}
	
	public void LoadImage(string path, UITexture texture)
	{
		filePath = path;
		image = texture;
		StartCoroutine( LoadPic(new ImageCallBack(LoadImageOver), filePath));
	}
	
	void LoadImageOver(string path)
	{
		StartCoroutine(LoadFile(path));
	}
	
		
	// 初用者 - 网络请求
	IEnumerator LoadPic(ImageCallBack act , string file){  
		
		string localPath = SoftPath.DownLoadDataPath + file;
		string urlPath = NetWorkInterface.URL_Base + file ;
		string savePath = SoftPath.SaveDataPath + file;
		string dir = savePath.Substring(0 , savePath.LastIndexOf("/"));
		
		// An empty name or the literal text "null" is reported as an empty path.
		if( string.IsNullOrEmpty(file) || file.Equals("null") )
		{ 
			if(null != act ){ act(string.Empty) ;}
		}
		else if(!IsInsideFolder(SoftPath.SaveDataPath, savePath))
		{
			// Rejects names that resolve outside the save folder, such as ones climbing out with
			// "../".
			Debuger.Log("invalid image path: " + file);
			if(null != act ){ act(string.Empty) ;}
		}
		else{
			if(File.Exists(savePath)) 
			{
				if(null != act ){ act(localPath) ;}
			}else
			{ 
				WWW www = new WWW(urlPath); 
				yield return www; 
		 
		 		if (www.error != null)
				{
					Debuger.Log("error is :" + www.error + " \n"  + urlPath);
					if(null != act ){ act(string.Empty) ;}
				}
				else
				{
					Debuger.Log("request ok. Load  Pic by Url. Pic Size: " + www.size);

					if(!Directory.Exists(dir))
					{
						Directory.CreateDirectory(dir);
					}

					// Checked again because the coroutine yielded during the download, so an
					// existing file is kept as is.
					if(!File.Exists(savePath))
					{
						File.WriteAllBytes(savePath, www.bytes);
					}
					if(null != act ){ act(localPath) ;}
				}
				
			} 
		}
    }  
	
	/// <summary>
	/// The trailing separator blocks sibling prefixes: with root "/data/" the path "/data2/a.png"
	/// fails, while a bare "/data" would match it. Any exception from path resolution counts as
	/// outside.
	/// </summary>
	private static bool IsInsideFolder(string baseDir, string path)
	{
		try
		{
			string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
			if(!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				root += Path.DirectorySeparatorChar;
			}
			string full = Path.GetFullPath(path);
			return full.StartsWith(root, StringComparison.Ordinal);
		}
		catch(Exception)
		{
			return false;
		}
	}
	  
	private IEnumerator LoadFile(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("Load Image Resource fail: " + www.error);
		}
		else
		{
			if(image != null)
			{
				image.mainTexture = www.texture;
				// Any path containing "0.png", "10.png" included, is sized to SoftGlobal's width
				// and height; others get their native pixel size.
				if(url.Contains("0.png")) 
				{
					image.width = SoftGlobal.SoftWidth;
					image.height = SoftGlobal.SoftHeight;
				}else
				{
					image.MakePixelPerfect();
				}
			}
		}
		
		// Runs after success or failure alike, so the object always goes back to the pool.
		yield return new WaitForSeconds(0.5f);
        GamePoolManager.GetInstance().ReduceObject(EGameProps.PicLoader, gameObject);

	}
}
