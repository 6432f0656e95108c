// Stand-in for the app's backend: the replacement server's state in memory and its seed data from Data/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace SoftServer
{
    // The records below are the reply shapes: their public fields are the JSON keys the client's Net* classes read.
    public class User
    {
        public int userID, userNameModify, userBP, userHP, userATK, userSex;
        public string userName, userFace = "", userGrade = "", userCareer = "", userDeclare = "", userMobile = "", userProvince = "", userCoordinate, extraString = "";
        [JsonIgnore] public string Password, Identy;
        [JsonIgnore] public int Platform;
    }

    public class Act
    {
        public int actID, actStatus, actType = 1;
        public string actProvince = "", actCity = "", actLocation = "", actName = "", actCover = "", actPoster = "", actStartDate = "", actEndDate = "",
            actHosterName = "", actIntro = "", actTag = "", actRecruit = "", actContact = "", actCoordinate;
        public int actAttention { get { return Store.Members(1, actID).Count(); } }
    }

    public class Club
    {
        public int corID, corType, corATK, corAuthentication = 1;
        public string corProvince = "", corCity = "", corLocation = "", corName = "", corFace = "", corArea = "", corTag = "", corDeclare = "", corIntro = "",
            corCreater = "", corCommander = "", corAssistant = "", corMinister = "", corContact = "", corCoordinate;
        public object[] corporationNewsList = new object[0];
        public int corMemberNum { get { return Store.Members(2, corID).Count(); } }
        // The club page reads "[JOIN]...TRUE...[-]" in the contact text as "joining needs the creator's approval".
        public bool checkJoin { get { return Regex.IsMatch(corContact, @"\[(?i:join)\][^\[]*TRUE"); } }
    }

    public class Hobby
    {
        public int userID, hobbyID, hobbyType, userRoleID, infoStatus;
        public string userName = "", hobbyName = "", userRoleName = "", userWords = "", hobbyExtra = "";
        public double userLat, userLon;
    }

    public class Info
    {
        public int infoID, infoTopicID, infoReplyID, infoType, infoAttention;
        public string infoTitle = "", infoContent = "", infoSender = "", infoReceiver = "", infoSenderFace = "", infoFrom = "", extraNum = "", extraString = "", infoDate;
        [JsonIgnore] public bool Decided;
    }

    public class Trade
    {
        public int traID, traType = 1, traStatus, traAttention;
        public string traCover = "", traCor = "", traTitle = "", traPrice = "0", traUser = "", traDate = "", traContent = "", traContact = "";
    }

    public class RoleRec
    {
        public int userID, roleID, roleType, roleATK, roleHP, roleBP, roleLevel, experience;
        public string userName, roleName, roleTypeName, levelName, extraNum = "", extraString = "";
    }

    public class Role { public int ID, Type, ATK, HP, BP; public string Name; }
    public class Pic { public char Kind; public int Owner; public string Path; }

    public static class Store
    {
        public const string Master = "elmenex";
        public static readonly object Lock = new object();
        public static readonly List<User> Users = new List<User>();
        public static readonly Dictionary<string, User> Tokens = new Dictionary<string, User>();
        public static readonly HashSet<string> Stale = new HashSet<string>();
        public static readonly List<Act> Acts = new List<Act>();
        public static readonly List<Club> Clubs = new List<Club>();
        public static readonly List<Hobby> Hobbies = new List<Hobby>();
        public static readonly List<Info> Infos = new List<Info>();
        public static readonly List<Trade> Trades = new List<Trade>();
        public static readonly List<Pic> Pics = new List<Pic>();
        public static readonly List<RoleRec> RoleRecs = new List<RoleRec>();
        public static readonly Dictionary<string, string> ChatIDs = new Dictionary<string, string>();
        public static readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public static readonly Dictionary<int, string> RoleTypes = new Dictionary<int, string>();
        public static readonly Dictionary<int, string> Levels = new Dictionary<int, string>();
        public static readonly List<Role> Roles = new List<Role>();
        public static Dictionary<string, string> Notice, AD;

        static readonly Dictionary<string, int> counters = new Dictionary<string, int>();
        static readonly string stamp = DateTime.Now.ToString("MMddHHmmss");
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Json(object o) { return o == null ? "null" : JsonSerializer.Serialize(o, o.GetType(), options); }
        public static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

        public static int Next(string kind)
        {
            int n;
            counters.TryGetValue(kind, out n);
            counters[kind] = ++n;
            return n;
        }

        // Uploaded pictures get a new relative ".png" path each time (the client caches by path for ever).
        public static string Upload(string kind, byte[] data)
        {
            string path = "Upload/" + kind + "/" + stamp + "_" + Next("upload") + ".png";
            Files[path] = data;
            return path;
        }

        public static User UserByName(string name) { return Users.Find(u => u.userName == name); }
        public static Act FindAct(int id) { return Acts.Find(a => a.actID == id); }
        public static Club FindClub(int id) { return Clubs.Find(c => c.corID == id); }
        public static IEnumerable<Hobby> Members(int type, int id) { return Hobbies.Where(h => h.hobbyType == type && h.hobbyID == id); }
        public static bool IsMember(User u, int type, int id) { return Members(type, id).Any(h => h.userID == u.userID); }

        public static Hobby Join(User u, int type, int id, string name, int status)
        {
            Hobby h = Hobbies.Find(x => x.userID == u.userID && x.hobbyType == type && x.hobbyID == id);
            if (h == null)
            {
                h = new Hobby { userID = u.userID, hobbyType = type, hobbyID = id, userRoleID = RoleOf(u.userCareer) };
                h.userRoleName = RoleName(h.userRoleID);
                Hobbies.Add(h);
            }
            h.userName = u.userName;
            h.hobbyName = name;
            h.infoStatus = status;
            return h;
        }

        public static int RoleOf(string career)
        {
            Role r = Roles.Find(x => x.Name == career);
            return r == null ? 1 : r.ID;
        }

        public static string RoleName(int id)
        {
            Role r = Roles.Find(x => x.ID == id);
            return r == null ? "" : r.Name;
        }

        static string Swap(string v, string old, string now) { return v == old ? now : v; }

        // A user's name is the key of hosts, creators, senders, owners and members.
        public static void RenameUser(string old, string now)
        {
            foreach (User u in Users) u.userName = Swap(u.userName, old, now);
            foreach (Act a in Acts) a.actHosterName = Swap(a.actHosterName, old, now);
            foreach (Club c in Clubs)
            {
                c.corCreater = Swap(c.corCreater, old, now);
                c.corCommander = Swap(c.corCommander, old, now);
                c.corAssistant = Swap(c.corAssistant, old, now);
                c.corMinister = Swap(c.corMinister, old, now);
            }
            foreach (Info i in Infos)
            {
                i.infoSender = Swap(i.infoSender, old, now);
                i.infoReceiver = Swap(i.infoReceiver, old, now);
            }
            foreach (Trade t in Trades) t.traUser = Swap(t.traUser, old, now);
            foreach (Hobby h in Hobbies) h.userName = Swap(h.userName, old, now);
            foreach (RoleRec r in RoleRecs) r.userName = Swap(r.userName, old, now);
        }

        // An activity's name (hobbyType 1) or a club's name (2) is the infoFrom of its boards, chats, join requests and goods.
        public static void RenameTopic(int type, string old, string now)
        {
            int[] kinds = type == 1 ? new[] { 3, 7 } : new[] { 1, 2, 6 };
            foreach (Info i in Infos) if (kinds.Contains(i.infoType)) i.infoFrom = Swap(i.infoFrom, old, now);
            foreach (Hobby h in Hobbies) if (h.hobbyType == type) h.hobbyName = Swap(h.hobbyName, old, now);
            if (type == 2) foreach (Trade t in Trades) t.traCor = Swap(t.traCor, old, now);
        }

        public static void Load(string dir)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(dir, "Roles.txt"), Encoding.UTF8))
            {
                string[] p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length < 3 || p[0].StartsWith("#")) continue;
                if (p[0] == "T") RoleTypes[int.Parse(p[1])] = p[2];
                else if (p[0] == "L") Levels[int.Parse(p[1])] = p[2];
                else if (p[0] == "R") Roles.Add(new Role { ID = int.Parse(p[1]), Type = int.Parse(p[2]), Name = p[3], ATK = int.Parse(p[4]), HP = int.Parse(p[5]), BP = int.Parse(p[6]) });
            }
            Notice = Pairs(Path.Combine(dir, "Notice.txt"));
            AD = Pairs(Path.Combine(dir, "AD.txt"));
            string root = Path.Combine(dir, "File");
            foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                Files["File/" + Path.GetRelativePath(root, f).Replace('\\', '/')] = File.ReadAllBytes(f);

            // The pictures are made here: the login set named in Login.txt, each AD banner and the images its article lists.
            string set = JsonDocument.Parse(Files["File/Login/Login.txt"]).RootElement.GetProperty("data").GetString();
            for (int i = 0; i < 4; i++) AddPng("File/Login/" + set + "/" + i + ".png", i == 0 ? 460 : 240, i == 0 ? 783 : 120);
            foreach (string n in AD.Values)
            {
                AddPng("File/AD/" + n + "/" + n + ".png", 640, 240);
                byte[] txt;
                if (!Files.TryGetValue("File/AD/" + n + "/" + n + ".txt", out txt)) continue;
                foreach (JsonElement e in JsonDocument.Parse(txt).RootElement.GetProperty("images").EnumerateArray())
                    AddPng(e.GetProperty("imageUrl").GetString(), e.GetProperty("width").GetInt32(), e.GetProperty("height").GetInt32());
            }
        }

        static void AddPng(string path, int w, int h)
        {
            uint rgb = path.Aggregate(7u, (a, c) => a * 31 + c) & 0xFFFFFF;
            if (!Files.ContainsKey(path)) Files[path] = Png.Make(w, h, rgb);
        }

        static Dictionary<string, string> Pairs(string file)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.StartsWith("#")) d[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return d;
        }
    }
}
