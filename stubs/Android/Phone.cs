// Stand-in for the phone side (the Android activity and the com.Unity.* plugin classes): answers by message to a GameObject, prints what the phone shows.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Phone
    {
        public static string Location = Environment.GetEnvironmentVariable("PHONE_LOCATION") ?? "23.1291,113.2644,广东省,广州市,天河区";
        public static string Date = Environment.GetEnvironmentVariable("PHONE_DATE");
        public static string NextPicture;
        // The geocoder's cities (those of StreamingAssets/CityJson.txt), one a line in Cities.txt beside this file: province city latitude longitude.
        static readonly string[][] Cities = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Android", "Cities.txt")).Select(l => l.Split(' ')).ToArray();

        internal static object GetStatic(string className, string field)
        {
            // Every class name gives an object for currentActivity and null for any other field in
            // this stub, whereas Unity's GetStatic reads the named Java class and throws an
            // AndroidJavaException for a field it lacks.
            return field == "currentActivity" ? new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity") : null;
        }

        internal static void Call(string className, string method, object[] a)
        {
            // Calls are matched by method name alone; className is ignored except in the warning
            // below.
            switch (method)
            {
                case "RequestLocation": Answer("GeoCodeReceiver", "GetLocation", Location); break;
                case "SearchLatLng": { string[] c = Array.Find(Cities, r => (Text(a[0]) + Text(a[1])).StartsWith(r[0] + r[1])); Answer("GeoCodeReceiver", "GetCoordinate", c == null ? string.Empty : c[2] + "," + c[3]); } break; // the city's coordinates, "" when unknown
                case "SearchAdress": { string[] c = Cities.OrderBy(r => Math.Pow(Num(r[2]) - Num(a[0]), 2) + Math.Pow(Num(r[3]) - Num(a[1]), 2)).First(); Answer("GeoCodeReceiver", "GetAddress", c[0] + c[1]); } break; // the nearest city
                case "TakePhoto": TakePhoto(Text(a[0])); break;
                case "OpenIMLogin":
                    Answer("TaoBaoOpenIM", "LoginResult", Text(a[0]) == "null" ? "{\"result\":{\"code\":\"FAIL\",\"message\":\"Invalid Account !\"}}"
                        : "{\"result\":{\"code\":\"SUCCESS\",\"message\":\"login success\"}}"); break;
                case "ShowYearDialog": { string d = string.IsNullOrEmpty(Date) ? DateTime.Today.ToString("yyyy-MM-dd") : Date; Show("year dialog: " + d); Answer("DateReceiver", "OnDate", d); } break;
                case "SaveToClipboard": Show("clipboard: " + Text(a[0])); break;
                case "Send": Show("SMS to " + Text(a[0]) + ": " + Text(a[1])); break;
                case "ShowDialog": Show("dialog: " + Text(a[0]) + " [" + Text(a[1]) + "] [" + Text(a[2]) + "]"); break;
                case "StartWebView": Show("web view: " + Text(a[0])); break;
                case "ViewPhoto": Show("photo view: " + Text(a[0])); break;
                case "OpenChatting": Show("chat with " + Text(a[0])); break;
                case "OpenConversation": Show("conversation " + Text(a[0])); break;
                case "OpenConversationList": Show("conversation list"); break;
                case "JoinConversation": Show("join conversation " + Text(a[0])); break;
                case "ExitConversation": Show("exit conversation " + Text(a[0])); break;
                case "OpenIMLogOut": Show("OpenIM logout"); break;
                case "SDKClose": Show("SDK closed"); break;
                // An unknown method only logs a warning here, whereas Unity's
                // AndroidJavaObject.Call throws an AndroidJavaException when the Java method does
                // not exist.
                default: Debug.LogWarning("[phone] no such call: " + className + "." + method); break;
            }
        }

        static void TakePhoto(string tag)
        {
            string file = tag == "takePoster" ? "Poster.png" : tag == "takeIcon" ? "Icon.png" : tag == "takeFace" ? "Face.png" : tag == "takeImage" ? "Image.png" : "Photo.png";
            string pic = NextPicture;
            NextPicture = null;
            if (pic != null && File.Exists(pic))
                File.Copy(pic, Path.Combine(Application.persistentDataPath, file), true);
            else
                file = "cancel";
            Answer("PhotoReceiver", "ReceiveMessage", file);
        }

        static string Text(object o) { return Convert.ToString(o, CultureInfo.InvariantCulture); }
        static double Num(object o) { return Convert.ToDouble(o, CultureInfo.InvariantCulture); }

        static void Show(string line) { Console.WriteLine("[phone] " + line); }

        static void Answer(string objectName, string method, string text)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) Debug.LogWarning("[phone] no object " + objectName + " for " + method);
            else Later(go, () => go.SendMessage(method, text));
        }

        // The phone answers asynchronously: on the next frame, through a coroutine on the receiving object.
        internal static void Later(GameObject go, Action answer)
        {
            MonoBehaviour mb = go != null ? go.GetComponent<MonoBehaviour>() : null;
            if (mb == null) answer(); else mb.StartCoroutine(Next(answer));
        }

        static IEnumerator Next(Action answer)
        {
            yield return null;
            answer();
        }
    }
}
