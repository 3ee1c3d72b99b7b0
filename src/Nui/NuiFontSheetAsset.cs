using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The glyphs of a font sheet. The definitions hold one glyph to a line: the character, a tab and
/// its width. A character the sheet lacks has no glyph and no width.
/// </summary>
public class NuiFontSheetAsset : ScriptableObject
{
    public TextAsset m_Definitions;

    Dictionary<char, float> m_Widths;

    public float GetWidth(char c)
    {
        if (m_Widths == null)
        {
            m_Widths = new Dictionary<char, float>();
            foreach (string line in Dravevia.TextUtils.Lines(m_Definitions.text))
            {
                if (line.Length > 2 && line[1] == '\t')
                {
                    m_Widths[line[0]] = float.Parse(line.Substring(2), CultureInfo.InvariantCulture);
                }
            }
        }
        float width;
        return m_Widths.TryGetValue(c, out width) ? width : 0f;
    }
}
