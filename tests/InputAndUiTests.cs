/*
 * Covers input and small UI components. The swipe tests use the InputBase instance's
 * subscriptions, and further tests cover touch positions and the more-games covers with their
 * scroll snap. Others cover links that open addresses, Arabic text fixing, localisation, a spinner
 * and the video plane. Swipe presses and releases the mouse over two frames, and Make builds an
 * object at a given local x with the listed components. Results are read from object state or from
 * Log, where each opened address appears as an "OpenURL: " line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static InputBase;

public class InputAndUiTests : EngineTest
{
    /// <summary>
    /// Press and release fall in separate frames, so the start and end points are seen on different
    /// frames.
    /// </summary>
    static void Swipe(float x0, float y0, float x1, float y1)
    {
        Input.mousePosition = new Vector3(x0, y0, 0); Input.SetMouseButton(0, true); Host.Frame();
        Input.mousePosition = new Vector3(x1, y1, 0); Input.SetMouseButton(0, false); Host.Frame();
    }

    static GameObject Make(string name, Transform parent, float x, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, 0, 0);
        return go;
    }

    [Fact]
    public void SwipeUpDownFiresOnceThenDisarms()
    {
        int up = 0, down = 0;
        // Two upward swipes count one up because the subscription stops after firing; a downward
        // swipe then still counts one down.
        instance.SubscribeSwipeUpDown(0.1f, () => up++, () => down++);
        Swipe(100, 100, 150, 400);
        Swipe(100, 100, 150, 400);
        Assert.Equal((1, 0), (up, down));
        Swipe(100, 400, 100, 100);
        Assert.Equal((1, 1), (up, down));
    }

    [Fact]
    public void SwipeNeedsTheDistanceInScreenWidthsAndTheLargerAxisDecides()
    {
        var n = new int[4];
        // Counters are indexed by each type's enum value, and DOWN is counted in slot 1; UP, LEFT
        // and RIGHT need 0.5, DOWN only 0.2.
        foreach (SwipeType t in new[] { SwipeType.UP, SwipeType.LEFT, SwipeType.RIGHT }) instance.SubscribeSwipe(0.5f, t, () => n[(int)t]++);
        instance.SubscribeSwipe(0.2f, SwipeType.DOWN, () => n[1]++);
        Swipe(0, 400, 0, 200);
        Swipe(0, 0, 200, 0);
        Assert.Equal(new[] { 0, 0, 0, 0 }, n);
        Swipe(600, 0, 300, 300);
        // Only the last two swipes count, and each lands in a different slot.
        Swipe(0, 0, 300, 200);
        Assert.Equal(new[] { 0, 0, 1, 1 }, n);
    }

    [Fact]
    public void TouchPositionNormalizesAndTouchesOverrideTheMouse()
    {
        Input.mousePosition = new Vector3(640, 400, 0);
        // Modes 0 to 3 turn (640, 400) on a 1280 by 800 screen into raw pixels, x over width and y
        // over height, both over the width (400/1280 = 0.3125), and both over the height (640/800
        // = 0.8).
        Assert.Equal(new[] { new Vector2(640, 400), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.3125f), new Vector2(0.8f, 0.5f) },
            Enumerable.Range(0, 4).Select(i => GetTouchPosition((Normalize)i)));
        // With no touches index 0 falls back to the mouse and index 1 gives zero; once touches are
        // set, each index reads its own touch.
        Assert.Equal(new Vector2(640, 400), GetTouchPosition(0, Normalize.NO));
        Assert.Equal(Vector2.zero, GetTouchPosition(1, Normalize.NO));
        Input.SetTouches(new Vector2(320, 200), new Vector2(10, 20));
        Assert.Equal(new Vector2(320, 200), GetTouchPosition(Normalize.NO));
        Assert.Equal(new Vector2(10, 20), GetTouchPosition(1, Normalize.NO));
    }

    [Fact]
    public void MoreGamesHidesCoversWithoutLinkAndOpensLinks()
    {
        var strip = new GameObject("Covers", typeof(RectTransform)).GetComponent<RectTransform>();
        strip.sizeDelta = new Vector2(3330, 500);
        var more = new GameObject("MoreGames").AddComponent<MoreGames>();
        // Covers with a link, an empty link and null: only the first stays active, and the strip
        // narrows from 3330 to 2570, 380 per hidden cover.
        more.covers = Array.ConvertAll(new[] { "market://game0", "", null }, link =>
            new MoreGames.coversData { imageName = "g" + link, androidLink = link, icon = Make("g" + link, strip, 0) });
        Host.Frame();
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(more.covers, c => c.icon.activeSelf));
        Assert.Equal(2570, strip.sizeDelta.x);
        // Clicking a cover plays the button sound and opens its link; GoToCover later hides the
        // panel and plays the back sound.
        more.ClickOnIcon(more.covers[0].icon);
        AudioSource audio = SoundManagerActivity.instance.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying && audio.clip == SoundManagerActivity.button && audio.clip);
        more.OpenBriviRixWebsite();
        more.OpenSendEmail();
        Assert.Contains("OpenURL: market://game0\nOpenURL: http://brivirix.example\nOpenURL: mailto:info@brivirix.example?subject=Info&body=EmailBody", Log);
        more.GoToCover();
        Assert.False(more.gameObject.activeSelf);
        Assert.Equal(SoundManagerActivity.back, audio.clip);
    }

    [Fact]
    public void CoversWrapAndADragSnapsToTheNearestCover()
    {
        // After a frame the covers at 2900 and -3300 jump by 11100, to -8200 and 7800, while the
        // one at 2700 stays. The moving cover wraps the same way: 5000 becomes -6100 and -5400
        // becomes 5700.
        var content = Make("Content", null, 200, typeof(RectTransform), typeof(ControllerCovers));
        var covers = new List<RectTransform>();
        foreach (float x in new[] { 2900f, -3300f, 2700f }) covers.Add((RectTransform)Make("cover", content.transform, x, typeof(RectTransform)).transform);
        content.GetComponent<ControllerCovers>().covers = covers;
        var moving = Make("CoverMoreGames", content.transform, 5000, typeof(CoverMoreGames)).transform;
        Host.Frame();
        Assert.Equal(new[] { -8200f, 7800f, 2700f }, covers.ConvertAll(c => c.localPosition.x));
        Assert.Equal(-6100, moving.localPosition.x);
        moving.localPosition = new Vector3(-5400, 0, 0);
        Host.Frame();
        Assert.Equal(5700, moving.localPosition.x);

        var view = new GameObject("ScrollView", typeof(ScrollRectSnapMoreGames), typeof(ScrollRectSnapValuesMoreGames));
        var scroll = view.GetComponent<ScrollRectSnapMoreGames>();
        scroll.content = (RectTransform)content.transform;
        // A drag of -900 and then one of +500 both end snapped at -1110.
        foreach (float dx in new[] { -900f, 500f })
        {
            scroll.OnDrag(new PointerEventData { delta = new Vector2(dx, 0) });
            scroll.OnEndDrag(new PointerEventData());
            Assert.Equal(-1110, content.transform.localPosition.x);
        }
    }

    [Fact]
    public void ReviewsAndLinksOpenTheirAddresses()
    {
        // The reviews mail has an empty body, unlike the MoreGames mail.
        var reviews = new GameObject("Reviews").AddComponent<ReviewsControl>();
        reviews.OpenSendEmail();
        reviews.OpenStoreReview();
        var link = new GameObject("Link").AddComponent<LinkURL>();
        link.URL = "http://example.invalid/page";
        // LinkURL is expected to have a collider as soon as it is added, so the click can reach
        // it.
        Assert.NotNull(link.GetComponent<Collider>());
        Assert.True(Host.Click(link.gameObject));
        Assert.Contains("OpenURL: mailto:info@brivirix.example?subject=Info&body=\nOpenURL: market://details?id=com.Fenvidex.Anatomy.AR\nOpenURL: http://example.invalid/page", Log);
    }

    [Fact]
    public void ArabicTextIsFixedOnStartAndLocalizedTextOnEnable()
    {
        const string text = "\u0633\u064E\u0644\u0627\u0645 12";
        var mesh = new GameObject("3d", typeof(TextMesh)).AddComponent<Fix3dTextCS>();
        // With tashkeel off, the 3D text's fixed result lacks the mark that the GUI text keeps.
        // The sample keeps the digits as 12 where the other two convert them.
        mesh.text = text; mesh.tashkeel = false;
        var gui = new GameObject("gui", typeof(GUIText)).AddComponent<FixGUITextCS>();
        var sample = new GameObject("sample", typeof(GUIText)).AddComponent<SetArabicTextExample>();
        gui.text = sample.text = text;
        Host.Frame();
        Assert.Equal("\u0661\u0662 \u0645\u0627\u0644\u0633", mesh.GetComponent<TextMesh>().text);
        Assert.Equal("\u0661\u0662 \u0645\u0627\u0644\u064E\u0633", gui.guiText.text);
        Assert.Equal("This sentence (wrong display):\n" + text + "\n\nWill appear correctly as:\n12 \u0645\u0627\u0644\u0633", sample.guiText.text);

        var label = new GameObject("Label");
        // The label starts inactive, so the key is first applied on the SetActive(true) enable;
        // toggling again after switching to ES applies it again.
        label.SetActive(false);
        Text ui = label.AddComponent<Text>();
        var loc = label.AddComponent<LocalizationM2H>();
        loc.localizedKey = "learn"; loc.sheetTitle = "General";
        label.SetActive(true);
        Assert.Equal("Learn", ui.text);
        AppPlayerPrefs.language = "ES";
        label.SetActive(false); label.SetActive(true);
        Assert.Equal("Aprende", ui.text);
    }

    [Fact]
    public void SpinnerTurnsAboutMinusZWithTime()
    {
        var spinner = new GameObject("Spinner", typeof(LoadImageRotation)).transform;
        Host.Frame();
        float z0 = spinner.localEulerAngles.z, t0 = Time.time;
        Host.Run(0.2f);
        // Adding 360 before the modulo keeps the turn positive across the wrap past 0 degrees. The
        // bounds allow 175 degrees per second of game time, plus or minus half a degree and never
        // under 10: 0.2 s gives about 35.
        float turned = (z0 - spinner.localEulerAngles.z + 360) % 360;
        Assert.InRange(turned, Math.Max(10, 175 * (Time.time - t0) - 0.5f), 175 * (Time.time - t0) + 0.5f);
    }

    [Fact]
    public void VideoPlaneIsPlacedOnFirstVisibleFrameAndOnScreenChange()
    {
        var cam = Make("ARCamera", null, 1, typeof(Camera));
        cam.camera.fieldOfView = 90; cam.camera.aspect = 2;
        // The plane starts at world origin, which is camera x 1 plus local -1.
        var plane = Make("VideoPlane", cam.transform, -1, typeof(MeshRenderer)).transform;
        var put = plane.gameObject.AddComponent<PlanePut>();
        // With its renderer disabled a frame leaves it in place; the first frame with the renderer
        // enabled places it at z 50 on the camera's x, scaled 20 by 15.
        put.mesh_renderer.enabled = false;
        Host.Frame();
        Assert.Equal(Vector3.zero, plane.position);
        put.mesh_renderer.enabled = true;
        Host.Frame();
        Assert.Equal(new Vector3(1, 0, 50), plane.position);
        Assert.Equal(20, plane.localScale.x, 3);
        Assert.Equal(15, plane.localScale.z, 3);
        // A later move sticks until Screen.width changes, which places it again; finally restores
        // the width for the tests that follow.
        plane.position = Vector3.zero;
        Host.Frame();
        Assert.Equal(Vector3.zero, plane.position);
        int width = Screen.width;
        try { Screen.width = 1000; Host.Frame(); }
        finally { Screen.width = width; }
        Assert.Equal(new Vector3(1, 0, 50), plane.position);
    }
}
