using System;

/// <summary>
/// An entry of NetUserInfoEx.userHobbies: the user's follow of an activity or membership of a club.
/// </summary>
[Serializable]
public class NetUserHobby
{
	public int userID;
	public string userName;
	public int hobbyID;
	public string hobbyName;
	public int hobbyType;
	public int userRoleID;
	public string userRoleName;
	public string userWords;
	public int infoStatus;
	public double userLat;
	public double userLon;
	public string hobbyExtra;
}
