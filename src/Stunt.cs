/// <summary>
/// What a stunt's score measures.
/// </summary>
public class Stunt
{
    public enum Measure
    {
        time,
        distance,
        points
    }
}
