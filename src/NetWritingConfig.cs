/*
 * Serializable post layout with an ID, a name, image and text counts, and their slot arrays.
 */
using System;

[Serializable]
public class NetWritingConfig
{
	public int ID;
	public string name;
	public int imageNum;
	public int txtNum;
	public WritingImageData[] images;
	public WritingTxtData[] txts;
}
