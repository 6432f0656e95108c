/*
 * Serializable notice whose type is an ENoticeType instead of NetNoticeInfo's number.
 */
using System;

[Serializable]
public class NoticeInfo
{
	public int ID;
	public ENoticeType type;
	public string text;
	public string url;
}
