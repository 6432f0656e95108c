using System.Collections.Generic;
using System.Globalization;
using System;
using UnityEngine;

/// <summary>
/// Orders MessageData ascending by date (Data), then by ID; invert turns it around, including where
/// nulls go. A time that is no date (a placeholder) counts as the earliest.
/// </summary>
public class MessageComparer : IComparer<MessageData>
{
	public enum MessageSortType
	{
		Data
	}
	
	MessageSortType type;
	bool invertSort;
	
	public MessageComparer(MessageSortType sortType,bool invert)
	{
		type = sortType;
		invertSort = invert;
	}
	
	public int Compare(MessageData obj1, MessageData obj2)
	{
		int result = 0;
		
		if(obj1==null && obj2==null)
			return 0;
		else if(obj1!=null && obj2==null)
			return invertSort ? -1 : 1;
		else if(obj1==null && obj2!=null)
			return invertSort ? 1 : -1;
		
		switch (type) {
		case MessageSortType.Data:
			// The server sends "yyyy-MM-dd HH:mm:ss"; local posts write DateTime.Now.ToString("d").
			result = ToDate(obj1.time).CompareTo(ToDate(obj2.time));
			if(result==0)
				result = obj1.ID.CompareTo(obj2.ID);
			break;
		default:
			Debug.Log("unknow Comparer Type.");
			break;
		}
		
		if(invertSort)
			result = -result;
		
		return result;
	}
	
	static DateTime ToDate(string time)
	{
		DateTime date;
		if(DateTime.TryParse(time, out date) || DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
			return date;
		return DateTime.MinValue;
	}
}
