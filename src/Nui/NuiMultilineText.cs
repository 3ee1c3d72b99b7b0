/*
 * Shows text as several lines without wrapping: lines passes the text to TextUtils.Lines on each
 * read, so no width applies and a long line stays whole.
 */
using UnityEngine;

/// <summary>
/// Text that breaks into lines at its newlines.
/// </summary>
public class NuiMultilineText : NuiText
{
    NuiMultilineText(string name, NuiControlRenderer renderer, Vector2 position, string text, float scale, Color colour, float depth)
        : base(name, renderer, position, text, new Vector2(scale, scale), colour, depth)
    {
    }

    /// <summary>
    /// Hides NuiText.Create; the one scale is used for both axes.
    /// </summary>
    public static new NuiMultilineText Create(string name, NuiControlRenderer renderer, Vector2 position, string text, float scale, Color colour, float depth)
    {
        return new NuiMultilineText(name, renderer, position, text, scale, colour, depth);
    }

    public override string[] lines { get { return Dravevia.TextUtils.Lines(text); } }
}
