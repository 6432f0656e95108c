using UnityEngine;

// Date picker of the post form. GetAndroidDate opens the phone's date dialog; the Java side answers
// with UnitySendMessage("DateReceiver", "OnDate", "yyyy-MM-dd"), and the date is written into the
// UILabel of receiver.
public class DateReceiver : MonoBehaviour
{
    public GameObject receiver;

    public void GetAndroidDate()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaObject dialog = new AndroidJavaObject("com.Unity.Date.DateActivity", jo))
            {
                dialog.Call("ShowYearDialog");
            }
        }
    }

    // A cancelled dialog sends an empty text and leaves the label as it was.
    void OnDate(string date)
    {
        Debuger.Log("Get Date: " + date);
        if (receiver == null || string.IsNullOrEmpty(date))
        {
            return;
        }
        UILabel label = receiver.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = date;
        }
    }
}
