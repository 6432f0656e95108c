/*
 * Serializable reply entry with one image path, under the cor prefix NetClubBrief uses.
 */
using System;

[Serializable]
public class NetAssociationImage
{
	public string corImagePath;
}
