/*
 * Orders UserInfoEx values ascending by current-role level, by distance from the signed-in user,
 * or by HP; invert reverses the order. Null users, and users with no role for their career, count
 * as smallest. Those early returns already apply the inversion, so they skip the final negation.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UserExComparer : IComparer<UserInfoEx>
{
	public enum UserExSortType
	{
		Lv,
		Near,
		Liveness
	}
	
	UserExSortType type;
	bool invertSort;
	
	public UserExComparer(UserExSortType sortType,bool invert)
	{
		type = sortType;
		invertSort = invert;
	}
	
	public int Compare(UserInfoEx obj1, UserInfoEx obj2)
	{
		int result = 0;
		
		if(obj1==null && obj2==null)
			return 0;
		else if(obj1!=null && obj2==null)
			return invertSort ? -1 : 1;
		else if(obj1==null && obj2!=null)
			return invertSort ? 1 : -1;
		
		switch (type) {
		case UserExSortType.Lv:
			
			RoleInfo roleInfo1 = null;
			RoleInfo roleInfo2 = null;
			
			// The current role is the first entry whose roleID matches the ID SoftGlobal maps from
			// the user's career.
			for(int i=0;i<obj1.userRoles.Length;i++){
				if(obj1.userRoles[i].roleID==SoftGlobal.GetRoleID(obj1.userInfo.career))
				{
					roleInfo1 = obj1.userRoles[i];
					break;
				}
			}
			for(int i=0;i<obj2.userRoles.Length;i++){
				if(obj2.userRoles[i].roleID==SoftGlobal.GetRoleID(obj2.userInfo.career))
				{
					roleInfo2 = obj2.userRoles[i];
					break;
				}
			}
			
			if(roleInfo1==null && roleInfo2==null)
				return 0;
			else if(roleInfo1!=null && roleInfo2==null)
				return invertSort ? -1 : 1;
			else if(roleInfo1==null && roleInfo2!=null)
				return invertSort ? 1 : -1;
			
			
			if(roleInfo1.roleLevel>roleInfo2.roleLevel)
				result = 1;
			else if(roleInfo1.roleLevel<roleInfo2.roleLevel)
				result = -1;
			break;
			
		case UserExSortType.Near:
			
			Vector2 user = new Vector2(SoftGlobal.userInfo.coordinate[0],SoftGlobal.userInfo.coordinate[1]);
			Vector2 coordinate1 = new Vector2(obj1.userInfo.coordinate[0],obj1.userInfo.coordinate[1]);
			Vector2 coordinate2 = new Vector2(obj2.userInfo.coordinate[0],obj2.userInfo.coordinate[1]);
			// Example: a user at (10,10) and another at (13,14) are distance 5 apart. An unknown
			// position takes MaxDistance, so all unknown positions compare equal to each other.
			float distance1 = Vector2.Distance(user,coordinate1);
			float distance2 = Vector2.Distance(user,coordinate2);
			
			// check other user's coordinate
			if(coordinate1.x <= 0 || coordinate1.y <= 0)
				distance1 = SoftGlobal.MaxDistance;
			if(coordinate2.x <= 0 || coordinate2.y <= 0)
				distance2 = SoftGlobal.MaxDistance;
			
			if(distance1 > distance2)
				result = 1;
			else if(distance1 < distance2)
				result = -1;
			else
				result = 0;
			break;
			
		case UserExSortType.Liveness:
			
			if(obj1.userInfo.HP > obj2.userInfo.HP)
				result = 1;
			else if(obj1.userInfo.HP < obj2.userInfo.HP)
				result = -1;
			
			break;
		// Not reachable for the three declared types; the result stays 0.
		default:
			Debug.Log("unknow Comparer Type.");
			break;
		}
		
		if(invertSort)
			result = -result;
		
		return result;
		
	}
	
}
