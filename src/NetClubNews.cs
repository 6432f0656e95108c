using System;

/// <summary>
/// An entry of NetClubBrief.corporationNewsList.
/// </summary>
[Serializable]
public class NetClubNews
{
	public int corNewsID;
	public string corName;
	public string corNewsCreater;
	public string corNewsContent;
	public string corNewsDate;
}
