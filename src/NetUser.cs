using System;

/// <summary>
/// Login and register reply.
/// </summary>
[Serializable]
public class NetUser
{
	public NetUserInfo user;
	public NetUserAuth userAuth;
}
