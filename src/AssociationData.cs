/*
 * Serializable club record whose fields mirror NetClubBrief without the cor prefix. It holds
 * coordinate as two numbers where NetClubBrief has one text, and adds distance and conversationID.
 */
using System;

[Serializable]
public class AssociationData
{
	public int ID;
	public int type;
	public string name;
	public string province;
	public string city;
	public string location;
	public string face;
	public string area;
	public string tag;
	public string declare;
	public string intro;
	public string creater;
	public string commander;
	public string assistant;
	public string minister;
	public string contact;
	public int memberNum;
	public int ATK;
	public int authentication;
	public bool checkJoin;
	public NewsData[] newsList;
	/// <summary>
	/// Sized for two values, so a fresh record holds two zeros.
	/// </summary>
	public double[] coordinate = new double[2];
	public double distance;
	public long conversationID;
}
