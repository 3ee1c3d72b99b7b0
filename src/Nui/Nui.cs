/// <summary>
/// Layout names shared by the controls.
/// </summary>
public static class Nui
{
    /// <summary>
    /// Centre also goes by Center and Middle.
    /// </summary>
    public enum HorizontalAnchor
    {
        Left,
        Centre,
        Right,
        Center = Centre,
        Middle = Centre
    }

    public enum VerticalAnchor
    {
        MIDDLE,
        TOP,
        BOTTOM
    }

    public enum Alignment
    {
        Left,
        Centre,
        Right
    }

    /// <summary>
    /// How far outside its edges a button still takes a touch. Buttons may share one instance.
    /// </summary>
    public class TouchOffset
    {
        public float offset { get; set; }

        public TouchOffset(float offset)
        {
            this.offset = offset;
        }
    }
}
