/*
 * Serializable club record as the server names it, with the cor prefix. AssociationData holds the
 * same data, but here corCoordinate is one text and the news list is NetClubNews.
 */
using System;

[Serializable]
public class NetClubBrief
{
	public int corID;
	public int corType;
	public string corName;
	public string corProvince;
	public string corCity;
	public string corLocation;
	public string corFace;
	public string corArea;
	public string corTag;
	public string corDeclare;
	public string corIntro;
	public string corCreater;
	public string corCommander;
	public string corAssistant;
	public string corMinister;
	public string corContact;
	public int corMemberNum;
	public int corATK;
	public int corAuthentication;
	public bool checkJoin;
	public string corCoordinate;
	public NetClubNews[] corporationNewsList;
}
