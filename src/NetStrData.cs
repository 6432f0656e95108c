using System;

/// <summary>
/// A pair of texts; type holds a whole number as text.
/// </summary>
[Serializable]
public class NetStrData
{
	public string type;
	public string data;
}
