/*
 * Serializable message record that MessageComparer orders by time, then ID; time stays text and is
 * parsed only when compared.
 */
using System;

[Serializable]
public class MessageData
{
	public int ID;
	public int topicID;
	public int replyID;
	public EMessageType type;
	public string title;
	public string content;
	public string sender;
	public string receiver;
	public string image;
	public string infoFrom;
	public int hotNum;
	public string extraNum;
	public string extraStr;
	public string time;
}
