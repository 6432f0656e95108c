/*
 * Serializable reply entry with one listing picture's path, under the tra prefix.
 */
using System;

[Serializable]
public class NetGoodsImage
{
	public string traImagePath;
}
