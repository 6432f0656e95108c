using System;

/// <summary>
/// The user's saved config (SoftConfig.txt). connect and Auth are passed by ref and copied into,
/// so they are never null.
/// </summary>
[Serializable]
public class SoftConfig
{
	public int loginType;
	public string identy;
	public UserConnect connect = new UserConnect();
	public UserAuth Auth = new UserAuth();
}
