/*
 * Sends a registration text by building the plugin class com.Unity.Contact.ContactsActivity around
 * the current activity and calling Send with the mobile number and message.
 */
using UnityEngine;

public class SMSReceiver : MonoBehaviour
{
    void Start()
    {
    }

    /// <summary>
    /// 获取注册验证码
    /// </summary>
    public static void GetRegisterCode(string mobile,string txt)
    {
        using (AndroidJavaClass m_jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = m_jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaObject joJavaObject = new AndroidJavaObject("com.Unity.Contact.ContactsActivity", jo))
            {
                joJavaObject.Call("Send", mobile,txt);
            }
        }
    }
}
