/*
 * Serializable pair of a contact entry's title and its info text.
 */
using System;

[Serializable]
public class ContactData
{
	public string title;
	public string info;
}
