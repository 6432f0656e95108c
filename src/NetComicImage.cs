/*
 * Serializable reply entry with one activity picture's path, under the act prefix.
 */
using System;

[Serializable]
public class NetComicImage
{
	public string actImagePath;
}
