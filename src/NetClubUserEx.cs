/*
 * Serializable entry that pairs a user with that user's extra text for a club.
 */
using System;

[Serializable]
public class NetClubUserEx
{
	public int userID;
	public string userName;
	public string userCorporationExtra;
}
