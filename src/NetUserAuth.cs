/*
 * Serializable part of NetUser with the account's auth ID, name, role and token.
 */
using System;

[Serializable]
public class NetUserAuth
{
	public int userAuthID;
	public string userName;
	public string userRole;
	public string userToken;
}
