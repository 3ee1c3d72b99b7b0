/*
 * Builds the quick-play panel on the top menu page: a photo frame holding a stunt image, a play
 * button and a yellow label, all under a container attached to the page's root. Pressing play
 * raises onPlayButtonClicked, which NewTopMenuPage handles to decide what to launch. Enable
 * re-selects which stunt's image material is shown, and Update rewrites the label every frame.
 */
using UnityEngine;
using System.IO;
using Dravevia;

public class QuickPlay:CustomMonoBehaviour
{
    public delegate void OnPlayButtonClicked();
        
    public NuiControlRenderer   m_BlendRenderer;
    public NuiControlRenderer   m_StencilFontRenderer;
    public NuiControlRenderer   m_GothicFontRenderer;
    public NuiControlRenderer   m_StuntImageRenderer;

    public StuntImageLUT        m_StuntImageLUT;

    /// <summary>
    /// Raised after the click sound when the play button is tapped, and skipped when there are no
    /// subscribers.
    /// </summary>
    public event OnPlayButtonClicked onPlayButtonClicked;

    private NewTopMenuPage      m_MenuPage;
    private NuiContainer        m_Container;
    private NuiPicture          m_Photo;
    private NuiButton           m_Button;
    private NuiText             m_ButtonText;
    private NuiText             m_QuickPlayLabel;

    //------------------------------------------------------------------------------

    protected virtual void Start()
    {
        // Requires a NewTopMenuPage on the same GameObject, because the panel's container is
        // attached to that page's root.
        m_MenuPage = GetComponent<NewTopMenuPage>();

        m_Container = NuiContainer.Create("quick play container",new Vector2(-255,-10));
        m_Container.parent = m_MenuPage.root;

        Create();
    }

    //------------------------------------------------------------------------------

    public virtual void Enable()
    {
        Refresh();
    }
    
    //------------------------------------------------------------------------------

    public virtual void Disable()
    {
    }

    //------------------------------------------------------------------------------

    private void Create()
    {
        NuiControlRenderer renderer = m_BlendRenderer;

        m_Photo = NuiPicture.Create("stunt pic",renderer,new Vector2(0,0),"Photo_Normal.png",Dravevia.UIDEPTH.V);
        m_Photo.parent = m_Container;

        Vector2 imageDims = new Vector2(448,432);
        Vector2 currUVShift;
        Vector2 deltaUV;
                
        // The UV shift and step for the 448x432 image are computed once here and passed to the
        // image picture when it is created.
        UIHelper.CalcUVShift(imageDims.x,imageDims.y,out currUVShift,out deltaUV);

        NuiPicture image = NuiPicture.Create("image",m_StuntImageRenderer,new Vector2(0,15),null,Dravevia.UIDEPTH.W,
            currUVShift,deltaUV);

        image.parent = m_Photo;
        image.size = imageDims;

        m_Button = NuiButton.Create("play button",renderer,new Vector2(0,-203),
            "GreenPlayButton_Normal.png","GreenPlayButton_Pressed.png",Dravevia.UIDEPTH.U);

        m_Button.upTouchOffset   = new Nui.TouchOffset(20);
        m_Button.downTouchOffset = new Nui.TouchOffset(50);
        m_Button.parent          = m_Photo;
 
        m_Button.onTouchEnded += delegate(NuiButton a,CustomTouch b) 
        {
            UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);

            // The null check keeps a tap from throwing when nothing has subscribed yet.
            if (onPlayButtonClicked != null)
            {
                onPlayButtonClicked();
            }
                    
        };

        renderer = m_StencilFontRenderer;
        m_ButtonText = NuiText.Create("play text",renderer,new Vector2(0,28),Dravevia.TextHandler.GetString("playMess"),
            0.6f,Color.white,Dravevia.UIDEPTH.T);

        m_ButtonText.horizontalAnchor = Nui.HorizontalAnchor.Middle;
        m_ButtonText.spacing = -2;
        m_ButtonText.parent = m_Button;

        renderer = m_GothicFontRenderer;
        // The label starts empty; Refresh and Update fill it from player progress.
        m_QuickPlayLabel = NuiText.Create("text",renderer,new Vector2(0,-118),"",0.425f,Dravevia.UIColours.YELLOW,Dravevia.UIDEPTH.T);

        m_QuickPlayLabel.horizontalAnchor   = Nui.HorizontalAnchor.Middle;
        m_QuickPlayLabel.spacing            = -3;
        m_QuickPlayLabel.parent             = m_Photo;
    }

    //------------------------------------------------------------------------------

    private void Refresh()
    {
        m_QuickPlayLabel.text = PlayerProgress.GetLabelForQuickPlayButton();
        int firstGoal = Goals.GetFirstActiveGoalNumber();
        int stuntNum;

        // Repeats the selection in NewTopMenuPage.QuickPlayButtonPressed so the picture matches
        // what pressing play launches. Only the stunt number is kept, and the stage is discarded.
        bool stuntIsFresh = StuntDataManager.IsThereAFreshStunt();

        //if this is a new player and they should be given the random lemans challenge, they can never play
        //the previously unlocked stunt this session and can only play the le mans challenge
        if (firstGoal == 19)
        {
            stuntIsFresh = false;
        }

        if (firstGoal != -1 && !stuntIsFresh)
        {
            string scenarioName = Goals.GetGoalScenarioName(firstGoal);
            stuntNum = (int)StuntDataManager.FindStuntNumberFromScenarioName(scenarioName);
        }
        else
        {
            int stage;
            StuntDataManager.GetBestQuickPlayStuntAndStage(out stuntNum, out stage);
        }

        // The stunt image changes by swapping the renderer's material, so any picture drawn with
        // m_StuntImageRenderer shows the new stunt.
        m_StuntImageRenderer.material = m_StuntImageLUT.GetMaterial(stuntNum);
    }

    //------------------------------------------------------------------------------

    void Update()
    {
        // The label is refreshed every frame, not only on Enable, so it stays current while the
        // page is shown.
        m_QuickPlayLabel.text = PlayerProgress.GetLabelForQuickPlayButton();
    }
}
