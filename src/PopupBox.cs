using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the popups. Its controls hang off m_Root, hidden until it opens; the back button raises
/// onBack. Opening and closing are broadcast, so the page below stops taking touches meanwhile.
/// </summary>
public class PopupBox : MonoBehaviour
{
	public delegate void EventHandler();

	public event EventHandler onBack = delegate{};

	public NuiControlRenderer m_BlendRenderer;

	protected NuiRoot m_Root;

	bool m_IsOpen = false;

	/// <summary>
	/// True while any popup is open.
	/// </summary>
	public static bool isActivePopupBox
	{
		get
		{
			foreach( PopupBox popupBox in FindSceneObjectsOfType( typeof( PopupBox ) ) )
			{
				if( popupBox.m_IsOpen )
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Meant to be yielded from a coroutine; it checks once per frame.
	/// </summary>
	public static IEnumerator WaitUntilNoActivePopupBox()
	{
		while( isActivePopupBox )
		{
			yield return null;
		}
	}

	protected virtual void Awake()
	{
		m_Root = NuiRoot.Create( name, transform );

		NuiButton backButton = NuiButton.Create( "back", m_BlendRenderer, new Vector2( -440.0f, 300.0f ), "Button_Back_Normal.png", "Button_Back_Pressed.png", Dravevia.UIDEPTH.M );
		backButton.parent = m_Root;
		backButton.onTouchEnded += delegate( NuiButton button, CustomTouch touch )
		{
			onBack();
		};

		m_Root.hiddenRecursive = true;
	}

	/// <summary>
	/// Answers false when the popup is open already.
	/// </summary>
	public virtual bool Open()
	{
		if( m_IsOpen )
		{
			return false;
		}
		m_IsOpen = true;
		m_Root.hiddenRecursive = false;
		BroadcastManager.comp.QueueBroadcast( new PopupBoxBroadcast( PopupBoxBroadcast.Action.Opened ) );
		return true;
	}

	public virtual void Close()
	{
		if( !m_IsOpen )
		{
			return;
		}
		m_IsOpen = false;
		m_Root.hiddenRecursive = true;
		BroadcastManager.comp.QueueBroadcast( new PopupBoxBroadcast( PopupBoxBroadcast.Action.Closed ) );
	}
}
