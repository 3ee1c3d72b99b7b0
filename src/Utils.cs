using System.IO;
using UnityEngine;

/// <summary>
/// Helpers shared by the game's components.
/// </summary>
public static class Utils
{
	public static void SavePNG( Texture2D texture, string path )
	{
		File.WriteAllBytes( path, texture.EncodeToPNG() );
	}

	/// <summary>
	/// A button under the parent that plays the select sound and then calls pressed.
	/// </summary>
	public static NuiButton AddButton( NuiControl parent, string name, NuiControlRenderer renderer, Vector2 position, System.Action pressed )
	{
		NuiButton button = NuiButton.Create( name, renderer, position, "ButtonYellow_480x160_Normal.png", "ButtonYellow_480x160_Pressed.png", Dravevia.UIDEPTH.M );
		button.parent = parent;
		button.onTouchEnded += delegate( NuiButton touched, CustomTouch touch )
		{
			UIAudio.comp.Play( UIAudio.Clip.DefaultSelect );
			pressed();
		};
		return button;
	}

	/// <summary>
	/// A centred line of text under the parent.
	/// </summary>
	public static NuiText AddText( NuiControl parent, string name, NuiControlRenderer renderer, Vector2 position, string text )
	{
		NuiText label = NuiText.Create( name, renderer, position, text, 0.6f, Color.white, Dravevia.UIDEPTH.M );
		label.horizontalAnchor = Nui.HorizontalAnchor.Centre;
		label.parent = parent;
		return label;
	}
}
