/*
 * Serializable set of three names, one each for an activity, a club and a listing.
 */
using System;

[Serializable]
public class NetWritingHead
{
	public string ADActName;
	public string ADCorName;
	public string ADTraName;
}
