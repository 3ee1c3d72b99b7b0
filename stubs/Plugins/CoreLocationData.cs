// Stand-in for the location plug-in's data, which it hands to CoreLocation's callbacks; the game
// reads none of it.
public class CoreLocationData
{
}
