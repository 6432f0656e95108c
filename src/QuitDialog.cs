/*
 * Shows a native Android dialog by building the plugin class com.Unity.Quit.QuitDialog around the
 * current activity and calling ShowDialog with the title and both button labels.
 */
using UnityEngine;

public class QuitDialog
{
	private static string javaMethodName = "ShowDialog";

	public static void Show (string title, string positive, string negative)
	{
        
        using (AndroidJavaClass m_jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {			
  
            AndroidJavaObject jo = m_jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaObject joJavaObject = new AndroidJavaObject("com.Unity.Quit.QuitDialog",jo))
            {
                joJavaObject.Call(javaMethodName, title, positive, negative);
            }
        }

	}
}
