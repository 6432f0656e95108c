/*
 * Serializable club news entry with NetClubNews's fields, without the corNews prefix.
 */
using System;

[Serializable]
public class NewsData
{
	public int ID;
	public string name;
	public string creater;
	public string content;
	public string date;
}
