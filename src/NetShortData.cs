/*
 * Serializable pair of a numeric type and its text data.
 */
using System;

[Serializable]
public class NetShortData
{
	public int type;
	public string data;
}
