/*
 * Builds and drives a button overlay. Start creates a hidden root holding a main row of play,
 * options, play-again, next, challenge and special buttons, plus a separate social group of two
 * buttons; each touch plays the select sound and raises its matching event. Callers set the
 * hidden, locked and disabled properties, which only raise a dirty flag. Update applies that flag
 * through Refresh at most once per frame, and only while the root is shown; Show raises the flag
 * again so state set while hidden is applied. Start must run before Show, Hide or any refresh,
 * because the widgets are null until then.
 */
using UnityEngine;
using Dravevia;

public class InStuntUI : MonoBehaviour 
{
	public delegate void EventHandler();

	/// <summary>
	/// Each event starts with an empty delegate, so the touch handlers can invoke it without a null
	/// check even when nothing subscribes.
	/// </summary>
	public event EventHandler onPlay = delegate{};
	public event EventHandler onOptions = delegate{};
	public event EventHandler onPlayAgain = delegate{};
	public event EventHandler onNext = delegate{};
	public event EventHandler onChallengeFriends = delegate{};
	public event EventHandler onSpecialButton = delegate{};
	public event EventHandler onFacebook = delegate{};
	public event EventHandler onTwitter = delegate{};
		
	/// <summary>
	/// This is a plain public field rather than an event, so any caller can replace it. It runs at
	/// the start of each applied Refresh, before the flags are copied to the widgets.
	/// </summary>
	public System.Action onRefresh = delegate{};
	
	/// <summary>
	/// All buttons start hidden and the dirty flag starts raised. The first Update still changes
	/// nothing on screen, because Start leaves the root hidden.
	/// </summary>
	private bool m_PlayButtonHidden = true;
	private bool m_OptionsButtonHidden = true;
	private bool m_PlayAgainButtonHidden = true;
	private bool m_PlayAgainButtonLocked = false;
	private bool m_NextButtonHidden = true;
	private bool m_ChallengeButtonHidden = true;
	private bool m_SpecialButtonHidden = true;
	private bool m_FacebookButtonHidden = true;
	private bool m_TwitterButtonHidden = true;
	private bool m_RefreshRequired = true;
	private bool m_Disabled = false;
		
	/// <summary>
	/// Setters only record a change and raise m_RefreshRequired; assigning the current value does
	/// nothing, and the widgets change on the next Update. Only specialButtonHidden and disabled
	/// can be read back.
	/// </summary>
	public bool playButtonHidden
	{
		set
		{
			if(m_PlayButtonHidden != value)
			{
				m_PlayButtonHidden = value;
				m_RefreshRequired = true;		
			}
		}
	}
	
	public bool optionsButtonHidden
	{
		set
		{
			if(m_OptionsButtonHidden != value)
			{
				m_OptionsButtonHidden = value;
				m_RefreshRequired = true;	
			}
		}
	}
	
	public bool playAgainButtonHidden
	{
		set
		{
			if(m_PlayAgainButtonHidden != value)
			{
				m_PlayAgainButtonHidden = value;
				m_RefreshRequired = true;		
			}
		}
	}

	/// <summary>
	/// This maps to the widget's locked state rather than hiddenRecursive, and Refresh applies it
	/// even while the play-again button is hidden.
	/// </summary>
	public bool playAgainButtonLocked
	{
		set
		{
			if(m_PlayAgainButtonLocked != value)
			{
				m_PlayAgainButtonLocked = value;
				m_RefreshRequired = true;		
			}
		}
	}
	
	public bool nextButtonHidden
	{
		set
		{
			if(m_NextButtonHidden != value)
			{
				m_NextButtonHidden = value;
				m_RefreshRequired = true;		
			}
		}
	}
	
	public bool challengeButtonHidden
	{
		set
		{
			if(m_ChallengeButtonHidden != value)
			{
				m_ChallengeButtonHidden = value;
				m_RefreshRequired = true;		
			}
		}
	}
	
	public bool specialButtonHidden
	{
		get { return m_SpecialButtonHidden; }
		set 
		{
			if (m_SpecialButtonHidden != value) 
			{
				m_SpecialButtonHidden = value;
				m_RefreshRequired = true;
			}
		}
	}
	
	public bool facebookButtonHidden
	{
		set
		{
			if(m_FacebookButtonHidden != value)
			{
				m_FacebookButtonHidden = value;
				m_RefreshRequired = true;		
			}
		}
	}
	
	public bool twitterButtonHidden
	{
		set
		{
			if(m_TwitterButtonHidden != value)
			{
				m_TwitterButtonHidden = value;
				m_RefreshRequired = true;		
			}
		}
	}
	
	/// <summary>
	/// Refresh applies this last, to the whole root, so it covers the social buttons as well as the
	/// main row.
	/// </summary>
	public bool disabled
	{
		get
		{
			return m_Disabled;
		}
		set
		{
			if(m_Disabled != value)
			{
				m_Disabled = value;
				m_RefreshRequired = true;		
			}
		}
	}

	public NuiControlRenderer m_BlendRenderer;
	public NuiControlRenderer m_StencilTextRenderer;

	private NuiRoot m_Root;
	private NuiContainer m_Container;
	private NuiButton m_PlayButton;
	private NuiButton m_PlayAgainButton;
	private NuiButton m_OptionsButton;
	private NuiButton m_NextButton;
	private NuiButton m_ChallengeButton;
	private NuiButton m_SpecialButton;
	private NuiText m_SpecialButtonLabel;

	private NuiContainer m_SocialContainer;
	private NuiButton m_FacebookButton;
	private NuiButton m_TwitterButton;

		
	private void Start()
	{	
		m_Root = NuiRoot.Create("in stunt ui", this.transform);
		
		// The main row sits 310 units below the root. Play, options and next share the slot at x
		// 370, so showing more than one of them stacks them on the same spot; play again takes x
		// -370.
		m_Container = NuiContainer.Create("container", new Vector2(0.0f, -310.0f));
		m_Container.parent = m_Root;
		
		//play button
		m_PlayButton = NuiButton.Create("play", m_BlendRenderer, new Vector2(370.0f, 0.0f), "ButtonYellow_480x160_Normal.png", "ButtonYellow_480x160_Pressed.png", UIDEPTH.N);
		m_PlayButton.parent = m_Container;
		// Each handler plays the select sound before raising its event, so subscribers run after
		// the sound has started.
		m_PlayButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
			onPlay();
		};
		//play label
		NuiText label;
		string s = Dravevia.TextHandler.GetString("playMess");
		label = NuiText.Create("label", m_StencilTextRenderer, new Vector2(0.0f, 24.0f), s, 0.5f, Color.white, UIDEPTH.M);
		label.horizontalAnchor = Nui.HorizontalAnchor.Centre;
		label.spacing = -3;
		label.parent = m_PlayButton;
		
		
		//options button
		m_OptionsButton = NuiButton.Create("options", m_BlendRenderer, new Vector2(370.0f, 0.0f), "ButtonYellow_480x160_Normal.png", "ButtonYellow_480x160_Pressed.png", UIDEPTH.N);
		m_OptionsButton.parent = m_Container;
		m_OptionsButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
			onOptions();
		};
		//options label
		s = Dravevia.TextHandler.GetString("continueMess");
		label = NuiText.Create("label", m_StencilTextRenderer, new Vector2(0.0f, 24.0f), s, 0.5f, Color.white, UIDEPTH.M);
		label.horizontalAnchor = Nui.HorizontalAnchor.Centre;
		label.spacing = -3;
		label.parent = m_OptionsButton;
		
		//play again	
		m_PlayAgainButton = NuiButton.Create("play again", m_BlendRenderer, new Vector2(-370.0f, 0.0f), "ButtonYellow_480x160_Normal.png", "ButtonYellow_480x160_Pressed.png", "ButtonGray_480x160_Normal.png", UIDEPTH.N);
		m_PlayAgainButton.parent = m_Container;
		m_PlayAgainButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
			onPlayAgain();
		};
		//play again label
		s = Dravevia.TextHandler.GetString("playagainMess");
		label = NuiText.Create("label", m_StencilTextRenderer, new Vector2(0.0f, 24.0f), s, 0.5f, Color.white, UIDEPTH.M);
		label.horizontalAnchor = Nui.HorizontalAnchor.Centre;
		label.spacing = -3;
		label.parent = m_PlayAgainButton;
		
		//next button
		m_NextButton = NuiButton.Create("next", m_BlendRenderer, new Vector2(370.0f, 0.0f), "ButtonYellow_480x160_Normal.png", "ButtonYellow_480x160_Pressed.png", UIDEPTH.N);
		m_NextButton.parent = m_Container;
		m_NextButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
			onNext();
		};
		//next button label
		s = Dravevia.TextHandler.GetString("continueMess");
		label = NuiText.Create("label", m_StencilTextRenderer, new Vector2(0.0f, 24.0f), s, 0.5f, Color.white, UIDEPTH.M);
		label.horizontalAnchor = Nui.HorizontalAnchor.Centre;
		label.spacing = -3;
		label.parent = m_NextButton;
		
		//challenge button
		m_ChallengeButton = NuiButton.Create("challenge", m_BlendRenderer, new Vector2(0.0f, 0.0f), "GreenButton_Normal.png", "GreenButton_Pressed.png", UIDEPTH.N);
		m_ChallengeButton.parent = m_Container;
		m_ChallengeButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
			onChallengeFriends();
		};
		//challenge button label
		s = Dravevia.TextHandler.GetString("challengefriendsMess");
		label = NuiText.Create("label", m_StencilTextRenderer, new Vector2(0.0f, 22f), s, 0.5f, Color.white, UIDEPTH.M);
		label.horizontalAnchor = Nui.HorizontalAnchor.Centre;
		label.spacing = -3;
		label.parent = m_ChallengeButton;
		// Shrinks the label to fit 420 units. A measured width of 525 gives a factor of 0.8,
		// turning scale 0.5 into 0.4; narrower text keeps 0.5. Measuring once here is enough
		// because this label's text does not change after Start.
		float labelWidth = NuiText.TextWidth(label.text, m_StencilTextRenderer.fontSheet, label.scale.x, label.spacing);
		if(labelWidth > 420.0f)
		{
			float scale = 420.0f / labelWidth;
			label.scale *= scale;
		}
		
		// Sits 110 units above the challenge button. Its label starts empty and is refilled by
		// SetUpSpecialButtonText on every applied Refresh.
		m_SpecialButton = NuiButton.Create("specialbutton", m_BlendRenderer, new Vector2(0.0f, 110.0f), "GreenButton_Normal.png", "GreenButton_Pressed.png", UIDEPTH.N);
		m_SpecialButton.parent = m_Container;
		m_SpecialButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
			onSpecialButton();
		};
		
		m_SpecialButtonLabel = NuiText.Create("label", m_StencilTextRenderer, new Vector2(0.0f, 30.0f), string.Empty, 0.6f, Color.white, UIDEPTH.M);
		m_SpecialButtonLabel.horizontalAnchor = Nui.HorizontalAnchor.Centre;
		m_SpecialButtonLabel.spacing = -3;
		m_SpecialButtonLabel.parent = m_SpecialButton;
	
		// This container hangs directly under the root, so the social buttons are placed
		// independently of the main row; twitter sits 180 units below facebook.
		m_SocialContainer = NuiContainer.Create("social", new Vector2(-410.0f, 90.0f));
		m_SocialContainer.parent = m_Root;
		
		//facebook button
		m_FacebookButton = NuiButton.Create("facebook", m_BlendRenderer, new Vector2(0.0f, 0.0f), "FacebookDefault_Normal.png", "FacebookDefault_Pressed.png", UIDEPTH.N);
		m_FacebookButton.parent = m_SocialContainer;
		m_FacebookButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
			onFacebook();
		};
	
		//twitter button
		m_TwitterButton = NuiButton.Create("twitter", m_BlendRenderer, new Vector2(0.0f, -180.0f), "TwitterDefault_Normal.png", "TwitterDefault_Pressed.png", UIDEPTH.N);
		m_TwitterButton.parent = m_SocialContainer;
		m_TwitterButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
			onTwitter();
		};
		
		// Everything starts hidden, and nothing appears until Show is called.
		m_Root.hiddenRecursive = true;
	}
	
	private void Update()
	{
		// Refresh runs at most once per frame, however many setters fired. The flag is cleared
		// even when Refresh skipped its work because the root was hidden, which is why Show raises
		// it again.
		if(m_RefreshRequired)
		{
			Refresh();
			m_RefreshRequired = false;
		}
		
		// Pulses the special button's up colour as a triangle wave. Time.time*60 is masked to
		// 0..31 and folded above 15 to 31-x, giving 0..15; then /32 + 0.5 gives grey from 0.5 to
		// about 0.97. At 1.5 s: 90 & 31 = 26, folded to 5, grey 0.656. One cycle is 32 steps,
		// about 0.53 s.
		if (!m_SpecialButtonHidden)
		{
			Color colour = Color.white;
			colour.a = 1;
			float pos = Time.time * 60;
			int x = (int)pos;
			x&=0x1F;
			
			if(x > 0xF)
				x = 0x1F-x;
			
			pos = (float)x/32;
			pos += 0.5f;
			
			colour.r = pos;
			colour.g = pos;
			colour.b = pos;
			
			m_SpecialButton.upColour = colour;
		}
	}
	
	/// <summary>
	/// Raises the flag so that property changes made while hidden, which Refresh skipped, are
	/// applied on the next Update.
	/// </summary>
	public void Show()
	{
		m_Root.hiddenRecursive = false;
		m_RefreshRequired = true;
	}
	
	/// <summary>
	/// Does not touch the stored flags, so each button keeps its state for the next Show.
	/// </summary>
	public void Hide()
	{
		m_Root.hiddenRecursive = true;
	}
	
	/// <summary>
	/// Leaves the play-again lock and the disabled flag unchanged.
	/// </summary>
	public void AllButtonsHidden()
	{
		playButtonHidden = true;
		optionsButtonHidden = true;
		playAgainButtonHidden = true;
		nextButtonHidden = true;
		challengeButtonHidden = true;
		facebookButtonHidden = true;
		twitterButtonHidden = true;
		specialButtonHidden = true;
	}
	
	private void Refresh()
	{
		// While the root is hidden nothing is applied, and onRefresh is not invoked either.
		if(!m_Root.hidden)
		{
			// onRefresh runs before the fields are copied, so a subscriber that sets the hidden or
			// locked properties sees them applied in this same pass. The flag those setters raise
			// is then cleared by Update.
			onRefresh();
			
			SetUpSpecialButtonText();
						
			m_PlayButton.hiddenRecursive = m_PlayButtonHidden;
			m_OptionsButton.hiddenRecursive = m_OptionsButtonHidden;
			m_PlayAgainButton.hiddenRecursive = m_PlayAgainButtonHidden;
			m_PlayAgainButton.locked = m_PlayAgainButtonLocked;
			m_NextButton.hiddenRecursive = m_NextButtonHidden;
			m_ChallengeButton.hiddenRecursive = m_ChallengeButtonHidden;
			m_SpecialButton.hiddenRecursive = m_SpecialButtonHidden;
			m_FacebookButton.hiddenRecursive = m_FacebookButtonHidden;
			m_TwitterButton.hiddenRecursive = m_TwitterButtonHidden;
			
			m_Root.disabledRecursive = m_Disabled;
		}
		
	}

	private void SetUpSpecialButtonText()
	{
		string s = string.Empty;
		// Only the three listed types set text, and any other value leaves the label empty. The
		// garage text is upper-cased; the other two are used as returned.
		StuntRewards.SpecialButtonType buttonType = StuntRewards.WhatToDoWithSpecialButtonOnResultsScreen();
		
		if( buttonType == StuntRewards.SpecialButtonType.NEXTSTAGEBUTTON)
		{
			s = Dravevia.TextHandler.GetString("nextstageMess");
		}
		
		if( buttonType == StuntRewards.SpecialButtonType.NEWSTUNTBUTTON)
		{
			s = Dravevia.TextHandler.GetString("newstuntMess");
		}
		
		if( buttonType == StuntRewards.SpecialButtonType.GARAGEBUTTON)
		{
			s = Dravevia.TextHandler.GetString("garageMess");
			s = s.ToUpper();
		}
				
		m_SpecialButtonLabel.text = s;
		m_SpecialButtonLabel.scale = new Vector2(0.6f, 0.6f);
		
		float labelWidth = NuiText.TextWidth(m_SpecialButtonLabel.text, m_StencilTextRenderer.fontSheet, m_SpecialButtonLabel.scale.x, m_SpecialButtonLabel.spacing);
		// Same 420-unit fit as the challenge label, measured from the label's full 0.6 scale, so a
		// shorter text after a longer one is not left shrunk.
		if(labelWidth > 420.0f)
		{
			float scale = 420.0f / labelWidth;
			m_SpecialButtonLabel.scale *= scale;
		}
	}
}
