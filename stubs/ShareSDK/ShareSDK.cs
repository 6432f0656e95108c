// Stand-in for the ShareSDK Unity plugin (cn.sharesdk.unity3d): sign-in answered for the identity in SHARESDK_USER, shares printed.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { Any = 0, SinaWeibo = 1, QZone = 6 }
    public enum ResponseState { Success = 1, Fail = 2, Cancel = 3 }
    public enum MenuArrowDirection { Up }

    public delegate void AuthResultEvent(ResponseState state, PlatformType type, Hashtable error, string getDB);
    public delegate void GetUserInfoResultEvent(ResponseState state, PlatformType type, Hashtable user, Hashtable error, string getDB);
    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public class ShareSDK
    {
        public static string User = Environment.GetEnvironmentVariable("SHARESDK_USER") ?? "10001,ShareUser";
        public static bool CancelNext;
        static string callbackObject = "ShareSDK";

        public static void setCallbackObjectName(string name) { callbackObject = name; }
        public static void open(string appKey) { }
        public static void close() { }

        // Authorizations stay on the device between runs, as the real plugin keeps its tokens.
        static string AuthFile { get { return Path.Combine(Application.persistentDataPath, "ShareSDK.auth"); } }

        public static bool hasAuthorized(PlatformType type)
        {
            return File.Exists(AuthFile) && File.ReadAllLines(AuthFile).Contains(((int)type).ToString());
        }

        public static void authorize(PlatformType type, AuthResultEvent callback)
        {
            bool cancel = TakeCancel();
            if (!cancel && !hasAuthorized(type)) File.AppendAllText(AuthFile, (int)type + "\n");
            Later(() => callback(cancel ? ResponseState.Cancel : ResponseState.Success, type, new Hashtable(), cancel ? null : DB()));
        }

        public static void getUserInfo(PlatformType type, GetUserInfoResultEvent callback)
        {
            bool cancel = TakeCancel();
            Hashtable user = new Hashtable();
            user["uid"] = Field(0);
            user["nickname"] = Field(1);
            Later(() => callback(cancel ? ResponseState.Cancel : ResponseState.Success, type, cancel ? null : user, new Hashtable(), cancel ? null : DB()));
        }

        /// <summary>
        /// The platform list, position and arrow direction are ignored, and the single share view
        /// is shown for Any. The plugin would show a menu of the listed platforms for the user to
        /// pick from.
        /// </summary>
        public static void showShareMenu(PlatformType[] types, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent callback)
        {
            showShareView(PlatformType.Any, content, callback);
        }

        public static void showShareView(PlatformType type, Hashtable content, ShareResultEvent callback)
        {
            Console.WriteLine("[share] " + content["content"]);
            Later(() => callback(ResponseState.Success, type, content, new Hashtable(), true));
        }

        static bool TakeCancel() { bool c = CancelNext; CancelNext = false; return c; }

        static string Field(int i) { string[] f = User.Split(','); return i < f.Length ? f[i] : string.Empty; }

        static string DB()
        {
            Hashtable db = new Hashtable();
            db["weibo"] = Field(0);
            db["nickname"] = Field(1);
            return MiniJSON.jsonEncode(db);
        }

        static void Later(Action answer) { Phone.Later(GameObject.Find(callbackObject), answer); }
    }

    public class MiniJSON
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string jsonEncode(object json) { return JsonSerializer.Serialize(json, options); }

        public static object jsonDecode(string json)
        {
            try { using (JsonDocument doc = JsonDocument.Parse(json)) return Value(doc.RootElement); }
            catch (JsonException) { return null; }
        }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: Hashtable h = new Hashtable(); foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = Value(p.Value); return h;
                case JsonValueKind.Array: return new ArrayList(e.EnumerateArray().Select(Value).ToList());
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
