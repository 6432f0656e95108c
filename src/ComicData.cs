/*
 * Serializable activity record whose fields mirror NetComicBrief without the act prefix. It holds
 * coordinate as two numbers where NetComicBrief has one text, and adds distance and
 * conversationID.
 */
using System;

[Serializable]
public class ComicData
{
	public int ID;
	public int type;
	public int status;
	public string name;
	public string province;
	public string city;
	public string location;
	public string cover;
	public string poster;
	public string startDate;
	public string endDate;
	public string hosterName;
	public string intro;
	public string tag;
	public string recruit;
	public string contact;
	public int attention;
	public double[] coordinate = new double[2];
	public double distance;
	public long conversationID;
}
