/*
 * Describes text for the renderer: its string, colour and letter spacing, with scale kept on the
 * control. lines gives the strings to draw: one here, more in subclasses. TextWidth measures a
 * string with the font sheet so that wrapping code can test whether it fits.
 */
using UnityEngine;

/// <summary>
/// A line of text in the renderer's font. Spacing is added between letters, before scaling.
/// </summary>
public class NuiText : NuiControl
{
    public string text { get; set; }
    public Color colour { get; set; }
    public float spacing { get; set; }

    protected NuiText(string name, NuiControlRenderer renderer, Vector2 position, string text, Vector2 scale, Color colour, float depth)
        : base(name, renderer, position, depth)
    {
        this.text = text;
        this.scale = scale;
        this.colour = colour;
    }

    public static NuiText Create(string name, NuiControlRenderer renderer, Vector2 position, string text, float scale, Color colour, float depth)
    {
        return new NuiText(name, renderer, position, text, new Vector2(scale, scale), colour, depth);
    }

    public static NuiText Create(string name, NuiControlRenderer renderer, Vector2 position, string text, Vector2 scale, Color colour, float depth)
    {
        return new NuiText(name, renderer, position, text, scale, colour, depth);
    }

    /// <summary>
    /// The lines as shown.
    /// </summary>
    public virtual string[] lines { get { return new string[] { text }; } }

    /// <summary>
    /// 'AB' with widths 10 and 12, spacing 2 and scale 0.5 gives (22 + 2) * 0.5 = 12. A character
    /// the sheet lacks adds no width, but it still adds spacing.
    /// </summary>
    public static float TextWidth(string text, NuiFontSheetAsset fontSheet, float scale, float spacing)
    {
        float width = 0f;
        foreach (char c in text)
        {
            width += fontSheet.GetWidth(c);
        }
        // An empty or one-letter string has no gaps, so no spacing is added.
        if (text.Length > 1)
        {
            width += spacing * (text.Length - 1);
        }
        return width * scale;
    }
}
