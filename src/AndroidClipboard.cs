/// <summary>
/// Copies a string to the Android clipboard: it fetches the current Unity activity from
/// UnityPlayer, builds the Java helper ClipboardActivity with that activity, and calls its
/// SaveToClipboard method with the content.
/// </summary>
public class AndroidClipboard
{
    #region Android
    public static void Save(string content)
    {
        using (UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "com.unity3d.player.UnityPlayer" )){
            UnityEngine.AndroidJavaObject jo = jc.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
            //参数是Class是包名＋类名（com.Unity.Clipboard.ClipboardActivity），后添加了Activity创建对象的参数jo
            //可以调用里面的方法
            using(UnityEngine.AndroidJavaObject clipboard=new UnityEngine.AndroidJavaObject("com.Unity.Clipboard.ClipboardActivity",jo)){
            	clipboard.Call("SaveToClipboard",content);
            }
            jo.Dispose();
        }  
    }

    #endregion
}
