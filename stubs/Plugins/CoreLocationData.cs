// Stand-in for the location plug-in's data, which it hands to CoreLocation's callbacks; the game
// keeps the latitude and longitude.
public class CoreLocationData
{
    public float latitude;
    public float longitude;
}
