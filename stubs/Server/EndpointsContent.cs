// Stand-in for the app's backend: activities, clubs, follows/memberships, albums, messages and goods.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SoftServer
{
    public static partial class Endpoints
    {
        static void AddContent(Dictionary<string, Func<Req, string>> m)
        {
            m["showAllActivity"] = r => List(Store.Acts, a => a.actID);
            m["showActivityByProvince"] = r => List(Store.Acts.Where(a => InProvince(a.actProvince, r.Text("actProvince"))), a => a.actID);
            m["activityTopAllGet"] = r => Json(Store.Acts.OrderByDescending(a => a.actAttention).ThenByDescending(a => a.actID).Take(3).ToList());
            m["userHobbyActShowByUserID"] = r => r.User == null ? "null" : List(Store.Acts.Where(a => Store.IsMember(r.User, 1, a.actID)), a => a.actID);
            m["showActivityByActID"] = r => Json(Store.FindAct(r.Int("actID")));
            m["addActivity"] = r => PostAct(r, true);
            m["activityUpdate"] = r => PostAct(r, false);
            m["activityDelete"] = DelAct;
            m["userActivityAdd"] = r => Follow(r, Store.Acts.Find(a => a.actName == r.Text("actName")), true);
            m["userActivityDelete"] = r => Follow(r, Store.Acts.Find(a => a.actName == r.Text("actName")), false);
            m["userActivityShowAll"] = r => MemberList(1, Store.Acts.Find(a => a.actName == r.Text("actName"))?.actID ?? -1, "userActivityExtra");

            m["corporationShowAll"] = r => List(Store.Clubs, c => c.corID);
            m["corporationShowByProvince"] = r => List(Store.Clubs.Where(c => InProvince(c.corProvince, r.Text("corProvince"))), c => c.corID);
            m["corporationTopAllGet"] = r => Json(Store.Clubs.OrderByDescending(c => c.corMemberNum).ThenByDescending(c => c.corID).Take(3).ToList());
            m["userHobbyCorShowByUserID"] = r => r.User == null ? "null" : List(Store.Clubs.Where(c => Store.IsMember(r.User, 2, c.corID)), c => c.corID);
            m["corporationShowByCorID"] = r => Store.FindClub(r.Int("corID")) == null ? "8" : Json(Store.FindClub(r.Int("corID")));
            m["corporationAdd"] = r => PostClub(r, true);
            m["corporationUpdate"] = r => PostClub(r, false);
            m["corporationDelete"] = DelClub;
            m["infoCorApplyAccept"] = JoinDecide;
            m["userCorporationDelete"] = r => Leave(r, Store.Clubs.Find(c => c.corName == r.Text("corName")));
            m["userCorFormatShowAll"] = r => MemberList(2, Store.Clubs.Find(c => c.corName == r.Text("corName"))?.corID ?? -1, "userCorporationExtra");

            m["userHobbyUpdate"] = HobbyUpdate;
            m["userDateFindByType"] = UsersByType;

            m["activityImageShowAll"] = r => Album(r, 'a', "actID", "actImagePath");
            m["corporationImageShowAll"] = r => Album(r, 'c', "corID", "corImagePath");
            m["tradeImageShowAll"] = r => Album(r, 't', "traID", "traImagePath");
            m["activityImageAdd"] = r => AlbumAdd(r, 'a', "actID", "actImagePath");
            m["corporationImageAdd"] = r => AlbumAdd(r, 'c', "corID", "corImagePath");
            m["tradeImageAdd"] = r => AlbumAdd(r, 't', "traID", "traImagePath");
            m["activityImageDelete"] = r => AlbumDel(r, 'a', "actID", "actImagePath");
            m["corporationImageDelete"] = r => AlbumDel(r, 'c', "corID", "corImagePath");
            m["tradeImageDelete"] = r => AlbumDel(r, 't', "traID", "traImagePath");

            m["infoAdd"] = InfoAdd;
            m["infoShowAllByUserName"] = Center;
            m["infoShowByInfoType"] = r => Json(Store.Infos.Where(i => i.infoType == r.Int("infoType") && i.infoFrom == r.Text("infoFrom")).ToList());
            m["infoGetUserChatList"] = r => Chat(r, 8);
            m["infoGetUserActChatList"] = r => Chat(r, 7);
            m["infoGetUserCorChatList"] = r => Chat(r, 6);
            m["infoDelete"] = InfoDel;
            m["infoAttentionAdd"] = r => Bump(Store.Infos.Find(i => i.infoID == r.Int("infoID")), i => i.infoAttention++);
            m["infoADDisShowByADName"] = r => Json(Store.Infos.Where(i => i.infoType == 9 && i.infoFrom == r.Text("ADName")).ToList());
            m["InfoTradeDisShowByTraID"] = r => Json(Store.Infos.Where(i => i.infoType == 10 && i.infoFrom == r.Text("GoodsName")).ToList());

            m["tradeShowByBlackMarket"] = r => Json(Store.Trades.OrderByDescending(t => t.traID).ToList());
            m["tradeShowInWBByCorName"] = r => Json(Store.Trades.Where(t => t.traCor == r.Text("corName")).OrderByDescending(t => t.traID).ToList());
            m["tradeShowByTradeID"] = r => Json(FindTrade(r));
            m["tradeAdd"] = r => PostTrade(r, true);
            m["tradeUpdate"] = r => PostTrade(r, false);
            m["tradeStatusUpdate"] = TradeStatus;
            m["tradeDelete"] = DelTrade;
            m["tradeAttentionAdd"] = r => Bump(FindTrade(r), t => t.traAttention++);
        }

        // Activity and club lists answer "null" when empty: the client's list chain needs its placeholder then.
        static string List<T>(IEnumerable<T> items, Func<T, int> id)
        {
            List<T> l = items.OrderByDescending(id).ToList();
            return l.Count == 0 ? "null" : Json(l);
        }

        // The filter arrives without "省" (or empty = everywhere); stored provinces may carry it.
        static bool InProvince(string stored, string filter)
        {
            return filter == "" || (stored != "" && (stored.Contains(filter) || filter.Contains(stored)));
        }

        static string Bump<T>(T item, Action<T> act) where T : class
        {
            if (item == null) return "24";
            act(item);
            return "1";
        }

        static string PostAct(Req r, bool add)
        {
            User u = r.User;
            if (u == null) return "20";
            Act a = add ? new Act() : Store.FindAct(r.Int("actID"));
            if (a == null) return "4";
            if (!add && !Owns(u, a.actHosterName)) return "20";
            string name = (r.Value("actName") ?? a.actName).Trim();
            if (name == "") return "4";
            if (Store.Acts.Exists(x => x != a && x.actName == name)) return "18";
            if (!add) Store.RenameTopic(1, a.actName, name);
            a.actName = name;
            Fill(a, r, "actStartDate", "actEndDate", "actProvince", "actCity", "actLocation", "actTag", "actIntro", "actRecruit", "actContact");
            a.actStatus = Num(r, "actStatus", 0, 4, a.actStatus);
            a.actType = Num(r, "actType", 1, 8, a.actType);
            a.actCover = Picture(r, "actCover", "act", a.actCover);
            a.actPoster = Picture(r, "actPoster", "act", a.actPoster);
            a.actCoordinate = Coord(r.Value("actCoordinate"), a.actCoordinate);
            if (add)
            {
                a.actHosterName = u.userName;
                a.actID = Store.Next("act");
                Store.Acts.Add(a);
            }
            return Json(a);
        }

        static string DelAct(Req r)
        {
            Act a = Store.FindAct(r.Int("actID"));
            if (a == null) return "24";
            if (!Owns(r.User, a.actHosterName)) return "20";
            Store.Acts.Remove(a);
            Store.Hobbies.RemoveAll(h => h.hobbyType == 1 && h.hobbyID == a.actID);
            Store.Pics.RemoveAll(p => p.Kind == 'a' && p.Owner == a.actID);
            return "1";
        }

        static string PostClub(Req r, bool add)
        {
            User u = r.User;
            if (u == null) return "20";
            Club c = add ? new Club() : Store.FindClub(r.Int("corID"));
            if (c == null) return "9";
            if (!add && !Owns(u, c.corCreater)) return "20";
            string name = (r.Value("corName") ?? c.corName).Trim();
            if (name == "" || Store.Clubs.Exists(x => x != c && x.corName == name)) return "9";
            if (!add) Store.RenameTopic(2, c.corName, name);
            c.corName = name;
            Fill(c, r, "corArea", "corProvince", "corCity", "corLocation", "corTag", "corDeclare", "corIntro", "corCommander", "corAssistant", "corMinister", "corContact");
            c.corType = Num(r, "corType", 0, 3, c.corType);
            c.corATK = Num(r, "corATK", 0, int.MaxValue, c.corATK);
            c.corFace = Picture(r, "corFace", "cor", c.corFace);
            c.corCoordinate = Coord(r.Value("corCoordinate"), c.corCoordinate);
            if (add)
            {
                c.corCreater = u.userName;
                c.corID = Store.Next("cor");
                Store.Clubs.Add(c);
                Store.Join(u, 2, c.corID, c.corName, 2);
            }
            return Json(c);
        }

        static string DelClub(Req r)
        {
            Club c = Store.FindClub(r.Int("corID"));
            if (c == null) return "24";
            if (!Owns(r.User, c.corCreater)) return "20";
            Store.Clubs.Remove(c);
            Store.Hobbies.RemoveAll(h => h.hobbyType == 2 && h.hobbyID == c.corID);
            Store.Pics.RemoveAll(p => p.Kind == 'c' && p.Owner == c.corID);
            return "1";
        }

        // infoStatus 1 = join/follow with words, 2 = without, 3 = leave; success is any reply longer than 10 characters.
        static string HobbyUpdate(Req r)
        {
            User u = r.User;
            if (u == null) return "20";
            int type = r.Int("hobbyType"), id = r.Int("hobbyID"), status = r.Int("infoStatus");
            string fail = type == 1 ? "16" : "11";
            Act a = type == 1 ? Store.FindAct(id) : null;
            Club c = type == 2 ? Store.FindClub(id) : null;
            if (a == null && c == null) return fail;
            Hobby h = Store.Hobbies.Find(x => x.userID == u.userID && x.hobbyType == type && x.hobbyID == id);
            if (status == 3)
            {
                if (h == null) return fail;
                Store.Hobbies.Remove(h);
                h.infoStatus = 3;
                return Json(h);
            }
            if (status != 1 && status != 2) return fail;
            if (h == null && c != null && c.checkJoin && !Owns(u, c.corCreater)) return "23";
            h = Store.Join(u, type, id, a != null ? a.actName : c.corName, status);
            h.userWords = r.Text("userWords");
            h.userRoleID = Num(r, "userRoleID", 1, int.MaxValue, h.userRoleID);
            h.userRoleName = Store.RoleName(h.userRoleID);
            h.userLat = Real(r.Value("userLat"));
            h.userLon = Real(r.Value("userLon"));
            h.hobbyExtra = r.Text("hobbyExtra");
            return Json(h);
        }

        static string Follow(Req r, Act a, bool on)
        {
            if (r.User == null) return "20";
            if (a == null) return "16";
            if (on) Store.Join(r.User, 1, a.actID, a.actName, 2);
            else Store.Hobbies.RemoveAll(h => h.userID == r.User.userID && h.hobbyType == 1 && h.hobbyID == a.actID);
            return "1";
        }

        static string Leave(Req r, Club c)
        {
            if (r.User == null) return "20";
            if (c == null || Store.Hobbies.RemoveAll(h => h.userID == r.User.userID && h.hobbyType == 2 && h.hobbyID == c.corID) == 0) return "11";
            return "1";
        }

        static string MemberList(int type, int id, string extraKey)
        {
            return Json(Store.Members(type, id).Select(h => new Dictionary<string, object> { { "userID", h.userID }, { "userName", h.userName }, { extraKey, h.userWords } }).ToList());
        }

        // dataType 0 = members of (hobbyType 1 activity / 2 club, hobbyID); the summon lists (the other users): 1 = nearest to
        // the asking user first, 2 = highest level of their career first, 3 = those whose career is role roleID.
        static string UsersByType(Req r)
        {
            int type = r.Int("dataType"), me = r.Int("userID");
            User self = Store.Users.Find(u => u.userID == me);
            IEnumerable<User> users = type == 0
                ? Store.Members(r.Int("hobbyType"), r.Int("hobbyID")).Select(h => Store.Users.Find(u => u.userID == h.userID)).Where(u => u != null)
                : Store.Users.Where(u => u != self);
            if (type == 1) users = users.OrderBy(u => Distance(self, u));
            else if (type == 2) users = users.OrderByDescending(u => RoleRecOf(u, Store.RoleOf(u.userCareer))?.roleLevel ?? 0);
            else if (type == 3) users = users.Where(u => Store.RoleOf(u.userCareer) == r.Int("roleID"));
            List<User> list = users.ToList();
            foreach (User u in list) RoleRecOf(u, Store.RoleOf(u.userCareer));
            return Json(list.Select(u => new
            {
                userInfo = u,
                userHobbies = Store.Hobbies.Where(h => h.userID == u.userID).ToList(),
                userRoles = Store.RoleRecs.Where(x => x.userID == u.userID).ToList(),
                userFriends = new object[0],
                userMessages = new object[0],
            }).ToList());
        }

        // Great-circle km between two users' "lat,lon"; unknown (missing or negative, as the client marks it) sort last.
        static double Distance(User a, User b)
        {
            double[] p = LatLon(a?.userCoordinate), q = LatLon(b?.userCoordinate);
            if (p == null || q == null) return double.MaxValue;
            double k = Math.PI / 180, dLat = (q[0] - p[0]) * k, dLon = (q[1] - p[1]) * k;
            double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(p[0] * k) * Math.Cos(q[0] * k) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 12742 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }

        static double[] LatLon(string c)
        {
            string[] p = (c ?? "").Split(',');
            return p.Length == 2 && p[0] != "" && p[1] != "" && Real(p[0]) >= 0 && Real(p[1]) >= 0 ? new[] { Real(p[0]), Real(p[1]) } : null;
        }

        static bool MayEditAlbum(User u, char kind, int id)
        {
            if (kind == 'a') return Store.FindAct(id) != null && Owns(u, Store.FindAct(id).actHosterName);
            if (kind == 'c') return Store.FindClub(id) != null && Owns(u, Store.FindClub(id).corCreater);
            Trade t = Store.Trades.Find(x => x.traID == id);
            return t != null && MayEditTrade(u, t);
        }

        static string Album(Req r, char kind, string idKey, string pathKey)
        {
            int id = r.Int(idKey);
            return Json(Store.Pics.Where(p => p.Kind == kind && p.Owner == id).Select(p => new Dictionary<string, string> { { pathKey, p.Path } }).ToList());
        }

        static string AlbumAdd(Req r, char kind, string idKey, string pathKey)
        {
            int id = r.Int(idKey);
            if (!MayEditAlbum(r.User, kind, id)) return kind == 't' ? "25" : "20";
            byte[] data;
            if (!r.Files.TryGetValue(pathKey, out data) || data.Length == 0) return "24";
            Store.Pics.Add(new Pic { Kind = kind, Owner = id, Path = Store.Upload(kind == 'a' ? "act" : kind == 'c' ? "cor" : "tra", data) });
            return "1";
        }

        static string AlbumDel(Req r, char kind, string idKey, string pathKey)
        {
            int id = r.Int(idKey);
            if (!MayEditAlbum(r.User, kind, id)) return kind == 't' ? "25" : "20";
            return Store.Pics.RemoveAll(p => p.Kind == kind && p.Owner == id && p.Path == r.Text(pathKey)) > 0 ? "1" : "24";
        }

        // The sender is the token's user and the date the server's.
        static string InfoAdd(Req r)
        {
            User u = r.User;
            if (u == null) return "20";
            string from = r.Text("infoFrom");
            int type = r.Int("infoType");
            Info i = new Info { infoTopicID = r.Int("infoTopicID"), infoReplyID = r.Int("infoReplyID"), infoType = type, infoTitle = r.Text("infoTitle"),
                infoContent = r.Text("infoContent"), infoReceiver = r.Text("infoReceiver"), infoSender = u.userName, infoSenderFace = u.userFace,
                infoFrom = from, extraNum = r.Text("extraNum"), extraString = r.Text("extraString"), infoDate = Store.Now() };
            if (type == 2)
            {
                // A join request goes to the club's creator; its replyID stays unlike its own ID (a result has them equal).
                Club c = Store.Clubs.Find(x => x.corName == from);
                if (c == null) return "14";
                if (Store.IsMember(u, 2, c.corID)) return "19";
                if (Store.Infos.Exists(x => x.infoType == 2 && !x.Decided && x.infoReplyID != x.infoID && x.infoSender == u.userName && x.infoFrom == from)) return "26";
                i.infoReceiver = c.corCreater;
                i.infoTopicID = 0;
                i.infoReplyID = 0;
            }
            i.infoID = Store.Next("info");
            Store.Infos.Add(i);
            return Json(i);
        }

        static Info Head(Info i) { return i.infoTopicID > 0 ? Store.Infos.Find(x => x.infoID == i.infoTopicID) : null; }

        // The message centre: what the user sent or received, threads the user started, chats of joined activities/clubs,
        // join requests waiting for the user's decision and join results for the user (plus the heads of listed replies).
        static string Center(Req r)
        {
            if (r.User == null) return "[]";
            string me = r.User.userName;
            HashSet<Info> set = new HashSet<Info>();
            foreach (Info i in Store.Infos)
            {
                Info head = Head(i);
                bool take;
                if (i.infoType == 2) take = i.infoReceiver == me && (i.infoReplyID == i.infoID || !i.Decided);
                else if (i.infoType == 6 || i.infoType == 7) take = i.infoSender == me || Store.Hobbies.Exists(h => h.userID == r.User.userID && h.hobbyType == (i.infoType == 7 ? 1 : 2) && h.hobbyName == i.infoFrom);
                else take = i.infoSender == me || i.infoReceiver == me || (head != null && head.infoSender == me);
                if (!take) continue;
                set.Add(i);
                if (head != null) set.Add(head);
            }
            return Json(Store.Infos.Where(set.Contains).ToList());
        }

        // Chat lines from chatDate on (compared as text; "2000-00-00" = all): direct chats both ways, activity/club chats by name.
        static string Chat(Req r, int type)
        {
            string sender = r.Text("infoSender"), receiver = r.Text("infoReceiver"), from = r.Text("infoFrom"), date = r.Text("chatDate");
            return Json(Store.Infos.Where(i => i.infoType == type && string.CompareOrdinal(i.infoDate, date) >= 0
                && (type == 8 ? (i.infoSender == sender && i.infoReceiver == receiver) || (i.infoSender == receiver && i.infoReceiver == sender) : i.infoFrom == from)).ToList());
        }

        static string InfoDel(Req r)
        {
            Info i = Store.Infos.Find(x => x.infoID == r.Int("infoID"));
            if (i == null || !(Owns(r.User, i.infoSender) || (i.infoType == 2 && Owns(r.User, i.infoReceiver)))) return "24";
            Store.Infos.RemoveAll(x => x == i || x.infoTopicID == i.infoID);
            return "1";
        }

        // Only the club's creator (or the master account) decides; the applicant gets a type-2 result whose replyID is its own ID.
        static string JoinDecide(Req r)
        {
            User u = r.User;
            Info request = Store.Infos.Find(x => x.infoID == r.Int("infoID"));
            if (u == null) return "20";
            if (request == null || request.infoType != 2 || request.infoReplyID == request.infoID || request.Decided) return "14";
            Club c = Store.Clubs.Find(x => x.corName == request.infoFrom);
            if (c == null) return "8";
            if (!Owns(u, c.corCreater)) return "20";
            bool agree = r.Int("infoCorApplyDecision") == 1;
            User applicant = Store.UserByName(request.infoSender);
            if (agree && applicant != null) Store.Join(applicant, 2, c.corID, c.corName, 2);
            request.Decided = true;
            Info res = new Info { infoID = Store.Next("info"), infoType = 2, infoSender = u.userName, infoSenderFace = u.userFace, infoReceiver = request.infoSender,
                infoFrom = c.corName, infoTitle = request.infoTitle, infoContent = agree ? "同意" : "拒绝", infoDate = Store.Now() };
            res.infoReplyID = res.infoID;
            Store.Infos.Add(res);
            return "1";
        }

        static Trade FindTrade(Req r) { return Store.Trades.Find(t => t.traID == r.Int("traID")); }

        static bool MayEditTrade(User u, Trade t)
        {
            Club c = Store.Clubs.Find(x => x.corName == t.traCor);
            return Owns(u, t.traUser) || (c != null && Owns(u, c.corCreater));
        }

        static string PostTrade(Req r, bool add)
        {
            User u = r.User;
            if (u == null) return "25";
            Trade t = add ? new Trade { traUser = u.userName, traCor = r.Text("traCor"), traDate = Store.Now() } : FindTrade(r);
            if (t == null || (!add && !MayEditTrade(u, t))) return "25";
            Fill(t, r, "traTitle", "traContent", "traContact");
            string price = r.Value("traPrice");
            if (price != null) t.traPrice = price == "" ? "0" : price;
            t.traType = Num(r, "traType", 1, 4, t.traType);
            t.traStatus = Num(r, "traStatus", 0, 99, t.traStatus);
            t.traCover = Picture(r, "traCover", "tra", t.traCover);
            if (add)
            {
                t.traID = Store.Next("tra");
                Store.Trades.Add(t);
            }
            return Json(t);
        }

        // The review (status) belongs to the creator of the goods' club or the master account.
        static string TradeStatus(Req r)
        {
            Trade t = FindTrade(r);
            Club c = t == null ? null : Store.Clubs.Find(x => x.corName == t.traCor);
            if (t == null || !(Owns(r.User, Store.Master) || (c != null && Owns(r.User, c.corCreater)))) return "25";
            t.traStatus = Num(r, "traStatus", 0, 99, t.traStatus);
            return "1";
        }

        static string DelTrade(Req r)
        {
            Trade t = FindTrade(r);
            if (t == null || !MayEditTrade(r.User, t)) return "25";
            Store.Trades.Remove(t);
            Store.Pics.RemoveAll(p => p.Kind == 't' && p.Owner == t.traID);
            return "1";
        }
    }
}
