// Stand-in for the app's backend: the endpoint table, sessions, users, roles, notice, ads and chat-room ids.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SoftServer
{
    // Replies are what the client's callbacks parse: a Net* JSON, "null"/"[]" for nothing, or a bare code of SoftString.NetError.
    public static partial class Endpoints
    {
        static readonly HashSet<string> open = new HashSet<string> { "login", "loginThird", "register", "mobileCheck" };
        static readonly Random rng = new Random();
        static Dictionary<string, Func<Req, string>> map;
        static int authCount;

        static string Json(object o) { return Store.Json(o); }

        public static string Handle(string name, Req r)
        {
            if (map == null) map = Build();
            Func<Req, string> f;
            if (!map.TryGetValue(name, out f)) return null;
            // A token replaced by a newer login of the same account answers 21; an empty or unknown one is a guest.
            string token = r.Value("userToken");
            if (!open.Contains(name) && !string.IsNullOrEmpty(token))
            {
                if (Store.Stale.Contains(token)) return "21";
                Store.Tokens.TryGetValue(token, out r.User);
            }
            return f(r);
        }

        static Dictionary<string, Func<Req, string>> Build()
        {
            Dictionary<string, Func<Req, string>> m = new Dictionary<string, Func<Req, string>>
            {
                { "login", Login }, { "loginThird", LoginThird }, { "register", Register }, { "mobileCheck", MobileCheck },
                { "userInfoUpdate", UserUpdate }, { "userNameUpdate", UserRename },
                { "userShowByUserID", r => Json(Store.Users.Find(u => u.userID == r.Int("userID"))) },
                { "userShowByUserName", r => Json(Store.UserByName(r.Text("userByName"))) },
                { "userSexGetByID", r => Sex(Store.Users.Find(u => u.userID == r.Int("userID"))) },
                { "userSexGetByName", r => Sex(Store.UserByName(r.Text("userByName"))) },
                { "userSexSetByID", r => SetSex(r, Store.Users.Find(u => u.userID == r.Int("userID"))) },
                { "userSexSetByName", r => SetSex(r, Store.UserByName(r.Text("userByName"))) },
                { "userFaceFindByUserName", FaceByName },
                { "getAllRoleType", r => Json(Store.RoleTypes.Select(t => new { type = t.Key.ToString(), data = t.Value }).ToList()) },
                { "getRoleByType", r => Json(Store.Roles.Where(x => x.Type == r.Int("roleType")).Select(x => new { type = x.ID.ToString(), data = x.Name }).ToList()) },
                { "getUserRoleByID", r => UserRole(Store.Users.Find(u => u.userID == r.Int("UserID")), r.Int("RoleID")) },
                { "getUserRoleByName", r => UserRole(Store.UserByName(r.Text("userByName")), r.Int("RoleID")) },
                { "noticeCurrentGet", NoticeGet },
                { "adAllGet", r => Json(Store.AD) }, { "adActivityGet", r => Json(Store.AD) }, { "adCorporationGet", r => Json(Store.AD) },
                { "getGroupChatID", ChatRoom },
            };
            AddContent(m);
            return m;
        }

        static bool Owns(User u, string name) { return u != null && (u.userName == name || u.userName == Store.Master); }

        static string SignIn(User u, Req r)
        {
            string province = r.Value("userProvince");
            if (!string.IsNullOrEmpty(province) && province != "选择省份") u.userProvince = province;
            foreach (string old in Store.Tokens.Where(t => t.Value == u).Select(t => t.Key).ToList())
            {
                Store.Tokens.Remove(old);
                Store.Stale.Add(old);
            }
            string token = Guid.NewGuid().ToString("N");
            Store.Tokens[token] = u;
            var auth = new { userAuthID = ++authCount, userName = u.userName, userToken = token, userRole = u.userName == Store.Master ? "master" : "user" };
            return Json(new { user = u, userAuth = auth });
        }

        static User NewUser()
        {
            User u = new User { userID = Store.Next("user"), userNameModify = 3 };
            u.userName = "用户" + u.userID;
            while (Store.UserByName(u.userName) != null) u.userName += "_";
            Role role = Store.Roles.Find(x => x.Type == 1);
            if (role != null)
            {
                u.userCareer = role.Name;
                u.userATK = role.ATK;
                u.userHP = role.HP;
                u.userBP = role.BP;
            }
            u.userGrade = Level(1);
            Store.Users.Add(u);
            return u;
        }

        static string Level(int n) { string s; return Store.Levels.TryGetValue(n, out s) ? s : "Lv" + n; }

        static string Login(Req r)
        {
            User u = Store.Users.Find(x => x.Password != null && x.userMobile == r.Value("userMobile"));
            if (u == null || u.Password != r.Value("userPassword")) return "2";
            return SignIn(u, r);
        }

        static string LoginThird(Req r)
        {
            int platform = r.Int("platformType");
            string ident = r.Text("userIdenty");
            if (ident == "") return "20";
            User u = Store.Users.Find(x => x.Platform == platform && x.Identy == ident);
            if (u == null)
            {
                u = NewUser();
                u.Platform = platform;
                u.Identy = ident;
            }
            return SignIn(u, r);
        }

        static string Register(Req r)
        {
            string mobile = r.Text("userMobile"), password = r.Text("userPassword");
            if (mobile.Length < 3 || password.Length < 3) return "5";
            if (Store.Users.Exists(x => x.userMobile == mobile)) return "6";
            User u = NewUser();
            u.userMobile = mobile;
            u.Password = password;
            return SignIn(u, r);
        }

        // The code itself is the reply: the client sends it by SMS and compares it with what is typed; register does not carry it.
        static string MobileCheck(Req r)
        {
            string mobile = r.Text("userMobile");
            if (mobile.Length < 3) return "5";
            if (Store.Users.Exists(x => x.userMobile == mobile)) return "6";
            return rng.Next(100000, 1000000).ToString();
        }

        static string UserUpdate(Req r)
        {
            User u = r.User;
            if (u == null) return "20";
            Fill(u, r, "userGrade", "userCareer", "userDeclare", "extraString");
            u.userBP = Num(r, "userBp", 0, int.MaxValue, u.userBP);
            u.userHP = Num(r, "userHp", 0, int.MaxValue, u.userHP);
            u.userATK = Num(r, "userAtk", 0, int.MaxValue, u.userATK);
            string province = r.Value("userProvince");
            if (!string.IsNullOrEmpty(province) && province != "选择省份") u.userProvince = province;
            u.userCoordinate = Coord(r.Value("userCoordinate"), u.userCoordinate);
            u.userFace = Picture(r, "userFace", "user", u.userFace);
            return "1";
        }

        static string UserRename(Req r)
        {
            User u = r.User;
            string name = r.Text("newUserName").Trim();
            if (u == null) return "20";
            if (name == "" || (u.userNameModify & 1) == 0 || Store.Users.Exists(x => x != u && x.userName == name)) return "17";
            Store.RenameUser(u.userName, name);
            u.userNameModify &= ~1;
            return "1";
        }

        static string Sex(User u) { return u == null ? "null" : Json(new { type = u.userID.ToString(), data = u.userSex.ToString() }); }

        static string SetSex(Req r, User u)
        {
            if (u == null || !Owns(r.User, u.userName)) return "20";
            u.userSex = Num(r, "userSex", 0, 2, u.userSex);
            u.userNameModify &= ~2;
            return "1";
        }

        static string FaceByName(Req r)
        {
            User u = Store.UserByName(r.Text("userName"));
            return u == null || u.userFace == "" ? "null" : Json(new { type = 0, data = u.userFace });
        }

        static string UserRole(User u, int roleID) { RoleRec rec = RoleRecOf(u, roleID); return rec == null ? "null" : Json(rec); }

        // A user's record for a role is made at level 1 the first time it is asked for.
        static RoleRec RoleRecOf(User u, int roleID)
        {
            Role role = Store.Roles.Find(x => x.ID == roleID);
            if (u == null || role == null) return null;
            RoleRec rec = Store.RoleRecs.Find(x => x.userID == u.userID && x.roleID == roleID);
            if (rec == null)
            {
                string typeName;
                Store.RoleTypes.TryGetValue(role.Type, out typeName);
                rec = new RoleRec { userID = u.userID, roleID = role.ID, roleName = role.Name, roleType = role.Type, roleTypeName = typeName ?? "",
                    roleATK = role.ATK, roleHP = role.HP, roleBP = role.BP, roleLevel = 1, levelName = Level(1) };
                Store.RoleRecs.Add(rec);
            }
            rec.userName = u.userName;
            return rec;
        }

        static string NoticeGet(Req r)
        {
            Dictionary<string, string> n = Store.Notice;
            if (!n.ContainsKey("notText")) return "null";
            return Json(new { notID = int.Parse(n["notID"]), notType = int.Parse(n["notType"]), notText = n["notText"], notUrl = n.GetValueOrDefault("notUrl", "") });
        }

        // Chat-room ids are handed out on first request for an existing activity (hobbyType 1) or club (2).
        static string ChatRoom(Req r)
        {
            int type = r.Int("hobbyType"), id = r.Int("hobbyID");
            if (type == 1 ? Store.FindAct(id) == null : Store.FindClub(id) == null) return "[]";
            string key = type + ":" + id, chat;
            if (!Store.ChatIDs.TryGetValue(key, out chat)) Store.ChatIDs[key] = chat = (100000 + Store.Next("chat")).ToString();
            return Json(new[] { new { chatID = chat } });
        }

        // Text fields that were sent replace the stored ones; a missing field (the client drops values holding "file") keeps them.
        static void Fill(object o, Req r, params string[] keys)
        {
            foreach (string k in keys)
            {
                string v = r.Value(k);
                if (v != null) o.GetType().GetField(k).SetValue(o, v);
            }
        }

        static int Num(Req r, string k, int lo, int hi, int old)
        {
            int v;
            return int.TryParse(r.Value(k), out v) && v >= lo && v <= hi ? v : old;
        }

        static double Real(string s)
        {
            double v;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) && !double.IsNaN(v) && !double.IsInfinity(v) ? v : 0;
        }

        // "a,b" of two numbers, kept in invariant form; anything else keeps the stored value (never "").
        static string Coord(string v, string old)
        {
            string[] p = (v ?? "").Split(',');
            double a, b;
            if (p.Length != 2 || !double.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                || !double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out b)) return old;
            return a.ToString(CultureInfo.InvariantCulture) + "," + b.ToString(CultureInfo.InvariantCulture);
        }

        // A picture field: an uploaded part is stored under a new path; text is kept only if empty or a path this server issued.
        static string Picture(Req r, string k, string kind, string old)
        {
            byte[] data;
            if (r.Files.TryGetValue(k, out data) && data.Length > 0) return Store.Upload(kind, data);
            string v = r.Value(k);
            if (v == null) return old;
            if (v == "" || v == "null") return "";
            return Store.Files.ContainsKey(v) ? v : old;
        }
    }
}
