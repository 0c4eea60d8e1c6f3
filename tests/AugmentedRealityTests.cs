/*
 * Exercises ARManager and the tracking handler in scene 1. It checks start-up on an AR platform
 * and on a Windows player. It checks SetupAR placing a model on the card marker or on a
 * user-defined target, and FinishAR restoring it. It also covers the connection check popup and
 * how tracking events switch child renderers. Scene loads the scene, runs a frame and returns the
 * manager singleton; Part adds a MeshRenderer child so a test can watch its enabled flag.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class AugmentedRealityTests : EngineTest
{
    static ARManager Scene() { Host.LoadScene(1); Host.Frame(); return ARManager.GetInstance(); }

    static Renderer Part(string name, GameObject parent)
    {
        GameObject go = new GameObject(name, typeof(MeshRenderer));
        go.transform.parent = parent.transform;
        return go.GetComponent<Renderer>();
    }

    [Fact]
    public void InitOnArPlatformStartsInNoArModeAndIosPermissionFollowsThePreference()
    {
        ARManager ar = Scene();
        // On the default platform the AR activity opens with the AR camera inactive and the 3D
        // viewer camera present.
        Assert.Equal(Activity.State.OPENED, AugmentedRealityActivity.instance.state);
        Assert.False(ar.ArCamera.activeSelf);
        Assert.NotNull(GameObject.Find("Visor3DCamera"));
        Assert.Same(ar.ArCamera.transform.Find("Camera").GetComponent<Camera>(), ar.ObjectCameraAR);
        Assert.True(ar.CardMarker != null && GameObject.Find("UserDefinedTargetBuilder") != null);
        string granted = "";
        // Stored values 1 and 0 read as false and 2 reads as true, but a 0 stored after the 2
        // still reads true, giving "0011".
        foreach (int p in new[] { 1, 0, 2, 0 }) { AppPlayerPrefs.iOSARPermision = p; granted += ar.getIOSARPermission() ? "1" : "0"; }
        Assert.Equal("0011", granted);
    }

    [Fact]
    public void InitOnPcDestroysTheArObjects()
    {
        // The platform and a background camera clone are set before the scene's first frame, which
        // is expected to destroy both AR objects and the clone; "== null" is true for destroyed
        // objects by Unity's overloaded equality.
        Application.platform = RuntimePlatform.WindowsPlayer;
        Host.LoadScene(1);
        GameObject background = new GameObject("BackgroundCamera(Clone)");
        Host.Frame();
        ARManager ar = ARManager.GetInstance();
        Assert.True(ar.CardMarker == null && ar.ArCamera == null && background == null);
        Assert.Null(GameObject.Find("UserDefinedTargetBuilder"));
    }

    [Fact]
    public void SetupArThenCardChoiceAttachesTheModelAndFinishArGivesItBack()
    {
        ARManager ar = Scene();
        // A null model is refused and AR stays off.
        Assert.False(ar.SetupAR(null, 0, 0, 1, 1));
        Assert.True(!AppPlayerPrefs.AR && !ar.ARenabled && GameObject.Find("CardButton") == null);
        GameObject model = new GameObject("Model");
        GameObject lights = Part("lights", model).gameObject;
        Renderer part = Part("part", model);
        // SetupAR with offsets 0.5 and 0.2 and scales 2 and 3 hides the model, turns AR on, shows
        // the AR camera and removes the 3D viewer camera.
        Assert.True(ar.SetupAR(model, 0.5f, 0.2f, 2, 3));
        Assert.True(!model.activeSelf && AppPlayerPrefs.AR && ar.ARenabled && ar.ArCamera.activeSelf);
        Assert.Null(GameObject.Find("Visor3DCamera"));
        // Losing the card brings up CardButton. Clicking it and running a frame puts the model
        // under the marker at the first offset 0.5 and first scale 2. The model shows, but its
        // lights child is off and its part renderer disabled.
        ar.CardMarker.GetComponent<TrackableBehaviour>().OnTrackerUpdate(TrackableBehaviour.Status.NOT_FOUND);
        Assert.True(Host.Click(GameObject.Find("CardButton")));
        Host.Frame();
        Assert.Same(ar.CardMarker.transform, model.transform.parent);
        Assert.Equal(new Vector3(0, 0.5f, 0), model.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), model.transform.localScale);
        Assert.True(model.activeSelf && !lights.activeSelf && !part.enabled);
        // FinishAR detaches the model at unit scale and enables its renderer again. It turns AR
        // off and brings back the 3D viewer camera.
        ar.FinishAR();
        Assert.True(model.activeSelf && model.transform.parent == null && part.enabled);
        Assert.Equal(Vector3.one, model.transform.localScale);
        Assert.True(!AppPlayerPrefs.AR && !ar.ARenabled && !ar.ArCamera.activeSelf && GameObject.Find("CardButton") == null);
        Assert.NotNull(GameObject.Find("Visor3DCamera"));
    }

    [Fact]
    public void OwnTargetCapturedAttachesTheModelAndRemovedReleasesIt()
    {
        ARManager ar = Scene();
        GameObject model = new GameObject("Model");
        model.transform.position = new Vector3(4, 5, 6);
        model.transform.rotation = Quaternion.Euler(0, 45, 0);
        // For an own target the second offset 0.3 and second scale 0.5 apply, as the asserts after
        // CreateTarget show.
        ar.SetupAR(model, 0.1f, 0.3f, 1, 0.5f);
        // Choosing own-target mode alone does not move the model; only CreateTarget and a frame
        // attach it to the new root object marker1.
        Host.Click(GameObject.Find("UDTButton"));
        Host.Frame();
        Assert.Null(model.transform.parent);
        ar.HandlerUDTTarget.CreateTarget();
        Host.Frame();
        GameObject marker = GameObject.Find("/marker1");
        Assert.Same(marker.transform, model.transform.parent);
        Assert.Equal(new Vector3(0, 0.3f, 0), model.transform.localPosition);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), model.transform.localScale);
        // RemoveTarget destroys the marker but keeps the model, restoring its world position and
        // rotation with a unit scale.
        ar.HandlerUDTTarget.RemoveTarget();
        Assert.True(marker == null && model != null && model.transform.parent == null);
        Assert.Equal(new Vector3(4, 5, 6), model.transform.position);
        Assert.Equal(Quaternion.Euler(0, 45, 0), model.transform.rotation);
        Assert.Equal(Vector3.one, model.transform.localScale);
        // Choosing the mode again leaves the model unattached.
        Host.Click(GameObject.Find("UDTButton"));
        Host.Frame();
        Assert.Null(model.transform.parent);
    }

    [Fact]
    public void ConnectionCheckShowsThePopupWithoutConnectionAndSendsTheMethodOnceChecked()
    {
        ARManager ar = Scene();
        GameObject main = GameObject.Find("MainActivity");
        // While checkConnectionAR is true, the check shows the no-connection popup instead of
        // calling quitButton on main. Once the flag is cleared, the same call sends quitButton
        // before any frame runs, which quits without a popup.
        ar.StartCoroutine(ar.CoroutineCheckARBlock(main, "quitButton"));
        Assert.True(Host.RunUntil(() => GameObject.Find("PopupText") != null, 5));
        Assert.Equal("Augmented reality needs an internet connection.", Find<UILabel>("PopupText").text);
        Assert.True(!Host.quit && AppPlayerPrefs.checkConnectionAR);
        Assert.True(Host.Click(GameObject.Find("PopupButton")));
        Assert.Null(GameObject.Find("PopupText"));
        AppPlayerPrefs.checkConnectionAR = false;
        ar.StartCoroutine(ar.CoroutineCheckARBlock(main, "quitButton"));
        Assert.True(Host.quit);
        Assert.Null(GameObject.Find("PopupText"));
    }

    [Fact]
    public void TrackingShowsAndHidesChildRenderersButNoArObjects()
    {
        Host.LoadScene(1);
        GameObject card = GameObject.Find("CardMarker");
        // Four children under the card: a plain renderer, one on an inactive object, one tagged
        // noARObject and one named marker2.
        Renderer part = Part("part", card), hidden = Part("hidden", card), noAR = Part("noAR", card), marker2 = Part("marker2", card);
        hidden.gameObject.SetActive(false);
        noAR.gameObject.tag = "noARObject";
        Host.Frame();
        TrackableBehaviour t = card.GetComponent<TrackableBehaviour>();
        MyTrackableEventHandler h = card.GetComponent<MyTrackableEventHandler>();
        int found = 0, lost = 0;
        h.onTrackableFoundTrigger = () => found++;
        h.onTrackableLostTrigger = () => lost++;
        // check compares part and hidden with the first flag, marker2 with the second and noAR
        // with the third.
        System.Action<bool, bool, bool> check = (p, m, n) => Assert.Equal(new[] { p, p, m, n }, new[] { part.enabled, hidden.enabled, marker2.enabled, noAR.enabled });
        // Lost tracking disables part, hidden and marker2 and calls the lost trigger once.
        t.OnTrackerUpdate(TrackableBehaviour.Status.NOT_FOUND);
        check(false, false, true);
        Assert.True(lost == 1 && !h.warper_visible);
        // noAR is set by hand before each event and stays as set, so noARObject renderers are left
        // alone both ways.
        noAR.enabled = false;
        // TRACKED enables part, hidden and marker2 and calls the found trigger.
        t.OnTrackerUpdate(TrackableBehaviour.Status.TRACKED);
        check(true, true, false);
        Assert.True(found == 1 && h.warper_visible);
        // DETECTED after NOT_FOUND also counts as found.
        t.OnTrackerUpdate(TrackableBehaviour.Status.NOT_FOUND);
        t.OnTrackerUpdate(TrackableBehaviour.Status.DETECTED);
        check(true, true, false);
        noAR.enabled = true;
        h.hideChild();
        check(false, false, true);
        noAR.enabled = false;
        // showChild, unlike a tracked update, leaves marker2 disabled.
        h.showChild();
        check(true, false, false);
    }
}
