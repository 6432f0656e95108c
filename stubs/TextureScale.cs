// Stand-in for the shared TextureScale helper: textures keep no pixels here, so scaling only sets the texture's size.
using UnityEngine;

public class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight) { tex.Resize(newWidth, newHeight); }
}
