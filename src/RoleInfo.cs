/*
 * Serializable role with its stats; UserInfoExList matches roleID against the career and shows
 * that role's roleLevel.
 */
using System;

[Serializable]
public class RoleInfo
{
	public int userID;
	public string userName;
	public int roleID;
	public string roleName;
	public int roleType;
	public string roleTypeName;
	public int roleATK;
	public int roleHP;
	public int roleBP;
	public int roleLevel;
	public string levelName;
	public int experience;
	public string extraNum;
	public string extraString;
}
