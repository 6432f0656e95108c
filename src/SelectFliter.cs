/*
 * Serializable user filter by gender, role type and role index, read by UserInfoExList.SetInfo.
 */
using System;

[Serializable]
public class SelectFliter
{
	public int gender;
	public int roleType;
	public int roleIndex;
}
