using System;

/// <summary>
/// One user of a member or summon list. The friend and message entries have the fields of
/// UserFriend and UserMessage.
/// </summary>
[Serializable]
public class NetUserInfoEx
{
	public NetUserInfo userInfo;
	public NetUserHobby[] userHobbies;
	public NetRoleInfo[] userRoles;
	public UserFriend[] userFriends;
	public UserMessage[] userMessages;
}
