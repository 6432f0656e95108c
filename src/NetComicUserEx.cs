/*
 * Serializable entry that pairs a user with that user's extra text for an activity.
 */
using System;

[Serializable]
public class NetComicUserEx
{
	public int userID;
	public string userName;
	public string userActivityExtra;
}
