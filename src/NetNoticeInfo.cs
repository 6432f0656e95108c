/*
 * Serializable server notice with its type number, text and link.
 */
using System;

[Serializable]
public class NetNoticeInfo
{
	public int notID;
	public int notType;
	public string notText;
	public string notUrl;
}
