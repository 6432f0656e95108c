/*
 * Serializable market listing; type and status hold the server's traType and traStatus as enums,
 * and price stays text.
 */
using System;

[Serializable]
public class GoodsData
{
	public int ID;
	public EGoodsType type;
	public EGoodsStatus status;
	public string title;
	public string describe;
	public string price;
	public string image;
	public string owner;
	public string address;
	public string contacts;
	public string time;
	public int hot;
}
