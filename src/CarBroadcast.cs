/// <summary>
/// What happens to the player's car, queued by Car.
/// </summary>
public class CarBroadcast : GenericBroadcast<CarBroadcast.Content>
{
	public enum Content
	{
		FullyDamaged
	}

	public CarBroadcast( Content content ) : base( content )
	{
	}
}
