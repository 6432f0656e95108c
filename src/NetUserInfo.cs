/*
 * Serializable user profile as the server sends it inside NetUser and NetUserInfoEx;
 * userCoordinate is one text, not a pair of numbers.
 */
using System;

[Serializable]
public class NetUserInfo
{
	public int userID;
	public string userName;
	public int userNameModify;
	public string userFace;
	public string userGrade;
	public string userCareer;
	public string userDeclare;
	public int userBP;
	public int userHP;
	public int userATK;
	public string userMobile;
	public string userProvince;
	public int userSex;
	public string userCoordinate;
	public string extraString;
}
