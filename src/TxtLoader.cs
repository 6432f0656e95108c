/*
 * Reads a named ".txt" file as text and passes it to onLoadAction. LoadLocal reads only from
 * SoftPath.LocalPathURL. LoadFile tries the DownLoadDataPath copy first, then the given url, and
 * saves a download under SaveDataPath so a later call finds it locally. Both are coroutines the
 * caller must start, after setting onLoadAction.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 文本文件读取器.
/// </summary>
public class TxtLoader{
	//加载成返回时回调函数
	public Action<string> onLoadAction;

	// 从本地读取文件数据，Editor环境使用
	public IEnumerator LoadLocal(string name) {
		string fileName;
		if (name == string.Empty) {
			//魔数 e
			fileName = "e.txt";
		} else {
			fileName = name + ".txt";
		}
		//从本地读取数据
		WWW www = new WWW(SoftPath.LocalPathURL + fileName);
		yield return www;
		// On failure this only logs; onLoadAction is not called.
		if(www.error != null) {

			Debuger.Log("Load Local Resource fail: " + www.error);

		} else {
			Debuger.Log ("Load Local Resource OK. \n" + System.Text.Encoding.Default.GetString(www.bytes));
			if (onLoadAction != null) {
				onLoadAction(System.Text.Encoding.Default.GetString(www.bytes));
			}
		}
	}
	//向服务器请求数据
	public IEnumerator LoadFile(string name, string url) {

		string fileName;
		if (name == string.Empty) {
			//魔数 e
			fileName = "e.txt";
		} else {
			fileName = name + ".txt";
		}

		//从本地磁盘读取文件数据
		WWW www = new WWW(SoftPath.DownLoadDataPath + fileName);
		yield return www;
		if(www.error != null) {
			
			Debuger.Log("Load Resource by local fail: " + www.error);
			//向服务器请求数据
			www = new WWW(url);
			yield return www;
			if(www.error != null) {
				
				Debuger.Log ("Load Resource by url fail: " + url + "\n" + www.error);
				//无法加载资源，发送空数据
				if (onLoadAction != null) {
					// Callers receive the literal text "null" when both sources fail.
					onLoadAction("null");
				}
				
			} else {
				
				Debuger.Log ("Load Resource OK. size: " + www.bytes.Length);
				string savePath = SoftPath.SaveDataPath + fileName;
				string dir = savePath.Substring(0, savePath.LastIndexOf("/"));
				if (!System.IO.Directory.Exists(dir)) {
					System.IO.Directory.CreateDirectory(dir);
				}
				try {
					//名称为空时不写入缓存目录
					if (name != string.Empty) {
						Debuger.Log("Save to " + SoftPath.SaveDataPath);
						System.IO.File.WriteAllBytes(SoftPath.SaveDataPath + fileName, www.bytes);
					}
				} catch(System.IO.IOException e) {
					
					Debuger.Log(e);
				}
			}
			
		} else {
			Debuger.Log ("Load Resource OK. by local. ");
		}
		// www is now whichever request ran last. The total-failure case was already reported as
		// "null" above, so here it is only logged.
		if (www.error == null) {
			if (onLoadAction != null) {
				onLoadAction(System.Text.Encoding.Default.GetString(www.bytes));
			}
		} else {
			Debuger.Log("Load Resource Fail.");
		}
		
	}
}
