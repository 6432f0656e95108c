/*
 * Serializable record holding the path of one album picture.
 */
using System;

[Serializable]
public class AlbumData
{
	public string ImagePath;
}
