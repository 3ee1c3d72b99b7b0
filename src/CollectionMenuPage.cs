/*
 * Shows chassis parts in three vehicle-class tabs, tinting unowned parts dark and showing a star
 * level on owned ones. Start gets two sibling components, builds the whole control tree once
 * through CreatePage, CreateGroups and CreateGroup, and listens for popup and widget-bar
 * broadcasts. The tab and part handlers update m_CurrentClass and m_CurrentSelection and then call
 * RefreshPage. RefreshPage shows only the current group, recolours its parts, moves the highlight
 * and name text, and shows or hides the social buttons. Enable saves the screen overlay state,
 * which Disable restores, and resets to the first class and first part.
 */
using UnityEngine;

public class CollectionMenuPage : NewMenuPage {

  /// <summary>
  /// m_BlendRenderer draws every picture and the social, tab and star graphics; the stencil font
  /// draws tab labels and the gothic font draws the part name.
  /// </summary>
  public NuiControlRenderer m_BlendRenderer;
  public NuiControlRenderer m_GothicFontRenderer;
  public NuiControlRenderer m_StencilFontRenderer;

  /// <summary>
  /// CreateGroups hands these renderers to CreateGroup in COMPACT, SPORTS, UTILITY order, so group
  /// i draws its part images with renderer i.
  /// </summary>
  public NuiControlRenderer m_ChassisCompactRenderer;
  public NuiControlRenderer m_ChassisSportsRenderer;
  public NuiControlRenderer m_ChassisUtilityRenderer;

  NuiContainer m_RootContainer;
  NuiContainer m_SocialContainer;
  NuiButton m_FacebookButton;
  NuiButton m_TwitterButton;
  NuiPicture m_TopLines;
  NuiPicture m_Hilight;
  NuiContainer m_ClassButtonsContainer;
  NuiButton[] m_ClassButtons;
  /// <summary>
  /// Indexed [class, 0] for the class name and [class, 1] for the owned/total count.
  /// </summary>
  NuiText[,] m_ClassButtonLabels;
  NuiText m_InfoText;

  /// <summary>
  /// CreateGroups casts each index straight to CarPartData.vehicleClasses, so labels and renderers
  /// match their groups only while these values follow that enum's numbering.
  /// </summary>
  static readonly int COMPACT = 0;
  static readonly int SPORTS = 1;
  static readonly int UTILITY = 2;
  static readonly int NUM_CLASSES = 3;

  /// <summary>
  /// Grid width used by CreateGroup: part j goes to column j % 6 and row j / 6, so part 7 lands in
  /// column 1 of row 1.
  /// </summary>
  static readonly int MAX_NUM_ELEMENTS_PER_ROW = 6;

  CollectionImageMap m_CollectionImageMap;
  ShareCollection m_ShareCollection;

  Group[] m_Groups;

  int m_CurrentClass = COMPACT;
  /// <summary>
  /// Index into the current group's elements; null hides the info text and highlight in
  /// RefreshPage. Each path shown sets it to 0, which requires the current group to have at least
  /// one part.
  /// </summary>
  int? m_CurrentSelection = 0;

  /// <summary>
  /// Captured by Enable and written back by Disable.
  /// </summary>
  ScreenOverlay.State m_ScreenOverlayState;

  /// <summary>
  /// Both components are fetched before CreatePage, which calls m_CollectionImageMap for each part
  /// image and wires m_ShareCollection into the social buttons.
  /// </summary>
  protected override void Start() {
    m_CollectionImageMap = GetComponent< CollectionImageMap >();
    m_ShareCollection = GetComponent< ShareCollection >();
    CreatePage();
    m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this,
      new string[] { "PopupBoxBroadcast", "WidgetBarBroadcast" });
    base.Start();
  }

  void CreatePage() {
    m_RootContainer = NuiContainer.Create("root container", Vector2.zero);
    m_RootContainer.parent = m_Root;

    // x is 20 units inside the renderer's half width; both buttons anchor right within this
    // container.
    m_SocialContainer = NuiContainer.Create("social", new Vector2(m_BlendRenderer.halfOrthoSize.x - 20.0f, -310.0f));
    m_SocialContainer.parent = m_RootContainer;
    
    float social_button_scale = 0.85f;
    m_TwitterButton = NuiButton.Create("twitter", m_BlendRenderer, new Vector2(-150.0f, 0.0f), "TwitterDefault_Normal.png", "TwitterDefault_Pressed.png", Dravevia.UIDEPTH.V);
    m_TwitterButton.parent = m_SocialContainer;
    m_TwitterButton.horizontalAnchor = Nui.HorizontalAnchor.Right;
    m_TwitterButton.scale = new Vector2(social_button_scale, social_button_scale);
    // After sharing, the button hides itself until the next RefreshPage works out its visibility
    // again.
    m_TwitterButton.onTouchEnded += delegate(NuiButton sender, CustomTouch touch) {
      m_ShareCollection.ShareOnTwitter();
      m_TwitterButton.hiddenRecursive = true;
    };
    m_FacebookButton = NuiButton.Create("facebook", m_BlendRenderer, new Vector2(0.0f, 0.0f), "FacebookDefault_Normal.png", "FacebookDefault_Pressed.png", Dravevia.UIDEPTH.V);
    m_FacebookButton.parent = m_SocialContainer;
    m_FacebookButton.horizontalAnchor = Nui.HorizontalAnchor.Right;
    m_FacebookButton.scale = new Vector2(social_button_scale, social_button_scale);
    m_FacebookButton.onTouchEnded += delegate(NuiButton sender, CustomTouch touch) {
      m_ShareCollection.ShareOnFacebook();
      m_FacebookButton.hiddenRecursive = true;
    };

    // Stretched 41 times horizontally into a title bar; the class buttons and info text are
    // parented to it.
    m_TopLines = NuiPicture.Create("lines", m_BlendRenderer, new Vector2(0.0f, 217.0f), "Collection_TitleBar_Normal.png", Dravevia.UIDEPTH.V);
    m_TopLines.parent = m_RootContainer;
    m_TopLines.scale = new Vector2(41.0f, 1.0f);

    m_ClassButtonsContainer = NuiContainer.Create("buttons", new Vector2(0.0f, 25.0f));
    m_ClassButtonsContainer.parent = m_TopLines;

    m_ClassButtons = new NuiButton[NUM_CLASSES];
    m_ClassButtonLabels = new NuiText[NUM_CLASSES, 2];

    // The three tab buttons sit at x = -330, 0 and 330.
    float button_x_spacing = 330.0f;
    float button_x = -button_x_spacing;
    string[] top_labels = new string[NUM_CLASSES];
    top_labels[COMPACT] = Dravevia.TextHandler.GetString("compactMess");
    top_labels[SPORTS] = Dravevia.TextHandler.GetString("sportsMess");
    top_labels[UTILITY] = Dravevia.TextHandler.GetString("utilityMess");

    for(int i = 0; i < NUM_CLASSES; i++) {
      NuiButton button = NuiButton.Create("button", m_BlendRenderer, new Vector2(button_x, 0.0f), "Collection_ClassButton_Normal.png", "Collection_ClassButton_Pressed.png", "Collection_ClassButton_Pressed.png", Dravevia.UIDEPTH.V);
      button.parent = m_ClassButtonsContainer;
      // Copied on each pass so each handler captures its own class index, not the shared loop
      // variable.
      int temp = i;
      button.onTouchEnded += delegate(NuiButton sender, CustomTouch touch) {
        UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
        m_CurrentClass = temp;
        // Switching class puts the selection back on the new class's first part.
        m_CurrentSelection = 0;
        RefreshPage();
      };

      NuiText top_text = NuiText.Create("top text", m_StencilFontRenderer, new Vector2(0.0f, 40.0f), top_labels[i], 0.5f, Color.white, Dravevia.UIDEPTH.T);
      top_text.spacing = 0.0f;
      top_text.parent = button;

      NuiText bottom_text = NuiText.Create("bottom text", m_StencilFontRenderer, new Vector2(0.0f, -2.0f), "", 0.37f, Dravevia.UIColours.COLLECTION_BROWN, Dravevia.UIDEPTH.T);
      bottom_text.spacing = 0.0f;
      bottom_text.parent = button;

      NuiPicture left_star = NuiPicture.Create("left star", m_BlendRenderer, new Vector2(-55.0f, -18.0f), "UpgradeStar_Normal.png", Dravevia.UIDEPTH.U);
      left_star.parent = button;
      
      NuiPicture right_star = NuiPicture.Create("right star", m_BlendRenderer, new Vector2(55.0f, -18.0f), "UpgradeStar_Normal.png", Dravevia.UIDEPTH.U);
      right_star.parent = button;

      m_ClassButtons[i] = button;
      m_ClassButtonLabels[i, 0] = top_text;
      m_ClassButtonLabels[i, 1] = bottom_text;

      button_x += button_x_spacing;
    }

    m_InfoText = NuiText.Create("info", m_GothicFontRenderer, new Vector2(0.0f, -34.0f), "", 0.5f, Color.white, Dravevia.UIDEPTH.T);
    m_InfoText.spacing = -2.0f;
    m_InfoText.parent = m_TopLines;

    m_Hilight = NuiPicture.Create("hilight", m_BlendRenderer, new Vector2(0.0f, 0.0f), "Collection_Selected_Normal.png", Dravevia.UIDEPTH.U);
    m_Hilight.parent = m_RootContainer;

    CreateGroups();

    //Calculate num elements / num owned
    for(int i = 0; i < NUM_CLASSES; i++) {
      Group group = m_Groups[ i ];

      // Each owned part adds its level plus one, and each part counts for five. For example, 4
      // parts with owned levels 0 and 2 give 1 + 3 = 4, shown as "4/20". This runs once at
      // creation.
      int num_owned = 0;
      foreach(Element element in group.elements) {
        if(element.owned) {
          num_owned += (element.level + 1);
        }
      }

      int num_elements = group.elements.Length * 5;

      m_ClassButtonLabels[ i, 1 ].text = string.Format("{0}/{1}", num_owned, num_elements);
    }
  }

  void CreateGroups() {
    // Order must follow the class index that is cast below.
    NuiControlRenderer[ ] renderers = new NuiControlRenderer[ ] {
      m_ChassisCompactRenderer,
      m_ChassisSportsRenderer,
      m_ChassisUtilityRenderer,
    };

    m_Groups = new Group[NUM_CLASSES];
    for(int i = 0; i < NUM_CLASSES; i++) {
      CarPartData.vehicleClasses vehicle_class = (CarPartData.vehicleClasses)i;
      Group group = CreateGroup(vehicle_class, renderers[ i ]);
      m_Groups[ i ] = group;
    }
  }

  /// <summary>
  /// Builds one class's grid with a button per chassis part listed by CarPartData, each carrying a
  /// five-frame star picture; RefreshPage applies the ownership tint later.
  /// </summary>
  Group CreateGroup(CarPartData.vehicleClasses vehicleClass, NuiControlRenderer renderer) {
    Group group = new Group();

    int width = 160;
    int height = 160;
    int margin = 10;

    Vector2 group_position = Vector2.zero;
    // Centres the six columns on the root: 0.5*10 + 6*0.5*160 + 2*10 - 0.5*160 = 425, so the
    // columns sit at -425, -255, -85, 85, 255 and 425.
    group_position.x = -( 0.5f * margin + MAX_NUM_ELEMENTS_PER_ROW * 0.5f * width + 2.0f * margin - 0.5f * width );
    group_position.y = 40.0f;
    group.container = NuiContainer.Create(vehicleClass.ToString(), group_position);
    group.container.parent = m_RootContainer;

    CarPartData.carpartType type = CarPartData.carpartType.T_Chassis;
    int num_parts = CarPartData.FindNumCarPartsOfType(type, vehicleClass);

    group.elements = new Element[num_parts];

    float x_step = width + margin;
    float y_step = height + margin;

    for(int j = 0; j < num_parts; j++) {
      Element element = new Element();

      //Data
      string carpart_name = CarPartData.FindNameStringforCarPart(type, vehicleClass, j, 0);
      string carpart_id = CarPartData.FindIDforCarPart(type, vehicleClass, j);
      bool owned = PlayerProgress.DoesPlayerOwnCarPart(carpart_id);
      // Unowned parts store level 0; RefreshPage hides their stars either way.
      int owned_level = (owned ? PlayerProgress.AtWhatLevelDoesPlayerOwnCarPart(carpart_id) : 0);
      string carpart_image = m_CollectionImageMap.GetImage(carpart_id);

      //Create the button
      int x_index = j % MAX_NUM_ELEMENTS_PER_ROW;
      int y_index = j / MAX_NUM_ELEMENTS_PER_ROW;
      float x_position = x_step * x_index;
      // Rows go downward, with row r at y = -170*r.
      float y_position = -y_step * y_index;
      NuiButton button = NuiButton.Create(carpart_id, renderer, new Vector2(x_position, y_position), carpart_image, Dravevia.UIDEPTH.V);
      button.parent = group.container;
      // Per-iteration copy, so each handler reports its own part index.
      int temp = j;
      button.onTouchEnded += delegate(NuiButton sender, CustomTouch touch) {
        UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
        OnSelection(temp);
      };

      //Create the stars
      string[] star_normals = new string[5] {
        "Collection_Stars1_Normal.png",
        "Collection_Stars2_Normal.png",
        "Collection_Stars3_Normal.png",
        "Collection_Stars4_Normal.png",
        "Collection_Stars5_Normal.png",
      };

      // RefreshPage picks a frame with textureIndex = level, so owned levels index these five
      // frames, 0 to 4.
      NuiMultiPicture stars = NuiMultiPicture.Create("stars", m_BlendRenderer, new Vector2(0.0f, -60.0f), star_normals, Dravevia.UIDEPTH.U);
      stars.parent = button;

      //Add to the group
      element.button = button;
      element.stars = stars;
      element.name = carpart_name;
      element.id = carpart_id;
      element.owned = owned;
      element.level = owned_level;

      group.elements[j] = element;
    }

    return group;
  }

  /// <summary>
  /// Stores the tapped part's index within the current class and redraws; the class stays the same.
  /// </summary>
  void OnSelection(int index) {
    m_CurrentSelection = index;
    RefreshPage();
  }

  void RefreshPage() {
    for(int i = 0; i < NUM_CLASSES; i++) {
      // Locks the current tab and turns its label white; the other tabs get the green label
      // colour.
      m_ClassButtons[i].lockedRecursive = i == m_CurrentClass;
      m_ClassButtonLabels[i, 0].colour = (i == m_CurrentClass ? Color.white : Dravevia.UIColours.COLLECTION_GREEN);

      Group group = m_Groups[ i ];
      // Only the current class's grid is visible; the others stay built but hidden.
      group.container.hiddenRecursive = !(i == m_CurrentClass);

      if(i == m_CurrentClass) {
        float f = 0.3f;
        // Unowned parts get a 0.3 grey tint on both button states and no stars.
        Color transparent_colour = new Color(f, f, f);

        foreach(Element element in group.elements) {
          if(element.owned) {
            element.button.downColour = element.button.upColour = Color.white;
            element.stars.textureIndex = element.level;
            element.stars.hidden = false;
          }
          else {
            element.button.downColour = element.button.upColour = transparent_colour;
            element.stars.hidden = true;
          }
        }
      }
    }

    //Info text stuff
    if(m_CurrentSelection.HasValue) {
      Group group = m_Groups[ m_CurrentClass ];
      Element element = group.elements[ m_CurrentSelection.Value ];

      m_InfoText.text = element.name;
      m_InfoText.hidden = false;

      // Highlight is parented to the root container while the button sits inside a group
      // container; position is in the root's space, so the highlight lands on the button.
      m_Hilight.position = element.button.position;
      m_Hilight.hidden = false;
    }
    else {
      m_InfoText.hidden = true;
      m_Hilight.hidden = true;
    }

	// Checked on every refresh, so the social buttons follow connectivity at the next tab or part
	// tap.
	NetworkReachability reachability = Application.internetReachability;
    
    // Hidden completely without internet
    m_FacebookButton.hiddenRecursive = reachability == NetworkReachability.NotReachable || Game.isChinese;
    // Twitter also needs TwitterWrapper to report that it can post; Game.isChinese hides both
    // buttons.
    m_TwitterButton.hiddenRecursive = reachability == NetworkReachability.NotReachable || !TwitterWrapper.instance.CanPost() || Game.isChinese;
  }

  public override void Enable() {
    // Saved before depth, camera depth, colour and visibility are changed, so Disable can put the
    // overlay back.
    m_ScreenOverlayState = Game.comp.screenOverlay.currentState;
    Game.comp.screenOverlay.depth = Dravevia.UIDEPTH.W;
    Game.comp.screenOverlay.cameraDepth = 45;
    Game.comp.screenOverlay.colour = ScreenOverlay.DefaultColour;
    Game.comp.screenOverlay.hidden = false;
    base.Enable();
    // Reset after base.Enable, so RefreshPage draws the first class with its first part selected.
    m_CurrentClass = COMPACT;
    m_CurrentSelection = 0;
    RefreshPage();
  }

  public override void Disable() {
    base.Disable();
    Game.comp.screenOverlay.currentState = m_ScreenOverlayState;
  }

  /// <summary>
  /// A popup disables input on the whole page tree until it closes, and Back returns to the
  /// previous page; the method returns false in every case.
  /// </summary>
  public override bool Listen(IBroadcast broadcast) {
    if(broadcast.name == "PopupBoxBroadcast") {
      PopupBoxBroadcast.Content content = (PopupBoxBroadcast.Content)broadcast.content;
      if(content.action == PopupBoxBroadcast.Action.Created) {
        //Disable input
        m_Root.disabledRecursive = true;
      }
      else if(content.action == PopupBoxBroadcast.Action.Closed) {
        //Enable input
        m_Root.disabledRecursive = false;
      }
    }
    else if(broadcast.name == "WidgetBarBroadcast") {
      WidgetBarBroadcast.Content content = (WidgetBarBroadcast.Content)broadcast.content;
      if(content == WidgetBarBroadcast.Content.Back) {
        PreviousPage();
      }
    }

    return false;
  }

  /// <summary>
  /// One part's controls and data; level sets the star frame and is only used when owned is true.
  /// </summary>
  class Element {
    public NuiButton button;
    public NuiMultiPicture stars;
    public string name;
    public string id;
    public bool owned;
    public int level;
  }

  /// <summary>
  /// One class's grid container and its parts, in CarPartData index order.
  /// </summary>
  class Group {
    public NuiContainer container;
    public Element[] elements;
  }
}
