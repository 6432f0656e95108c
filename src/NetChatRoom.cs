/*
 * Serializable reply that carries a chat room's ID as text.
 */
using System;

[Serializable]
public class NetChatRoom
{
	public string chatID;
}
