/*
 * Holds static base paths built from Unity's data, persistent and streaming-assets folders, each
 * ending in a slash so relative names can be appended.
 */
using UnityEngine;

public class SoftPath
{
    public static string LocalPathURL = "jar:file://" + UnityEngine.Application.dataPath + "!/assets/";//sd-local
    public static string SaveDataPath = Application.persistentDataPath + "/";//data-save
    public static string DownLoadDataPath = "file://" + Application.persistentDataPath + "/";
    public static string serverListURL = "file://" + Application.streamingAssetsPath + "/";//local-file://
}
