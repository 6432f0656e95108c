/*
 * Serializable activity record as the server names it, with the act prefix. ComicData holds the
 * same fields, but actCoordinate here is one text rather than two numbers.
 */
using System;

[Serializable]
public class NetComicBrief
{
	public int actID;
	public int actType;
	public int actStatus;
	public string actName;
	public string actProvince;
	public string actCity;
	public string actLocation;
	public string actCover;
	public string actPoster;
	public string actStartDate;
	public string actEndDate;
	public string actHosterName;
	public string actIntro;
	public string actTag;
	public string actRecruit;
	public string actContact;
	public int actAttention;
	public string actCoordinate;
}
