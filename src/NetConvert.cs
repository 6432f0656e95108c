/// <summary>
/// 静态转换类。解析协议后，用该类将返回的数据转换成具体的数据，该类为静态类，
/// 命名规范：ToXXX，参数为网络解析的具体数据，返回为具体的XXX类。
/// </summary>
public class NetConvert
{
    /// <summary>
    /// 获取NetNoticeInfo
    /// </summary>
    public static NoticeInfo ToNoticeInfo(NetNoticeInfo data)
    {
        // Casts the raw numeric notice type straight onto ENoticeType. A number with no matching
        // enum member still converts and is kept as that number. The other fields are copied as
        // they arrive.
        return new NoticeInfo()
        {
            ID = data.notID,
            type = (ENoticeType)data.notType,
            text = data.notText,
            url = data.notUrl
        };
    }

    /// <summary>
    /// 获取NetUserInfo。
    /// </summary>
    public static UserInfo ToUserInfo(NetUserInfo data)
    {
        // Builds a UserInfo field by field. The coordinate array is written by index below, so it
        // must already exist on a new UserInfo. Face and province get fallbacks so later code sees
        // text rather than null.
        UserInfo ret = new UserInfo();
        ret.ID = data.userID;
        ret.name = data.userName;
        ret.nameModify = data.userNameModify;
        // A null or empty face becomes the literal text "null". ToUserInfoEx, ToComicData,
        // ToAssociationData and ToGoodsData use the same marker for a missing picture.
        if (string.IsNullOrEmpty(data.userFace))
        {
            ret.face = "null";
        }
        else
        {
            ret.face = data.userFace;
        }
        ret.grade = data.userGrade;
        ret.career = data.userCareer;
        ret.declare = data.userDeclare;
        ret.BP = data.userBP;
        ret.HP = data.userHP;
        ret.ATK = data.userATK;
        ret.mobile = data.userMobile;
        // Only null is replaced here; an empty province passes through as empty. Either way the
        // field ends up non-null.
        if (data.userProvince!=null)
        {
            ret.province = data.userProvince;
        }
        else
        {
            ret.province = string.Empty;
        }
        // The coordinate arrives as comma-separated text, and the literal text "null" counts as
        // absent. For "120.5,30.2" the split gives two parts, so coordinate[0] becomes 120.5 and
        // coordinate[1] becomes 30.2.
        if (data.userCoordinate != null && !data.userCoordinate.Equals("null"))
        {
            string[] parts = data.userCoordinate.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                // Each part is parsed as float into the slot with the same index as its position
                // in the text.
                ret.coordinate[i] = float.Parse(parts[i]);
            }
        }
        else
        {
            // -1 in both slots marks a user with no known position; ToUserInfoEx writes the same
            // pair as its default.
            ret.coordinate[0] = -1;
            ret.coordinate[1] = -1;
        }

        ret.extra = data.extraString;
        ret.gender = data.userSex;

        return ret;
    }

    /// <summary>
    /// 获取NetUserInfoEx。
    /// </summary>
    public static UserInfoEx ToUserInfoEx(NetUserInfoEx data)
    {
        // Converts the aggregate user record section by section: the embedded user, then hobbies,
        // roles, friends and messages. A null section in the input stays null in the result rather
        // than becoming an empty array.
        UserInfoEx ret = new UserInfoEx();

        //info
        if (data.userInfo == null)
        {
            ret.userInfo = null;
        }
        else
        {
            // Repeats the field mapping of ToUserInfo inline instead of calling it, and uses a
            // different coordinate rule below. A change to one mapping has to be mirrored in the
            // other.
            ret.userInfo = new UserInfo();
            ret.userInfo.ID = data.userInfo.userID;
            ret.userInfo.name = data.userInfo.userName;
            ret.userInfo.nameModify = data.userInfo.userNameModify;
            ret.userInfo.face = data.userInfo.userFace;
            if (string.IsNullOrEmpty(ret.userInfo.face))
            {
                ret.userInfo.face = "null";
            }
            ret.userInfo.grade = data.userInfo.userGrade;
            ret.userInfo.career = data.userInfo.userCareer;
            ret.userInfo.declare = data.userInfo.userDeclare;
            ret.userInfo.BP = data.userInfo.userBP;
            ret.userInfo.HP = data.userInfo.userHP;
            ret.userInfo.ATK = data.userInfo.userATK;
            ret.userInfo.mobile = data.userInfo.userMobile;
            ret.userInfo.gender = data.userInfo.userSex;
            ret.userInfo.extra = data.userInfo.extraString;
            ret.userInfo.province = data.userInfo.userProvince;
            if (string.IsNullOrEmpty(ret.userInfo.province))
            {
                ret.userInfo.province = string.Empty;
            }
            // Defaults are written first and overwritten only when the text splits into at least
            // two parts. "30.2,120.5" gives 30.2 and 120.5, while the text "null" splits into one
            // part, so both slots stay -1. Parts beyond the second are ignored.
            ret.userInfo.coordinate[0] = -1;
            ret.userInfo.coordinate[1] = -1;
            if (data.userInfo.userCoordinate != null)
            {
                string[] parts = data.userInfo.userCoordinate.Split(',');
                if (parts.Length >= 2)
                {
                    ret.userInfo.coordinate[0] = float.Parse(parts[0]);
                    ret.userInfo.coordinate[1] = float.Parse(parts[1]);
                }
            }
        }

        //Hobby
        if (data.userHobbies==null)
        {
            ret.userHobbies = null;
        }
        else
        {
            // Entries are collected into a list because the loop can stop early, so the final
            // count is only known once it ends.
            System.Collections.Generic.List<UserHobby> hobbies = new System.Collections.Generic.List<UserHobby>();
            for (int i = 0; i < data.userHobbies.Length; i++)
            {
                // The first null entry ends the copy. For input [a, b, null, c] the result holds a
                // and b, and c is dropped.
                if (data.userHobbies[i]==null)
                {
                    break;
                }
                UserHobby hobby = new UserHobby();
                hobby.userID = data.userHobbies[i].userID;
                hobby.userName = data.userHobbies[i].userName;
                hobby.hobbyID = data.userHobbies[i].hobbyID;
                hobby.hobbyName = data.userHobbies[i].hobbyName;
                hobby.hobbyType = data.userHobbies[i].hobbyType;
                hobby.roleID = data.userHobbies[i].userRoleID;
                // A role ID of 0 is treated as unset and is resolved from the role name through
                // SoftGlobal.GetRoleID.
                if (hobby.roleID == 0)
                {
                    hobby.roleID = SoftGlobal.GetRoleID(data.userHobbies[i].userRoleName);
                }
                hobby.words = data.userHobbies[i].userWords;
                hobby.infoState = data.userHobbies[i].infoStatus;
                // Latitude and longitude are narrowed to float to fit the UserHobby fields.
                hobby.lat = (float)data.userHobbies[i].userLat;
                hobby.lon = (float)data.userHobbies[i].userLon;
                hobby.extra = data.userHobbies[i].hobbyExtra;

                hobbies.Add(hobby);
            }

            // Copies the collected hobbies into an array of exactly the collected length. An input
            // whose first entry is null yields an empty array, not null.
            ret.userHobbies = new UserHobby[hobbies.Count];
            for (int i = 0; i < hobbies.Count; i++)
            {
                ret.userHobbies[i] = hobbies[i];
            }
        }

        //Role
        if (data.userRoles==null)
        {
            ret.userRoles = null;
        }
        else
        {
            // Same pattern as the hobbies: copying stops at the first null entry and the list
            // becomes an exact-length array. The mapping matches ToRoleInfo, except that extraNum
            // and extraString are copied without the empty-text fallback.
            System.Collections.Generic.List<RoleInfo> roles = new System.Collections.Generic.List<RoleInfo>();
            for (int i = 0; i < data.userRoles.Length; i++)
            {
                if (data.userRoles[i]==null)
                {
                    break;
                }
                RoleInfo role = new RoleInfo();
                role.userID = data.userRoles[i].userID;
                role.userName = data.userRoles[i].userName;
                role.roleID = data.userRoles[i].roleID;
                role.roleName = data.userRoles[i].roleName;
                role.roleType = data.userRoles[i].roleType;
                role.roleTypeName = data.userRoles[i].roleTypeName;
                role.roleATK = data.userRoles[i].roleATK;
                role.roleHP = data.userRoles[i].roleHP;
                role.roleBP = data.userRoles[i].roleBP;
                role.roleLevel = data.userRoles[i].roleLevel;
                role.levelName = data.userRoles[i].levelName;
                role.experience = data.userRoles[i].experience;
                role.extraNum = data.userRoles[i].extraNum;
                role.extraString = data.userRoles[i].extraString;
                roles.Add(role);
            }

            ret.userRoles = new RoleInfo[roles.Count];
            for (int i = 0; i < roles.Count; i++)
            {
                ret.userRoles[i] = roles[i];
            }
        }

        //friend
        if (data.userFriends==null)
        {
            ret.userFriends = null;
        }
        else
        {
            // Friends follow the same stop-at-first-null copy into an exact-length array.
            System.Collections.Generic.List<UserFriend> friends = new System.Collections.Generic.List<UserFriend>();
            for (int i = 0; i < data.userFriends.Length; i++)
            {
                if (data.userFriends[i]==null)
                {
                    break;
                }
                UserFriend friend = new UserFriend();
                friend.userID = data.userFriends[i].userID;
                friend.userName = data.userFriends[i].userName;
                friend.friendID = data.userFriends[i].friendID;
                friend.friendName = data.userFriends[i].friendName;
                friend.friendImage = data.userFriends[i].friendImage;
                friend.words = data.userFriends[i].words;
                friend.extra = data.userFriends[i].extra;
                friends.Add(friend);
            }

            ret.userFriends = new UserFriend[friends.Count];
            for (int i = 0; i < friends.Count; i++)
            {
                ret.userFriends[i] = friends[i];
            }
        }

        //message
        if (data.userMessages==null)
        {
            ret.userMessages = null;
        }
        else
        {
            // Messages follow the same stop-at-first-null copy into an exact-length array.
            System.Collections.Generic.List<UserMessage> messages = new System.Collections.Generic.List<UserMessage>();
            for (int i = 0; i < data.userMessages.Length; i++)
            {
                if (data.userMessages[i]==null)
                {
                    break;
                }
                UserMessage message = new UserMessage();
                message.userID = data.userMessages[i].userID;
                message.userName = data.userMessages[i].userName;
                message.messageID = data.userMessages[i].messageID;
                message.state = data.userMessages[i].state;
                message.extra = data.userMessages[i].extra;
                messages.Add(message);
            }

            ret.userMessages = new UserMessage[messages.Count];
            for (int i = 0; i < messages.Count; i++)
            {
                ret.userMessages[i] = messages[i];
            }
        }

        return ret;
    }

    /// <summary>
    /// 获取NetUserAuth。
    /// </summary>
    public static UserAuth ToUserAuth(NetUserAuth data)
    {
        // Copies the login identity, token and role one to one, with no fallbacks.
        return new UserAuth()
        {
            userAuthID = data.userAuthID,
            name = data.userName,
            token = data.userToken,
            role = data.userRole,
        };
    }

    /// <summary>
    /// 获取NetComicUserEx。
    /// </summary>
    public static UserEx ToComicUserEx(NetComicUserEx data)
    {
        UserEx ret = new UserEx();
        ret.ID = data.userID;
        ret.name = data.userName;
        // A null or empty activity extra becomes empty text, so the result's extra is never null.
        if (string.IsNullOrEmpty(data.userActivityExtra))
        {
            ret.extra = string.Empty;
        }
        else
        {
            ret.extra = data.userActivityExtra;
        }
        return ret;
    }

    /// <summary>
    /// 获取NetClubUserEx
    /// </summary>
    public static UserEx ToClubUserEx(NetClubUserEx data)
    {
        // Same shape as ToComicUserEx but reads the corporation extra instead of the activity
        // extra. Both kinds of membership end up as the same UserEx type.
        UserEx ret = new UserEx();
        ret.ID = data.userID;
        ret.name = data.userName;
        if (string.IsNullOrEmpty(data.userCorporationExtra))
        {
            ret.extra = string.Empty;
        }
        else
        {
            ret.extra = data.userCorporationExtra;
        }
        return ret;
    }

    /// <summary>
    /// 获取ComicData
    /// </summary>
    public static ComicData ToComicData(NetComicBrief data)
    {
        ComicData ret = new ComicData();
        ret.ID = data.actID;
        ret.status = data.actStatus;

        ret.type = data.actType;
        // Province and city fall back to empty text only when null, while cover and poster below
        // fall back to the literal text "null".
        if (data.actProvince != null)
        {
            ret.province = data.actProvince;
        }
        else
        {
            ret.province = string.Empty;
        }
        if (data.actCity != null)
        {
            ret.city = data.actCity;
        }
        else
        {
            ret.city = string.Empty;
        }
        ret.location = data.actLocation;
        ret.name = data.actName;
        if (data.actCover != null)
        {
            ret.cover = data.actCover;
        }
        else
        {
            ret.cover = "null";
        }
        if (data.actPoster != null)
        {
            ret.poster = data.actPoster;
        }
        else
        {
            ret.poster = "null";
        }
        ret.endDate = data.actEndDate;
        ret.startDate = data.actStartDate;
        ret.hosterName = data.actHosterName;
        ret.intro = data.actIntro;
        ret.tag = data.actTag;
        ret.recruit = data.actRecruit;
        ret.attention = data.actAttention;
        ret.contact = data.actContact;
        // Each comma-separated part is parsed as double into the matching index of coordinate.
        // With no coordinate, every slot is set to 0, unlike the -1 marker used for users.
        if (data.actCoordinate!=null)
        {
            string[] parts = data.actCoordinate.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                ret.coordinate[i] = double.Parse(parts[i]);
            }
        }
        else
        {
            for (int i = 0; i < ret.coordinate.Length; i++)
            {
                ret.coordinate[i] = 0;
            }
        }
        // -1 is set on every converted activity; ToAssociationData does the same for clubs.
        ret.conversationID = -1;
        return ret;
    }

    /// <summary>
    /// 获取AssociationData
    /// </summary>
    public static AssociationData ToAssociationData(NetClubBrief data)
    {
        AssociationData ret = new AssociationData();
        ret.ID = data.corID;
        ret.type = data.corType;
        // Unlike ToComicData, province, city and the other text fields are copied as they arrive,
        // so they can be null. Only face gets the "null" fallback.
        ret.province = data.corProvince;
        ret.city = data.corCity;
        ret.location = data.corLocation;
        ret.name = data.corName;
        if (data.corFace != null)
        {
            ret.face = data.corFace;
        }
        else
        {
            ret.face = "null";
        }
        ret.area = data.corArea;
        ret.tag = data.corTag;
        ret.declare = data.corDeclare;
        ret.intro = data.corIntro;
        ret.creater = data.corCreater;
        ret.commander = data.corCommander;
        ret.assistant = data.corAssistant;
        ret.minister = data.corMinister;
        ret.memberNum = data.corMemberNum;
        ret.ATK = data.corATK;
        ret.authentication = data.corAuthentication;

        // Each news entry is mapped at the same index, so the result has exactly as many entries
        // as the input list. A null list becomes a zero-length array rather than null.
        if (data.corporationNewsList!=null)
        {
            ret.newsList = new NewsData[data.corporationNewsList.Length];
            for (int i = 0; i < ret.newsList.Length; i++)
            {
                ret.newsList[i] = new NewsData();
                ret.newsList[i].ID = data.corporationNewsList[i].corNewsID;
                ret.newsList[i].content = data.corporationNewsList[i].corNewsContent;
                ret.newsList[i].creater = data.corporationNewsList[i].corNewsCreater;

                ret.newsList[i].name = data.corporationNewsList[i].corName;
                ret.newsList[i].date = data.corporationNewsList[i].corNewsDate;
            }
        }
        else
        {
            ret.newsList = new NewsData[0];
        }
        ret.contact = data.corContact;
        // Parsed the same way as in ToComicData: one double per comma-separated part, or zeros in
        // every slot when absent.
        if (data.corCoordinate != null)
        {
            string[] parts = data.corCoordinate.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                ret.coordinate[i] = double.Parse(parts[i]);
            }
        }
        else
        {
            for (int i = 0; i < ret.coordinate.Length; i++)
            {
                ret.coordinate[i] = 0;
            }
        }
        ret.checkJoin = data.checkJoin;
        ret.conversationID = -1;

        return ret;
    }

    /// <summary>
    /// 创建AlbumData。
    /// </summary>
    public static AlbumData ToAlbumData(NetAssociationImage data)
    {
        // The three ToAlbumData overloads each take the image path from a different source type,
        // so club, activity and goods pictures share one AlbumData shape.
        return new AlbumData() {  ImagePath = data.corImagePath };
    }

    /// <summary>
    /// 创建AlbumData。
    /// </summary>
    public static AlbumData ToAlbumData(NetComicImage data)
    {
        return new AlbumData() { ImagePath = data.actImagePath };
    }

    /// <summary>
    /// 创建AlbumData。
    /// </summary>
    public static AlbumData ToAlbumData(NetGoodsImage data)
    {
        return new AlbumData() { ImagePath = data.traImagePath };
    }
/// <summary>
    /// 获取WritingHead。
    /// </summary>
    public static WritingHead ToWritingHead(NetWritingHead data)
    {
        WritingHead ret = new WritingHead();
        // The three names are taken in a fixed order: activity, then club, then goods. Each
        // becomes a path that repeats the name as folder and file, so "abc" becomes
        // "File/AD/abc/abc".
        ret.name = new string[]{data.ADActName,data.ADCorName,data.ADTraName};
        for (int i = 0; i < ret.name.Length; i++)
        {
            ret.name[i] = "File/AD/" + ret.name[i] + "/" + ret.name[i];
        }

        return ret;
    }

    /// <summary>
    /// 获取WritingConfig。
    /// </summary>
    public static WritingConfig ToWritingConfig(NetWritingConfig data)
    {
        WritingConfig ret = new WritingConfig();
        ret.ID = data.ID;
        ret.name = data.name;
        ret.imageNum = data.imageNum;
        ret.txtNum = data.txtNum;

        // imageNum and txtNum size the output arrays and bound the loops. The source images and
        // txts arrays must therefore hold at least that many entries, or indexing them throws.
        ret.images = new WritingImageData[ret.imageNum];
        for (int i = 0; i < ret.imageNum; i++)
        {
            ret.images[i] = new WritingImageData();
            ret.images[i].index = data.images[i].index;
            ret.images[i].width = data.images[i].width;
            ret.images[i].height = data.images[i].height;
            ret.images[i].image = data.images[i].image;
            ret.images[i].imageUrl = data.images[i].imageUrl;
        }
        ret.txts = new WritingTxtData[data.txtNum];
        for (int i = 0; i < ret.txtNum; i++)
        {
            ret.txts[i] = new WritingTxtData();
            ret.txts[i].index = data.txts[i].index;
            ret.txts[i].padding = data.txts[i].padding;
            ret.txts[i].txt = data.txts[i].txt;
        }
        return ret;
    }

    /// <summary>
    /// 获取MessageData。
    /// </summary>
    public static MessageData ToMessageData(NetMessageInfo data)
    {
        // A null message returns null instead of a MessageData, so callers must check the result.
        if (data==null)
        {
            return null;
        }
        MessageData ret = new MessageData();
        ret.ID = data.infoID;
        ret.topicID = data.infoTopicID;
        ret.replyID = data.infoReplyID;
        // Maps the wire codes 1, 2, 3, 6, 7, 8, 9 and 10 to message kinds. Any other code, such as
        // 0, 4 or 5, becomes EMessageType.Null. ToNetMessageType performs the reverse mapping.
        if (data.infoType==1)
        {
            ret.type = EMessageType.NoticeClub;
        }
        else if (data.infoType==2)
        {
            ret.type = EMessageType.Join;
        }
        else if (data.infoType==3)
        {
            ret.type = EMessageType.NoticeComic;
        }
        else if (data.infoType==6)
        {
            ret.type = EMessageType.ChatClub;
        }
        else if (data.infoType == 7)
        {
            ret.type = EMessageType.ChatComic;
        }
        else if (data.infoType == 8)
        {
            ret.type = EMessageType.Chat;
        }
        else if (data.infoType == 9)
        {
            ret.type = EMessageType.ChatAD;
        }
        else if (data.infoType == 10)
        {
            ret.type = EMessageType.ChatGoods;
        }
        else
        {
            ret.type = EMessageType.Null;
        }
        ret.title = data.infoTitle;
        ret.image = data.infoSenderFace;
        ret.content = data.infoContent;
        ret.sender = data.infoSender;
        ret.receiver = data.infoReceiver;
        // infoFrom and extraString fall back to empty text when null or empty. Title, content,
        // sender and receiver are copied as they arrive.
        if (string.IsNullOrEmpty(data.infoFrom))
        {
            ret.infoFrom = string.Empty;
        }
        else
        {
            ret.infoFrom = data.infoFrom;
        }
        ret.hotNum = data.infoAttention;
        ret.extraNum = data.extraNum;
        if (string.IsNullOrEmpty(data.extraString))
        {
            ret.extraStr = string.Empty;
        }
        else
        {
            ret.extraStr = data.extraString;
        }
        ret.time = data.infoDate;
        return ret;
    }

    /// <summary>
    /// 转换为网络消息类型。
    /// </summary>
    public static int ToNetMessageType(EMessageType type)
    {
        // Reverse of the code table in ToMessageData, so Chat gives 8 and ChatGoods gives 10. Any
        // kind outside the table, including EMessageType.Null, returns 0, which ToMessageData maps
        // back to EMessageType.Null.
        if (type == EMessageType.Chat)
        {
            return 8;
        }
        else if (type == EMessageType.ChatComic)
        {
            return 7;
        }
        else if (type == EMessageType.ChatClub)
        {
            return 6;
        }
        else if (type == EMessageType.NoticeComic)
        {
            return 3;
        }
        else if (type == EMessageType.NoticeClub)
        {
            return 1;
        }
        else if (type == EMessageType.Join)
        {
            return 2;
        }
        else if (type == EMessageType.ChatAD)
        {
            return 9;
        }
        else if (type == EMessageType.ChatGoods)
        {
            return 10;
        }
        return 0;
    }

    /// <summary>
    /// 获取GoodsData。
    /// </summary>
    public static GoodsData ToGoodsData(NetGoodsData data)
    {
        GoodsData ret = new GoodsData();
        ret.ID = data.traID;
        // Type and status are cast straight from the wire integers onto their enums, as in
        // ToNoticeInfo.
        ret.type = (EGoodsType)data.traType;
        if (string.IsNullOrEmpty(data.traCover))
        {
            ret.image = "null";
        }
        else
        {
            ret.image = data.traCover;
        }
        ret.address = data.traCor;
        ret.title = data.traTitle;
        // An empty price becomes "0", because concatenating empty text with 0 yields the text "0".
        // Any other price is kept as it arrives.
        if (data.traPrice.Equals(string.Empty))
        {
            ret.price = string.Empty + 0;
        }
        else
        {
            ret.price = data.traPrice;
        }
        ret.owner = data.traUser;
        ret.time = data.traDate;
        ret.describe = data.traContent;
        ret.contacts = data.traContact;
        ret.status = (EGoodsStatus)data.traStatus;
        ret.hot = data.traAttention;
        return ret;
    }

    /// <summary>
    /// 获取MicroData。
    /// </summary>
    public static MicroData ToMicroData(NetShortData data)
    {
        // The type value becomes the index directly; the NetStrData overload does the same after
        // parsing text.
        return new MicroData()
        {
            index = data.type,
            data = data.data
        };
    }

    /// <summary>
    /// 字符串形式的IndexData。
    /// </summary>
    public static MicroData ToMicroData(NetStrData data)
    {
        // The index arrives as text and is parsed with int.Parse, so "3" gives index 3. Text that
        // is not an integer makes int.Parse throw.
        return new MicroData()
        {
            index = int.Parse(data.type),
            data = data.data
        };
    }

    /// <summary>
    /// 获取RoleInfo。
    /// </summary>
    public static RoleInfo ToRoleInfo(NetRoleInfo data)
    {
        RoleInfo ret = new RoleInfo();
        ret.userID = data.userID;
        ret.userName = data.userName;
        ret.roleID = data.roleID;
        ret.roleName = data.roleName;
        ret.roleType = data.roleType;
        ret.roleTypeName = data.roleTypeName;
        ret.roleATK = data.roleATK;
        ret.roleHP = data.roleHP;
        ret.roleBP = data.roleBP;

        ret.roleLevel = data.roleLevel;
        ret.levelName = data.levelName;
        ret.experience = data.experience;
        // Null extra fields become empty text here, which differs from the role copy inside
        // ToUserInfoEx.
        if (data.extraNum!=null)
        {
            ret.extraNum = data.extraNum;
        }
        else
        {
            ret.extraNum = string.Empty;
        }
        if (data.extraString != null)
        {
            ret.extraString = data.extraString;
        }
        else
        {
            ret.extraString = string.Empty;
        }

        return ret;
    }
}
