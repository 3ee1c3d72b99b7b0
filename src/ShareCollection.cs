/*
 * Builds an off-screen grid of every chassis icon across the vehicle classes, then captures it to
 * a PNG for sharing. Start is a coroutine that builds the UI tree (root container, background,
 * chassis container, then one picture per chassis with a stars widget under it). It then picks an
 * icon size from the total count, lays the grid out and waits a few frames. Only then does it
 * enable the PNG camera, save the image, wait for the camera to finish, and hide the tree again.
 * ShareOnFacebook and ShareOnTwitter hand over whatever the camera's imageBytes holds at the time
 * of the call.
 */
#define LOG

using System.Collections.Generic;
using Dravevia;
using UnityEngine;

/// @ingroup UserInterface
/// @brief Final dialog. Saves a .png for sharing on social sites.
public class ShareCollection : MonoBehaviour
{
    public PNGCamera m_PNGCamera;
    public NuiControlRenderer m_BackgroundRenderer;
    public NuiControlRenderer m_BlendRenderer;
    public NuiControlRenderer m_ChassisRenderer;
    public NuiControlRenderer m_StarsRenderer;
    public NuiControlRenderer m_StencilFontRenderer;

    NuiRoot m_Root;
    NuiContainer m_RootContainer;
    NuiContainer m_ChassisContainer;
    /// <summary>
    /// Per-chassis record filled in the first pass, so the layout can be chosen once the total
    /// count is known.
    /// </summary>
    private class Element
    {
        public NuiPicture picture;
        public NuiMultiPicture stars;

        public string id;
        public bool owned;
        public int level;
    };
    List<Element> elements;
    static readonly int NUM_CLASSES = 3; // compact, sports, utility

    CollectionImageMap m_CollectionImageMap;

    void Awake()
    {
        // The camera stays off while the UI is built; Start turns it on only after the grid has
        // had frames to render.
        m_PNGCamera.gameObject.active = false;
    }

    System.Collections.IEnumerator Start()
    {
        m_CollectionImageMap = GetComponent<CollectionImageMap>();

        m_Root = NuiRoot.Create("share", transform);
        m_RootContainer = NuiContainer.Create("root container", Vector2.zero);
        m_RootContainer.parent = m_Root;

        // BACKGROUND

        NuiPicture background = NuiPicture.Create("background", m_BackgroundRenderer, Vector2.zero,
            "CollectionShareBackground_Normal.png", UIDEPTH.W);
        background.parent = m_RootContainer;

        // Google/Amazon icon

        if (!AndroidUtils.isAmazonBuild)
        {
            NuiPicture googlePlay = NuiPicture.Create("google play", m_BlendRenderer, new Vector2(370f, 180f),
                "CollectionShareGooglePlayLogo_Normal.png", UIDEPTH.V);
            googlePlay.parent = background;
        }
        else
        {
            NuiPicture amazon = NuiPicture.Create("amazon", m_BlendRenderer, new Vector2(360f, 185f),
                "CollectionShareAmazonLogo_Normal.png", UIDEPTH.V);
            amazon.parent = background;
        }

        // TITLE

        NuiText title = NuiText.Create("title", m_StencilFontRenderer, new Vector2(0, 220),
            TextHandler.GetString("collectionMess"), 0.7f, UIColours.SHARE_COLLECTION_YELLOW, UIDEPTH.T);
        title.spacing = 0f;
        title.parent = background;

        // ELEMENTS

        m_ChassisContainer = NuiContainer.Create("chassis container", Vector2.zero);
        m_ChassisContainer.parent = background;

        elements = new List<Element>();

        // Run through each vehicle class for the one specific bit.
        // Class indices run 0 to NUM_CLASSES - 1 and are cast straight to the enum, so the enum's
        // first three values must be the vehicle classes in that order.
        for (int vehicleClassIndex = 0; vehicleClassIndex < NUM_CLASSES; vehicleClassIndex++)
        {
            CarPartData.vehicleClasses vehicleClass = (CarPartData.vehicleClasses) vehicleClassIndex;

            // only interested in chassis?!
            CarPartData.carpartType partType = CarPartData.carpartType.T_Chassis;

            int numParts = CarPartData.FindNumCarPartsOfType(partType, vehicleClass);
            for (int carPartIndex = 0; carPartIndex < numParts; carPartIndex++)
            {
                Element e = new Element();

                string id = CarPartData.FindIDforCarPart(partType, vehicleClass, carPartIndex);
                bool owned = PlayerProgress.DoesPlayerOwnCarPart(id);
                // Unowned parts keep level 0; the level is read only for owned parts, as the stars
                // texture index.
                int level = owned ? PlayerProgress.AtWhatLevelDoesPlayerOwnCarPart(id) : 0;

                string png = m_CollectionImageMap.GetImage(id);
                NuiPicture picture = NuiPicture.Create(id, m_ChassisRenderer, Vector2.zero, png, UIDEPTH.V);
                picture.parent = m_ChassisContainer;

                // The owned level is used directly as the index into these five images during
                // layout.
                string[] pngs = new[]
                                    {
                                        "Collection_Stars1_Normal.png",
                                        "Collection_Stars2_Normal.png",
                                        "Collection_Stars3_Normal.png",
                                        "Collection_Stars4_Normal.png",
                                        "Collection_Stars5_Normal.png",
                                    };
                NuiMultiPicture stars = NuiMultiPicture.Create("stars", m_StarsRenderer, Vector2.zero, pngs, UIDEPTH.U);
                stars.parent = picture;
                // The vertical offset of the stars is set later in the layout pass, and only for
                // owned parts.
                stars.verticalAnchor = Nui.VerticalAnchor.TOP;

                e.picture = picture;
                e.stars = stars;
                e.id = id;
                e.owned = owned;
                e.level = level;

                elements.Add(e);
            }
        }

        int numElements = elements.Count;

        // More than 30 icons selects the smallest layout, which only logs this error.
        if (numElements > 30)
        {
            Dev.LogError("Note for Jonas: Test Collection Sharing!");
        }

        // Icon related settings for the different icon sets:

        // defaults
        float maxSize = 120f;

        float size;
        Vector2 scale;
        int numCols;
        float xGap, yGap;

        // Layout tiers by count: up to 24 icons gives 8 columns of 120, 25 to 30 gives 10 columns
        // of 96, and anything more gives 12 columns of 80.
        if (numElements <= 24)
        {
            // icon (size = 120)
            size = maxSize;
            scale = Vector2.one; // scale
            numCols = 8;
            xGap = 6f;
            yGap = 6f;
        }
        else if (numElements <= 30)
        {
            // icon (size = 96)
            size = 96f;
            // Scale relative to the 120 base, e.g. 96 / 120 = 0.8.
            float s = size / maxSize;
            scale = new Vector2(s, s);
            numCols = 10;
            xGap = 6f;
            yGap = 20f;
        }
        else
        {
            // icon (size = 80)
            size = 80f;
            // For example, 80 / 120 ≈ 0.667.
            float s = size / maxSize;
            scale = new Vector2(s, s);
            numCols = 12;
            xGap = 6f;
            yGap = 12f;
        }

        float width = 1024f;
        // Border that centres the row in 1024. For 8 columns: (1024 - 960 - 42) / 2 = 11. For 12
        // columns: (1024 - 960 - 66) / 2 = -1, so that row is slightly wider than 1024.
        float xBorder = (width - (numCols * size) - ((numCols - 1) * xGap)) / 2f;

        // Puts the centre of column 0 at the left edge plus border plus half an icon, e.g. -512 +
        // 11 + 60 = -441 for 8 columns.
        m_ChassisContainer.localPositionX = -width / 2f + xBorder + size / 2f;
        m_ChassisContainer.localPositionY = 64f;

        float xStep = size + xGap;
        float yStep = size + yGap;

        float grey = 0.5f;
        Color darkPictureColour = new Color(grey, grey, grey);

        int count = 0;
        foreach (Element e in elements)
        {
            e.picture.scale = scale;

            if (e.owned == true)
            {
                e.picture.colour = Color.white;
                // With owned set, the level picks which star image shows.
                e.stars.textureIndex = e.level;
                e.stars.hidden = false;
                e.stars.scale = scale;
                e.stars.localPositionY = -size / 2f + 4f;
            }
            else
            {
                e.picture.colour = darkPictureColour;
                e.stars.hidden = true;
            }

            // grid
            int col = (count % numCols);
            int row = count / numCols;

            // NuiControl - top-left origin!
            float x = (xStep * col);
            // Rows go down, so y is negative.
            float y = -(yStep * row);

            e.picture.localPositionX = x;
            e.picture.localPositionY = y;

            // increment icon count
            count++;
        }

        // Render over frames with other text beneath (discarding the gfx!)
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        // Enabled only after the waits above, so the capture sees the finished layout.
        m_PNGCamera.gameObject.active = true;

        // Wait for a frame of render?
        yield return null;

        // Save image
        string imagePath = Application.temporaryCachePath + "/";
        string imageName = "ShareCollection.png";
        // Writes ShareCollection.png into the temporary cache folder.
        m_PNGCamera.SavePNG(imagePath, imageName);

        // Waits on the camera's own coroutine before the tree is hidden.
        yield return StartCoroutine(m_PNGCamera.WaitUntilFinished());

        // NOTE: I needed to wait for the PNGCamera!

        yield return null;

        // Hides the whole tree and turns the camera back off, so the grid is shown only for the
        // capture.
        m_RootContainer.hiddenRecursive = true;
        m_PNGCamera.gameObject.active = false;
    }

    public void ShareOnFacebook()
    {
        // Text comes from the string table and the image from the camera's last capture.
        FacebookWrapper.instance.textToPost = TextHandler.GetString("facebookcarcollectionMess");
        FacebookWrapper.instance.imageToPost = m_PNGCamera.imageBytes;
        FacebookWrapper.instance.Post();
    }

    public void ShareOnTwitter()
    {
        TwitterWrapper.instance.textToPost = TextHandler.GetString("twittercarcollectionMess");
        TwitterWrapper.instance.imageToPost = m_PNGCamera.imageBytes;
        TwitterWrapper.instance.Post();
    }
}
