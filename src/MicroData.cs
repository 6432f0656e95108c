/*
 * Serializable pair of an index and its text, as SelectorItem rows hold.
 */
using System;

[Serializable]
public class MicroData
{
	public int index;
	public string data;
}
