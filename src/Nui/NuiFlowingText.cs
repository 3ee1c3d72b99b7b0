/*
 * Splits the text at its newlines and greedily packs the space-separated words of each part into
 * lines. A line keeps growing while NuiText.TextWidth, using the renderer's font sheet, scale.x
 * and spacing, stays within width. The lines are rebuilt on every read, so changes to text, width
 * or spacing show at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text that wraps at spaces to fit its width, and breaks at its newlines. A word wider than the
/// width has a line to itself.
/// </summary>
public class NuiFlowingText : NuiText
{
    public float width { get; set; }
    public Nui.Alignment alignment { get; set; } = Nui.Alignment.Left;
    public float lineSpacingScale { get; set; } = 1f;

    NuiFlowingText(string name, NuiControlRenderer renderer, Vector2 position, float width, string text, float scale, Color colour, float depth)
        : base(name, renderer, position, text, new Vector2(scale, scale), colour, depth)
    {
        this.width = width;
    }

    public static NuiFlowingText Create(string name, NuiControlRenderer renderer, Vector2 position, float width, string text, float scale, Color colour, float depth)
    {
        return new NuiFlowingText(name, renderer, position, width, text, scale, colour, depth);
    }

    public float characterSpacing { get { return spacing; } set { spacing = value; } }

    public override string[] lines
    {
        get
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in Dravevia.TextUtils.Lines(text))
            {
                string line = null;
                foreach (string word in paragraph.Split(' '))
                {
                    string longer = line == null ? word : line + " " + word;
                    // The null test skips measuring the first word of each paragraph, which is how
                    // a word that is too wide still gets a line.
                    if (line != null && TextWidth(longer, renderer.fontSheet, scale.x, spacing) > width)
                    {
                        lines.Add(line);
                        longer = word;
                    }
                    line = longer;
                }
                // A blank paragraph still adds a line, because Split yields one empty word, so
                // blank lines keep their place.
                lines.Add(line);
            }
            return lines.ToArray();
        }
    }
}
