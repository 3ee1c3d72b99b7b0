/*
 * Tests the Nui control tree and the menu pages built on it. The tree test covers positions,
 * hiding, disabling and locking, and checks that touches arrive only on a control that is shown,
 * enabled and unlocked. Further tests cover multi-texture controls and text sizes taken from a
 * small font sheet. The last test builds three TestPages under MainMenu with a popup and a widget
 * bar, then checks paging forward, the history followed by Back, and a popup that freezes the page
 * until it closes.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class UITests : World
{
    /// <summary>
    /// A page built as the game's pages are: a button under m_Root, a listener helper that it never
    /// attaches, popups disabling it and Back going to the previous page.
    /// </summary>
    class TestPage : NewMenuPage
    {
        /// <summary>
        /// The page the "other" button opens; the pages test sets it.
        /// </summary>
        public NewMenuPage m_OtherPage;

        protected override void Start()
        {
            // The buttons are placed under m_Root before base.Start runs, and NextPage and
            // GoToPage move through MainMenu's history.
            NuiButton next = NuiButton.Create("next", null, Vector2.zero, "Next.png", Dravevia.UIDEPTH.W);
            next.parent = m_Root;
            next.onTouchEnded += delegate(NuiButton a, CustomTouch b) { NextPage(); };
            NuiButton other = NuiButton.Create("other", null, Vector2.zero, "Other.png", Dravevia.UIDEPTH.W);
            other.parent = m_Root;
            other.onTouchEnded += delegate(NuiButton a, CustomTouch b) { GoToPage(m_OtherPage); };
            m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this, new string[] { "PopupBoxBroadcast", "WidgetBarBroadcast" });
            base.Start();
        }

        public override bool Listen(IBroadcast broadcast)
        {
            if (broadcast.name == "PopupBoxBroadcast")
            {
                PopupBoxBroadcast.Content content = (PopupBoxBroadcast.Content)broadcast.content;
                // A created popup disables the whole root, and any other popup action enables it
                // again; in the pages test, NEXT is free again one frame after the popup closes.
                m_Root.disabledRecursive = content.action == PopupBoxBroadcast.Action.Created;
            }
            else if ((WidgetBarBroadcast.Content)broadcast.content == WidgetBarBroadcast.Content.Back)
            {
                // Any broadcast that is not a popup one is read as widget-bar content, and only
                // Back moves to the previous page.
                PreviousPage();
            }
            return false;
        }
    }

    static readonly CustomTouch s_Touch = new CustomTouch(Vector2.zero);

    static void Tap(NuiControl root, string name)
    {
        // Fires the handlers without running a frame, so tests call Engine.Frame or Run when a
        // reaction needs one.
        Find(root, name).TouchEnded(s_Touch);
    }

    static NuiFontSheetAsset FontSheet()
    {
        NuiFontSheetAsset sheet = ScriptableObject.CreateInstance<NuiFontSheetAsset>();
        // A comment line, then tab-separated glyph widths: A is 10, B is 20, space is 5.
        sheet.m_Definitions = new TextAsset("// glyph\twidth\nA\t10\nB\t20\n \t5");
        return sheet;
    }

    [Fact]
    public void NuiTreeHidesDisablesAndLocksAndTakesTouchesOnlyWhereItShould()
    {
        GameObject owner = new GameObject("owner");
        NuiRoot root = NuiRoot.Create("root", owner.transform);
        NuiContainer box = NuiContainer.Create("box", new Vector2(10f, 20f));
        box.parent = root;
        NuiButton button = NuiButton.Create("button", null, new Vector2(5f, 5f), "Up.png", "Down.png", "Locked.png", 1f);
        button.parent = box;
        NuiText label = NuiText.Create("label", null, Vector2.zero, "GO", 1f, Color.white, 1f);
        label.parent = button;
        int touches = 0;
        button.onTouchEnded += delegate(NuiButton b, CustomTouch t) { touches++; };

        Assert.Contains(root, NuiRoot.roots);
        // Positions add up through the parents: box (10,20) plus button (5,5) gives (15,25).
        Assert.Equal(new Vector2(15f, 25f), button.position);
        Assert.Same(button, root.children[0].children[0]);
        button.TouchEnded(s_Touch);
        Assert.Equal(1, touches);

        // Unhiding the box alone leaves the button hidden, and a hidden box blocks the button too,
        // so neither touch counts.
        box.hiddenRecursive = true;
        Assert.True(label.hidden);
        box.hidden = false;
        button.TouchEnded(s_Touch);
        box.hiddenRecursive = false;
        box.hidden = true;
        button.TouchEnded(s_Touch);
        box.hidden = false;
        // Re-enabling the root and box leaves the button disabled, so the count stays at 1.
        root.disabledRecursive = true;
        Assert.True(label.disabled);
        root.disabled = false;
        box.disabled = false;
        button.TouchEnded(s_Touch);
        root.disabledRecursive = false;
        Assert.Equal(1, touches);

        // A recursive lock gives the locked texture and blocks touches; unlocking only the button
        // brings back Up.png and the second touch.
        box.lockedRecursive = true;
        Assert.Equal("Locked.png", button.texture);
        button.TouchEnded(s_Touch);
        button.locked = false;
        button.TouchEnded(s_Touch);
        Assert.Equal("Up.png", button.texture);
        Assert.Equal(2, touches);

        Object.Destroy(owner);
        // Destroying the owning object drops the root from NuiRoot.roots.
        Assert.DoesNotContain(root, NuiRoot.roots);
    }

    [Fact]
    public void MultiControlsShowTheTextureTheirIndexPicks()
    {
        NuiMultiPicture stars = NuiMultiPicture.Create("stars", null, Vector2.zero, new string[] { "One.png", "Two.png" }, 1f);
        // Index 1 picks the second texture.
        stars.textureIndex = 1;
        Assert.Equal("Two.png", stars.texture);
        NuiMultiButton button = NuiMultiButton.Create("button", null, Vector2.zero, new string[,] { { "A.png", "A2.png", "A3.png" }, { "B.png", "B2.png", "B3.png" } }, 1f);
        // index picks the row, and locking picks its third texture.
        button.index = 1;
        Assert.Equal("B.png", button.texture);
        button.locked = true;
        Assert.Equal("B3.png", button.texture);
    }

    [Fact]
    public void TextWidthAndWrappingComeFromTheFontSheet()
    {
        NuiControlRenderer renderer = Add<NuiControlRenderer>("font");
        renderer.m_FontSheet = FontSheet();

        // "AB" at scale 0.5 with spacing 2: (10 + 2 + 20) × 0.5 = 16; "?" has no width, so "A?" is
        // 5; an empty string is 0.
        Assert.Equal(16f, NuiText.TextWidth("AB", renderer.fontSheet, 0.5f, 2f));
        Assert.Equal(5f, NuiText.TextWidth("A?", renderer.fontSheet, 0.5f, 0f));
        Assert.Equal(0f, NuiText.TextWidth("", renderer.fontSheet, 1f, 2f));

        // At width 60, "AB AB" (10+20+5+10+20 = 65) won't fit; BBBB (80) stays whole; the newline
        // forces a break.
        NuiFlowingText flowing = NuiFlowingText.Create("flowing", renderer, Vector2.zero, 60f, "AB AB BBBB A\nA", 1f, Color.white, 1f);
        Assert.Equal(new string[] { "AB", "AB", "BBBB", "A", "A" }, flowing.lines);
        // Spacing -2 takes 8 off the four gaps in "AB AB", making 57, which fits.
        flowing.characterSpacing = -2f;
        Assert.Equal(new string[] { "AB AB", "BBBB", "A", "A" }, flowing.lines);

        NuiMultilineText multiline = NuiMultilineText.Create("multi", renderer, Vector2.zero, "ONE\nTWO", 1f, Color.white, 1f);
        Assert.Equal(new string[] { "ONE", "TWO" }, multiline.lines);
    }

    [Fact]
    public void PagesMoveThroughTheHistoryAndHearBackAndPopupsOnlyWhileShown()
    {
        TestPage top = null, stunts = null, more = null;
        PopupBox popup = null;
        Engine.BuildScene(() =>
        {
            Add<BroadcastManager>("Broadcasts");
            Add<UIAudio>("Audio");
            Add<WidgetBar>("WidgetBar");
            top = Add<TestPage>("Top");
            stunts = Add<TestPage>("Stunts");
            more = Add<TestPage>("More");
            top.m_NextPage = stunts;
            stunts.m_OtherPage = more;
            popup = Add<PopupBox>("Popup");
            Add<MainMenu>("MainMenu").m_FirstPage = top;
        });
        int backs = 0;
        popup.onBack += delegate() { backs++; popup.Close(); };
        // The first page shows on the second frame, not the first.
        Engine.Frame();
        NuiRoot bar = System.Array.Find(NuiRoot.roots, r => r.name == "WidgetBar");
        Assert.True(top.root.hidden);
        Engine.Frame();
        Assert.False(top.root.hidden);
        Assert.True(stunts.root.hidden && more.root.hidden);

        Tap(top.root, "next");
        Engine.Frame();
        Assert.True(top.root.hidden);
        Assert.False(stunts.root.hidden);
        Tap(stunts.root, "other");
        Engine.Frame();
        Assert.False(more.root.hidden);
        Assert.True(stunts.root.hidden);

        // A second Open fails while the popup is up.
        Assert.True(popup.Open());
        Assert.False(popup.Open());
        Assert.True(PopupBox.isActivePopupBox);
        bool waited = false;
        // Sets waited only after WaitUntilNoActivePopupBox returns.
        IEnumerator Wait()
        {
            yield return popup.StartCoroutine(PopupBox.WaitUntilNoActivePopupBox());
            waited = true;
        }
        popup.StartCoroutine(Wait());
        Engine.Frame();
        // While the popup is up, neither the page's button nor the bar's Back does anything, and
        // NEXT is disabled.
        Tap(more.root, "other");
        Tap(bar, "back");
        Engine.Run(0.1f);
        Assert.False(more.root.hidden);
        Assert.True(Find(more.root, "next").disabled);

        // The popup's back runs onBack once and clears the active popup, but the waiting coroutine
        // needs a frame to finish.
        Tap(System.Array.Find(NuiRoot.roots, r => r.name == "Popup"), "back");
        Assert.Equal(1, backs);
        Assert.False(PopupBox.isActivePopupBox);
        Assert.False(waited);
        Engine.Frame();
        Assert.False(Find(more.root, "next").disabled);

        // Back follows the history (more, then stunts, then top) and does nothing on the first
        // page.
        Tap(bar, "back");
        Engine.Run(0.1f);
        Assert.True(more.root.hidden);
        Assert.False(stunts.root.hidden);
        Assert.True(waited);
        Tap(bar, "back");
        Engine.Run(0.1f);
        Assert.False(top.root.hidden);
        Tap(bar, "back");
        Engine.Run(0.1f);
        Assert.False(top.root.hidden);
        Assert.True(stunts.root.hidden);
    }
}
