/*
 * Serializable message as the server sends it. infoType is a server code that NetConvert maps to
 * an EMessageType, and infoDate stays text.
 */
using System;

[Serializable]
public class NetMessageInfo
{
	public int infoID;
	public int infoTopicID;
	public int infoReplyID;
	public int infoType;
	public string infoTitle;
	public string infoContent;
	public string infoSender;
	public string infoSenderFace;
	public string infoReceiver;
	public string infoFrom;
	public int infoAttention;
	public string extraNum;
	public string extraString;
	public string infoDate;
}
