/*
 * Lets the player choose a steering control type from three text buttons and, for the
 * accelerometer, adjust sensitivity in steps of 0.1. The choices live in m_ControlType and
 * m_SensitivityValue. They are loaded from Settings.comp on each Enable and written back, with a
 * save flag, only when the widget bar sends Back. Every touch changes only these local copies,
 * then calls UpdatePage. UpdatePage colours the chosen button red and shows the sensitivity
 * controls only for the accelerometer.
 */
using UnityEngine;

public class NewSettingsMenuPage : NewMenuPage {

    public NuiControlRenderer m_GothicFontRenderer = null;
    public NuiControlRenderer m_Renderer = null;

    // Root container.
    NuiContainer m_RootContainer = null;

    // Components.
    NuiMultilineText m_Title = null;
    NuiTextButton m_Touch = null;
    NuiTextButton m_TouchAndDrag = null;
    NuiTextButton m_Accelerometer = null;
    NuiContainer m_SensitivityContainer = null;
    NuiTextButton m_Minus = null;
    NuiTextButton m_Plus = null;
    NuiText m_Sensitivity = null;

    // Slider.
    NuiSlider m_SensitivitySlider = null;

    // Settings.
    Settings.ControlType m_ControlType;
    /// <summary>
    /// A working copy kept within 0 to 1 by Clamp01 in the LESS and MORE handlers.
    /// </summary>
    float m_SensitivityValue = 0.0f;

    protected override void Start() {

        m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this,
            new string[] { "PopupBoxBroadcast", "WidgetBarBroadcast", "StoreBroadcast" });
        // base.Start's Disable detaches this again; Enable attaches it while the page is shown.
        // "StoreBroadcast" is registered but Listen does not handle it.
        m_BroadcastListenerHelper.Attach();

        // Created before CreatePage, which parents the title and buttons to it.
        m_RootContainer = NuiContainer.Create("root container", Vector2.zero);
        m_RootContainer.parent = m_Root;

        // Create the page.
        CreatePage();

        base.Start();
    }

    void CreatePage() {
        // Create.
        Color[] colours = { Color.white, Color.white, Color.black, };
        // The title sits at y 280, with the three choices below it at 150, 30 and -90, 120 units
        // apart.
        m_Title = NuiMultilineText.Create(null, m_GothicFontRenderer, new Vector2(0.0f, 280.0f), "STEERING CONTROL\n(TOUCH TEXT BELOW TO SET)", 0.6f, Color.cyan, Dravevia.UIDEPTH.T);
        m_Title.parent = m_RootContainer;
        m_Touch = NuiTextButton.Create(null, m_GothicFontRenderer, new Vector2(0.0f, 150.0f), "TOUCH", 1.3f, colours, Dravevia.UIDEPTH.T);
        m_Touch.parent = m_RootContainer;
        m_Touch.onTouchEnded += delegate (NuiTextButton a, CustomTouch t) {
            // Changes only the local choice; Settings.comp is untouched until Back.
            m_ControlType = Settings.ControlType.TouchButtons;
            UpdatePage();
        };
        m_Touch.upTouchOffset = new Nui.TouchOffset(15.0f);
        m_Touch.downTouchOffset = m_Touch.upTouchOffset;
        m_TouchAndDrag = NuiTextButton.Create(null, m_GothicFontRenderer, new Vector2(0.0f, 30.0f), "TOUCH & DRAG", 1.3f, colours, Dravevia.UIDEPTH.T);
        m_TouchAndDrag.parent = m_RootContainer;
        m_TouchAndDrag.onTouchEnded += delegate (NuiTextButton a, CustomTouch t) {
            m_ControlType = Settings.ControlType.TouchAndDrag;
            UpdatePage();
        };
        m_TouchAndDrag.upTouchOffset = new Nui.TouchOffset(15.0f);
        m_TouchAndDrag.downTouchOffset = m_TouchAndDrag.upTouchOffset;
        m_Accelerometer = NuiTextButton.Create(null, m_GothicFontRenderer, new Vector2(0.0f, -90.0f), "ACCELEROMETER", 1.3f, colours, Dravevia.UIDEPTH.T);
        m_Accelerometer.parent = m_RootContainer;
        m_Accelerometer.onTouchEnded += delegate (NuiTextButton a, CustomTouch t) {
            m_ControlType = Settings.ControlType.Accelerometer;
            UpdatePage();
        };
        m_Accelerometer.upTouchOffset = new Nui.TouchOffset(15.0f);
        m_Accelerometer.downTouchOffset = m_Accelerometer.upTouchOffset;

        // Sensitivity.
        m_SensitivityContainer = NuiContainer.Create(null, new Vector2(0.0f, -150.0f));
        // Parented to the accelerometer button 150 units below it, so UpdatePage can hide it as a
        // unit.
        m_SensitivityContainer.parent = m_Accelerometer;
        m_Minus = NuiTextButton.Create(null, m_GothicFontRenderer, new Vector2(-200.0f, 0.0f), "LESS", 1.0f, colours, Dravevia.UIDEPTH.T);
        m_Minus.parent = m_SensitivityContainer;
        m_Minus.onTouchEnded += delegate (NuiTextButton a, CustomTouch t) {
            // Clamp01 stops the value at the ends, so 0.05 - 0.1 becomes 0. Repeated 0.1 steps can
            // drift slightly, and UpdatePage rounds the value to two places for display.
            m_SensitivityValue = Mathf.Clamp01(m_SensitivityValue - 0.1f);
            UpdatePage();
        };
        // This offset of 40 is larger than the 15 used on the three control buttons.
        m_Minus.upTouchOffset = new Nui.TouchOffset(40.0f);
        m_Minus.downTouchOffset = m_Minus.upTouchOffset;
        m_Plus = NuiTextButton.Create(null, m_GothicFontRenderer, new Vector2(200.0f, 0.0f), "MORE", 1.0f, colours, Dravevia.UIDEPTH.T);
        m_Plus.parent = m_SensitivityContainer;
        m_Plus.onTouchEnded += delegate (NuiTextButton a, CustomTouch t) {
            m_SensitivityValue = Mathf.Clamp01(m_SensitivityValue + 0.1f);
            UpdatePage();
        };
        m_Plus.upTouchOffset = new Nui.TouchOffset(40.0f);
        m_Plus.downTouchOffset = m_Plus.upTouchOffset;
        // Starts empty; UpdatePage fills it when the accelerometer is chosen.
        m_Sensitivity = NuiText.Create(null, m_GothicFontRenderer, new Vector2(0.0f, 0.0f), string.Empty, 1.0f, Color.white, Dravevia.UIDEPTH.T);
        m_Sensitivity.parent = m_SensitivityContainer;
    }

    void UpdatePage() {
        Color selected = Color.red;
        Color unselected = Color.white;
        // Red marks the chosen control type and white marks the others.
        m_Touch.upColour = m_ControlType == Settings.ControlType.TouchButtons ? selected : unselected;
        m_TouchAndDrag.upColour = m_ControlType == Settings.ControlType.TouchAndDrag ? selected : unselected;
        m_Accelerometer.upColour = m_ControlType == Settings.ControlType.Accelerometer ? selected : unselected;
        // Down colours copy the up colours, so the selection shows in both states.
        m_Touch.downColour = m_Touch.upColour;
        m_TouchAndDrag.downColour = m_TouchAndDrag.upColour;
        m_Accelerometer.downColour = m_Accelerometer.upColour;
        // Sensitivity controls appear only for the accelerometer.
        m_SensitivityContainer.hiddenRecursive = m_ControlType != Settings.ControlType.Accelerometer;
        // The text is refreshed only while visible; for example, a value of 0.5 shows as "0.50".
        if (!m_SensitivityContainer.hidden)
            m_Sensitivity.text = m_SensitivityValue.ToString("F2");
    }

    public override void Enable() {
        // Load settings.
        m_ControlType = Settings.comp.controlType;
        m_SensitivityValue = Settings.comp.accelerometerSensitivity;

        base.Enable();

        // Update.
        UpdatePage();
    }

    public override void Disable() {
        // Does not save; only the Back broadcast stores the choices.
        base.Disable();
    }

    public override bool Listen(IBroadcast broadcast) {
        if (broadcast.name == "PopupBoxBroadcast") {
            PopupBoxBroadcast.Content theContent = (PopupBoxBroadcast.Content)broadcast.content;
            if (theContent.action == PopupBoxBroadcast.Action.Opened) {
                m_Root.disabledRecursive = true;
            } else if (theContent.action == PopupBoxBroadcast.Action.Closed) {
                m_Root.disabledRecursive = false;
            }
        } else if (broadcast.name == "WidgetBarBroadcast") {
            WidgetBarBroadcast.Content theContent = (WidgetBarBroadcast.Content)broadcast.content;
            if (theContent == WidgetBarBroadcast.Content.Back) {
                // Save settings.
                Settings.comp.controlType = m_ControlType;
                Settings.comp.accelerometerSensitivity = m_SensitivityValue;
                // Flags progress for saving before leaving the page.
                PlayerProgress.SetNeedToSave(1);
                PreviousPage();
            }
        }
        // Returns false for every broadcast, handled or not.
        return false;
    }
}
