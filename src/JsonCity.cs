/*
 * Serializable tree node: a place name with its sub-places, nested as deep as the JSON goes.
 */
using System;

[Serializable]
public class JsonCity
{
	public string name;
	public JsonCity[] sub;
}
