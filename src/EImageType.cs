/// <summary>
/// Kind of a loaded picture. The value indexes ImageLoaderWT.ImageUrlModify, so the order follows it.
/// </summary>
public enum EImageType
{
    Null,
    ComicImage,
    ComicPoster,
    ComicAlbum,
    ComicAlbumThumb,
    ClubImage,
    ClubAlbum,
    ClubAlbumThumb,
    GoodImage,
    GoodAlbum,
    GoodAlbumThumb,
    UserImage
}
