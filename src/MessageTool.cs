/*
 * Static helpers for the message lists in SoftGlobal: sorting a message dictionary, filling the
 * outgoing message, grouping messages into thread buckets and finding thread heads. Grouping takes
 * two passes. SetDicTop creates the bucket a message belongs to, SetDicReply then appends the
 * message to it, and CheckDic drops buckets whose head message never arrived. The find methods
 * treat a message with topicID and replyID both 0 as a thread head.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


public class MessageTool
{
	/// <summary>
	/// Rebuilds dic in MessageComparer's Data order, keyed by each message's ID rather than its old
	/// key. When two values share an ID, only the first in sorted order is kept and the others are
	/// logged.
	/// </summary>
	public static void SortDictionary(Dictionary<int,MessageData> dic, bool invert)
	{
		List<MessageData> list = new List<MessageData>(dic.Values);
		MessageComparer comparer = new MessageComparer(MessageComparer.MessageSortType.Data,invert);
		list.Sort(comparer);
		dic.Clear();
		for(int i=0;i<list.Count;i++)
		{
			if(!dic.ContainsKey(list[i].ID))
				dic.Add(list[i].ID, list[i]);
			else
				Debuger.Log("Sort Dictionary Message repeated.   !!!!!!!!!!!!!!!!");
		}
	}
	
	public static void SetPostMessage(EMessageType type, string target, string infoFrom, int topic=0, int reply=0, string text="")
	{
		// Replaces the shared outgoing message instead of editing it. The sender is always the
		// current user's name, and text fills both content and extraStr.
		SoftGlobal.messagePost = new MessageData();
		SoftGlobal.messagePost.type = type;
		SoftGlobal.messagePost.sender = SoftGlobal.userInfo.name;
		SoftGlobal.messagePost.infoFrom = infoFrom;
		SoftGlobal.messagePost.receiver = target;
		SoftGlobal.messagePost.topicID = topic;
		SoftGlobal.messagePost.replyID = reply;
		SoftGlobal.messagePost.content = text;
		
		SoftGlobal.messagePost.extraStr = text;
	}
	
	public static void SetDicTop(MessageData info, Dictionary<int, List<MessageData>> infoDic)
	{
		// Join messages share bucket 0, which is seeded once with the system message. Club and
		// comic chats get one bucket per infoFrom and type, opened under the first message's ID
		// and holding that message.
		if(info.type==EMessageType.Join)
		{
			if(!infoDic.ContainsKey(0))
			{
				infoDic.Add(0,new List<MessageData>());
				infoDic[0].Add(SoftDefault.sysMessage);
			}
		}else if(info.type==EMessageType.ChatClub || info.type==EMessageType.ChatComic){
			
			bool isExist = false;
			foreach(List<MessageData> listData in infoDic.Values)
			{
				if(listData.Count>0 && listData[0].infoFrom.Equals(info.infoFrom) && listData[0].type==info.type)
				{
					isExist = true;
					break;
				}
			}
			
			if(!isExist)
			{
				infoDic.Add(info.ID,new List<MessageData>());
				infoDic[info.ID].Add(info);
			}
				
		}else{
			// A topicID of 0 or below marks a thread head, keyed by its own ID. A reply is keyed
			// by its topic's ID, so a reply seen before its head still gets a bucket.
			if(info.topicID<=0)
			{
				if(!infoDic.ContainsKey(info.ID))
				{
					infoDic.Add(info.ID,new List<MessageData>());
				}
			}
			else
			{
				if(!infoDic.ContainsKey(info.topicID))
				{
					infoDic.Add(info.topicID,new List<MessageData>());
				}
			}
		}
	}
	
	public static void SetDicReply(MessageData info, Dictionary<int, List<MessageData>> infoDic)
	{
		if(info.type==EMessageType.Join)
		{
			if(infoDic.ContainsKey(0))
			{
				infoDic[0].Add(info);
			}
		}else	if(info.type==EMessageType.ChatClub || info.type==EMessageType.ChatComic){
			
			foreach(List<MessageData> listData in infoDic.Values)
			{
				// The ID check skips the head message that SetDicTop already placed. The bucket is
				// looked up by the head's ID, which is the key SetDicTop used.
				if(listData.Count>0 && listData[0].infoFrom.Equals(info.infoFrom) && listData[0].type==info.type && listData[0].ID != info.ID)
				{
					infoDic[listData[0].ID].Add(info);
					break;
				}
			}
		}else{ 
			// Needs the bucket from SetDicTop; without it the message is logged and dropped.
			if(info.topicID<=0)
			{
				if(infoDic.ContainsKey(info.ID))
				{
					infoDic[info.ID].Add(info);
				}else{
					Debuger.Log("Topic Message  null.   !!!!!!!!!!!!!!!! "+info.ID);
				}
			}
			else
			{
				if(infoDic.ContainsKey(info.topicID))
				{
					infoDic[info.topicID].Add(info);
				}else{
					Debuger.Log("Topic Message  null. Topic: "+info.topicID+"   ID: "+info.ID+"   "+info.content);
				}
			}
		}
	}
	
	/// <summary>
	/// A bucket is kept only if it holds the message whose ID equals its key. For example, bucket 7
	/// holding only replies with topicID 7 is removed. Bucket 0 is always kept, and an emptied
	/// dictionary gets one bucket with the default message.
	/// </summary>
	public static void CheckDic(Dictionary<int, List<MessageData>> infoDic)
	{
		int number = 0;
		List<int> rmID = new List<int>();
		foreach(int i in infoDic.Keys)
		{
			number = 0;
			foreach(MessageData info in infoDic[i])
			{
				if(info.ID==i)
					number++;
			}
			
			if(number<=0 && i!=0)
				rmID.Add(i);
		}
		
		// Keys are removed after the scan because removing while enumerating Keys throws.
		foreach(int i in rmID)
		{
			infoDic.Remove(i);
		}
		
		if(infoDic.Count<=0)
		{
			infoDic.Add(SoftDefault.defaultMessage.ID,new List<MessageData>());
			infoDic[SoftDefault.defaultMessage.ID].Add(SoftDefault.defaultMessage);
		}
	}
	
	//聊天找人
	public static MessageData FindChatMessage(string user, string target)
	{
		// Returns the first direct-chat thread head between the two users, in either direction, or
		// null.
		foreach(MessageData data in SoftGlobal.messageList.Values)
		{
			if(data.type==EMessageType.Chat)
			{
				if(data.topicID == 0 && data.replyID == 0)
				{			
					if((data.sender.Equals(user) && data.receiver.Equals(target)) ||
						(data.sender.Equals(target) && data.receiver.Equals(user)))
					{
						return data;
					}
				}
			}
		}
		return null;
	}
	
	public static MessageData FindMeetingMessage(EMessageType messageType, string address)
	{
		foreach(MessageData data in SoftGlobal.messageList.Values)
		{
			if(data.type==messageType)
			{
				if(data.topicID == 0 && data.replyID == 0)
				{			
					if(data.infoFrom.Equals(address))
					{
						return data;
					}
				}
			}
		}
		return null;
	}
	
	public static bool IsSysType(EMessageType type)
	{
		if(type==EMessageType.Join)
			return true;
		return false;
	}
	public static bool IsChatType(EMessageType type)
	{			
		if(type==EMessageType.Chat || type==EMessageType.ChatClub || type==EMessageType.ChatComic)
			return true;
		return false;
	}
	public static bool IsPostBarType(EMessageType type)
	{
		if(type==EMessageType.ChatAD || type==EMessageType.ChatGoods)
			return true;
		return false;
	}
}
