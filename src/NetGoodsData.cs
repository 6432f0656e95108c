/*
 * Serializable market listing as the server sends it; traType and traStatus are the numbers that
 * EGoodsType and EGoodsStatus name.
 */
using System;

[Serializable]
public class NetGoodsData
{
	public int traID;
	public int traType;
	public int traStatus;
	public string traCor;
	public string traUser;
	public string traTitle;
	public string traContent;
	public string traPrice;
	public string traCover;
	public string traContact;
	public string traDate;
	public int traAttention;
}
