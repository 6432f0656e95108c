/// <summary>
/// What a pending geocode request is for.
/// </summary>
public enum ECodeType
{
    UserLocation,
    ComicLatLng,
    ClubLatLng
}
